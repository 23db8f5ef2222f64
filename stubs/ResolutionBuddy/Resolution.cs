// Stand-in for the ResolutionBuddy library: the game draws on a 1920x1080 screen, scaled to the window that the device has. Written from the project's call sites.
using Microsoft.Xna.Framework;

namespace ResolutionBuddy
{
	/// <summary>
	/// The 1920x1080 game screen and the matrix that fits it to the window.
	/// </summary>
	public static class Resolution
	{
		private static GraphicsDeviceManager _graphics;

		/// <summary>
		/// The whole game screen.
		/// </summary>
		public static Rectangle ScreenArea { get; } = new Rectangle(0, 0, 1920, 1080);

		/// <summary>
		/// The part of the screen that is safe for text and buttons (a 5% margin).
		/// </summary>
		public static Rectangle TitleSafeArea { get; } = new Rectangle(96, 54, 1728, 972);

		/// <summary>
		/// Keeps the graphics device manager, whose window (the device's screen) the game screen is scaled to. The window keeps its size.
		/// </summary>
		public static void Init(GraphicsDeviceManager graphics)
		{
			_graphics = graphics;
		}

		/// <summary>
		/// Scales the game screen to the back buffer (the window).
		/// </summary>
		public static Matrix TransformationMatrix()
		{
			var parameters = _graphics?.GraphicsDevice?.PresentationParameters;
			if (parameters == null)
			{
				return Matrix.Identity;
			}
			return Matrix.CreateScale((float)parameters.BackBufferWidth / ScreenArea.Width, (float)parameters.BackBufferHeight / ScreenArea.Height, 1f);
		}

		/// <summary>
		/// A window point (mouse, touch) on the game screen.
		/// </summary>
		internal static Vector2 ScreenToGame(Vector2 point)
		{
			return Vector2.Transform(point, Matrix.Invert(TransformationMatrix()));
		}
	}
}
