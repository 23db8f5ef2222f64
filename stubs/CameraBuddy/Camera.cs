// Stand-in for the CameraBuddy library: a camera that puts the world origin at the centre of the 1920x1080 game screen at full size, and zooms out to show a whole world when asked. Written from the project's call sites.
using System;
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
	/// A camera that follows no one: world (0,0) is the centre of the game screen, at full size, until it is zoomed out to a world rectangle.
	/// </summary>
	public class Camera : ICamera
	{
		public Matrix TranslationMatrix { get; private set; } = Matrix.CreateTranslation(Resolution.ScreenArea.Center.X, Resolution.ScreenArea.Center.Y, 0f);

		/// <summary>
		/// Kept only: the camera does not follow anyone.
		/// </summary>
		public float TopPadding { get; set; }

		/// <summary>
		/// Zooms out (never in) so that the whole world rectangle shows, centred on the game screen.
		/// </summary>
		public void ZoomOut(Rectangle world)
		{
			var screen = Resolution.ScreenArea;
			var scale = Math.Min(1f, Math.Min((float)screen.Width / world.Width, (float)screen.Height / world.Height));
			TranslationMatrix = Matrix.CreateTranslation(-world.Center.X, -world.Center.Y, 0f) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(screen.Center.X, screen.Center.Y, 0f);
		}
	}
}
