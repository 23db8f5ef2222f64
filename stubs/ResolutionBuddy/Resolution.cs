// Stand-in for the ResolutionBuddy library: the game draws on a 1280x720 screen, scaled to the window. Written from the project's call sites.
using Microsoft.Xna.Framework;

namespace ResolutionBuddy
{
	/// <summary>
	/// The 1280x720 game screen and the matrix that fits it to the window.
	/// </summary>
	public static class Resolution
	{
		private static GraphicsDeviceManager _graphics;

		/// <summary>
		/// The whole game screen.
		/// </summary>
		public static Rectangle ScreenArea { get; } = new Rectangle(0, 0, 1280, 720);

		/// <summary>
		/// The part of the screen that is safe for text and buttons (a 5% margin).
		/// </summary>
		public static Rectangle TitleSafeArea { get; } = new Rectangle(64, 36, 1152, 648);

		/// <summary>
		/// Asks for a 1280x720 window. Call it from the game's constructor (or later; the change is applied then).
		/// </summary>
		public static void Init(GraphicsDeviceManager graphics)
		{
			_graphics = graphics;
			graphics.PreferredBackBufferWidth = ScreenArea.Width;
			graphics.PreferredBackBufferHeight = ScreenArea.Height;
			if (graphics.GraphicsDevice != null)
			{
				graphics.ApplyChanges();
			}
		}

		/// <summary>
		/// Scales the game screen to the back buffer: identity when the window is 1280x720.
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
