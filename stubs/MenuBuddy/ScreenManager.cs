// Stand-in for the MenuBuddy library: the stack of screens, their input (clicks, back key) and the shared SpriteBatch. Written from the project's call sites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ResolutionBuddy;

namespace MenuBuddy
{
	/// <summary>
	/// Holds the screens bottom to top, updates and draws them in that order, and routes the mouse, touch and back key to them.
	/// Add it to Game.Components.
	/// </summary>
	public class ScreenManager : DrawableGameComponent
	{
		private readonly RasterizerState Clipped = new RasterizerState { ScissorTestEnable = true, CullMode = CullMode.None };

		private readonly List<IScreen> _screens = new List<IScreen>();
		private readonly HashSet<IScreen> _loading = new HashSet<IScreen>();
		private SpriteBatch _spriteBatch;
		private Texture2D _whiteTexture;
		private ButtonState _lastMouseButton = ButtonState.Released;
		private bool _backWasDown;

		public ScreenManager(Game game) : base(game)
		{
		}

		/// <summary>
		/// Raised when the back key reached the bottom of the stack without a screen taking it (the game may quit then).
		/// </summary>
		public event EventHandler BackButtonUnhandled;

		public SpriteBatch SpriteBatch => _spriteBatch ?? (_spriteBatch = new SpriteBatch(GraphicsDevice));

		/// <summary>
		/// A 1x1 white texture for plain rectangles.
		/// </summary>
		internal Texture2D WhiteTexture
		{
			get
			{
				if (_whiteTexture == null)
				{
					_whiteTexture = new Texture2D(GraphicsDevice, 1, 1);
					_whiteTexture.SetData(new[] { Color.White });
				}
				return _whiteTexture;
			}
		}

		internal SpriteSortMode SortMode { get; private set; }

		/// <summary>
		/// Puts the screen on top and loads it. Until its LoadContent is done it is neither updated, drawn nor clicked.
		/// </summary>
		public async Task AddScreen(IScreen screen, int? controllingPlayer = null)
		{
			screen.ScreenManager = this;
			lock (_screens)
			{
				_screens.Add(screen);
				_loading.Add(screen);
			}
			try
			{
				await screen.LoadContent();
			}
			finally
			{
				lock (_screens)
				{
					_loading.Remove(screen);
				}
			}
		}

		/// <summary>
		/// Takes the screen off at once and unloads it.
		/// </summary>
		public void RemoveScreen(IScreen screen)
		{
			bool removed;
			lock (_screens)
			{
				removed = _screens.Remove(screen);
			}
			if (removed)
			{
				screen.UnloadContent();
				(screen as IDisposable)?.Dispose();
			}
		}

		public void RemoveScreens<T>() where T : IScreen
		{
			foreach (var screen in FindScreens<T>())
			{
				RemoveScreen(screen);
			}
		}

		public List<T> FindScreens<T>() where T : IScreen
		{
			lock (_screens)
			{
				return _screens.OfType<T>().ToList();
			}
		}

		public void ClearScreens()
		{
			foreach (var screen in FindScreens<IScreen>())
			{
				RemoveScreen(screen);
			}
		}

		public void SpriteBatchBegin(SpriteSortMode sortMode = SpriteSortMode.Deferred)
		{
			SortMode = sortMode;
			SpriteBatch.Begin(sortMode, BlendState.AlphaBlend, null, null, null, null, Resolution.TransformationMatrix());
		}

		/// <summary>
		/// Begins drawing that only shows inside the rectangle (game-screen pixels).
		/// </summary>
		internal void SpriteBatchBeginClipped(Rectangle clip)
		{
			var matrix = Resolution.TransformationMatrix();
			var topLeft = Vector2.Transform(clip.Location.ToVector2(), matrix).ToPoint();
			var bottomRight = Vector2.Transform(new Vector2(clip.Right, clip.Bottom), matrix).ToPoint();
			GraphicsDevice.ScissorRectangle = new Rectangle(topLeft, bottomRight - topLeft);
			SpriteBatch.Begin(SortMode, BlendState.AlphaBlend, null, null, Clipped, null, matrix);
		}

		public void SpriteBatchEnd()
		{
			SpriteBatch.End();
		}

		/// <summary>
		/// Gives one click to the screens, top first, as the mouse and touch do: a screen that is exiting or hidden is skipped,
		/// and a modal screen keeps the click from the screens below. True when a button took it.
		/// </summary>
		public bool HandleClick(ClickEventArgs click)
		{
			foreach (var (screen, _, covered) in TopDown())
			{
				if (screen.IsExiting || (covered && screen.CoveredByOtherScreens))
				{
					continue;
				}
				if (screen.CheckClick(click))
				{
					return true;
				}
				if (screen.Modal)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// The back key, as Escape (or the game pad's Back) gives it: each screen from the top gets OnBackButton() until one takes it;
		/// a modal screen keeps it from the screens below. When it reaches the bottom untaken, BackButtonUnhandled is raised.
		/// </summary>
		public bool HandleBackButton()
		{
			foreach (var (screen, _, _) in TopDown())
			{
				if (screen.IsExiting)
				{
					continue;
				}
				if (screen.OnBackButton())
				{
					return true;
				}
				if (screen.Modal)
				{
					return false;
				}
			}
			BackButtonUnhandled?.Invoke(this, EventArgs.Empty);
			return false;
		}

		public override void Update(GameTime gameTime)
		{
			ReadInput();
			foreach (var (screen, otherHasFocus, covered) in Enumerable.Reverse(TopDown()))
			{
				screen.Update(gameTime, otherHasFocus, covered);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			foreach (var (screen, _, _) in Enumerable.Reverse(TopDown()))
			{
				if (screen.TransitionState == TransitionState.On || screen.Transition.Alpha > 0f)
				{
					screen.Draw(gameTime);
				}
			}
		}

		/// <summary>
		/// The loaded screens from the top down, with whether a screen above takes the focus from them or covers them.
		/// </summary>
		private List<(IScreen screen, bool otherHasFocus, bool covered)> TopDown()
		{
			var result = new List<(IScreen, bool, bool)>();
			var focusTaken = false;
			var covered = false;
			lock (_screens)
			{
				for (var i = _screens.Count - 1; i >= 0; i--)
				{
					var screen = _screens[i];
					if (_loading.Contains(screen))
					{
						continue;
					}
					result.Add((screen, focusTaken, covered));
					if (!screen.IsExiting)
					{
						focusTaken |= screen.Modal || screen.CoverOtherScreens;
						covered |= screen.CoverOtherScreens;
					}
				}
			}
			return result;
		}

		private void ReadInput()
		{
			var mouse = Mouse.GetState();
			if (_lastMouseButton == ButtonState.Pressed && mouse.LeftButton == ButtonState.Released)
			{
				HandleClick(new ClickEventArgs { Position = Resolution.ScreenToGame(mouse.Position.ToVector2()) });
			}
			_lastMouseButton = mouse.LeftButton;

			foreach (var touch in TouchPanel.GetState())
			{
				if (touch.State == TouchLocationState.Released)
				{
					HandleClick(new ClickEventArgs { Position = Resolution.ScreenToGame(touch.Position) });
				}
			}

			var back = Keyboard.GetState().IsKeyDown(Keys.Escape) || GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
			if (back && !_backWasDown)
			{
				HandleBackButton();
			}
			_backWasDown = back;
		}
	}
}
