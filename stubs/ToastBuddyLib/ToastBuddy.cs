// Stand-in for the ToastBuddyLib library: short messages shown over the game for a couple of seconds. Written from the project's call sites.
using System.Collections.Generic;
using FontBuddyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;

namespace ToastBuddyLib
{
	/// <summary>
	/// Shows a short message.
	/// </summary>
	public interface IToastBuddy
	{
		void ShowMessage(string message, Color color, float scale = 1f);
	}

	/// <summary>
	/// Draws each message near the bottom of the screen for two seconds, on top of the screens.
	/// Add it to Game.Components and register it as the IToastBuddy service.
	/// </summary>
	public class ToastBuddy : DrawableGameComponent, IToastBuddy
	{
		private const float ShowSeconds = 2f;

		private readonly List<(string text, Color color, float scale, float time)> _toasts = new List<(string, Color, float, float)>();
		private readonly GameClock _clock = new GameClock();
		private SpriteBatch _spriteBatch;
		private ShadowTextBuddy _font;

		public ToastBuddy(Game game) : base(game)
		{
			DrawOrder = 1000;
		}

		/// <summary>
		/// The last message shown.
		/// </summary>
		public string LastMessage { get; private set; }

		public void ShowMessage(string message, Color color, float scale = 1f)
		{
			lock (_toasts)
			{
				LastMessage = message;
				_toasts.Add((message, color, scale, _clock.CurrentTime));
			}
		}

		public override void Update(GameTime gameTime)
		{
			_clock.Update(gameTime);
			lock (_toasts)
			{
				_toasts.RemoveAll(toast => _clock.CurrentTime - toast.time > ShowSeconds);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			if (_font == null)
			{
				_spriteBatch = new SpriteBatch(GraphicsDevice);
				_font = new ShadowTextBuddy();
				_font.LoadContent(Game.Content, null, false, 40);
			}
			_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Resolution.TransformationMatrix());
			var position = new Vector2(Resolution.ScreenArea.Center.X, Resolution.ScreenArea.Height * 0.7f);
			lock (_toasts)
			{
				foreach (var toast in _toasts)
				{
					_font.Write(toast.text, position, Justify.CenterTop, toast.scale, toast.color, _spriteBatch, _clock);
					position.Y -= 56f * toast.scale;
				}
			}
			_spriteBatch.End();
		}
	}
}
