// Stand-in for the CameraBuddy library: a fixed camera that puts the world origin at the centre of the 1280x720 screen. Written from the project's call sites.
using Microsoft.Xna.Framework;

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
	/// A camera that does not move: world (0,0) is the screen centre, zoomed out to half size so that the
	/// fight's world (the parties at y -350..350, a final boss at x 820) and the buttons beside them fit the screen.
	/// </summary>
	public class Camera : ICamera
	{
		public const int ScreenWidth = 1280;
		public const int ScreenHeight = 720;

		public Matrix TranslationMatrix { get; } = Matrix.CreateScale(0.5f) * Matrix.CreateTranslation(ScreenWidth / 2f, ScreenHeight / 2f, 0f);

		/// <summary>
		/// Kept only: the camera does not move.
		/// </summary>
		public float TopPadding { get; set; }
	}
}
