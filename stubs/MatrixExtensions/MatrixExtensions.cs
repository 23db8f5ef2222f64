// Stand-in for the MatrixExtensions library: transforming a point by a matrix. Written from the project's call sites.
using Microsoft.Xna.Framework;

namespace MatrixExtensions
{
	/// <summary>
	/// Extension methods for Matrix.
	/// </summary>
	public static class MatrixExt
	{
		/// <summary>
		/// The point transformed by the matrix (e.g. a world position to a screen position).
		/// </summary>
		public static Vector2 Multiply(this Matrix matrix, Vector2 vector)
		{
			return Vector2.Transform(vector, matrix);
		}
	}
}
