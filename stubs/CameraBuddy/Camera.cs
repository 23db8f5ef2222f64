// Stand-in for the CameraBuddy library: a fixed camera that puts the world origin at the centre of the 1920x1080 game screen, at full size. Written from the project's call sites.
using Microsoft.Xna.Framework;
using ResolutionBuddy;

namespace CameraBuddy
{
	/// <summary>
	/// Turns world positions into screen positions.
	/// </summary>
	public interface ICamera
	{
		/// <summary>
		/// World -> screen.
		/// </summary>
		Matrix TranslationMatrix { get; }

		float TopPadding { get; set; }
	}

	/// <summary>
	/// A camera that does not move: world (0,0) is the centre of the game screen, at full size.
	/// </summary>
	public class Camera : ICamera
	{
		public Matrix TranslationMatrix { get; } = Matrix.CreateTranslation(Resolution.ScreenArea.Center.X, Resolution.ScreenArea.Center.Y, 0f);

		/// <summary>
		/// Kept only: the camera does not move.
		/// </summary>
		public float TopPadding { get; set; }
	}
}
