// Stand-in for the MenuBuddy library: screens, the widget screen and the message boxes. Written from the project's call sites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FontBuddyLib;
using GameTimer;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ResolutionBuddy;

namespace MenuBuddy
{
	/// <summary>
	/// A screen on the ScreenManager's stack.
	/// </summary>
	public interface IScreen
	{
		string ScreenName { get; }

		ScreenManager ScreenManager { get; set; }

		ContentManager Content { get; }

		IScreenTransition Transition { get; }

		TransitionState TransitionState { get; }

		/// <summary>
		/// True when no screen above it is modal or covers it.
		/// </summary>
		bool HasFocus { get; }

		bool IsExiting { get; }

		/// <summary>
		/// A modal screen keeps clicks and the back key from the screens below it.
		/// </summary>
		bool Modal { get; }

		/// <summary>
		/// The screens below this one are covered (and lose focus).
		/// </summary>
		bool CoverOtherScreens { get; }

		/// <summary>
		/// This screen hides (transitions off, takes no clicks) while another screen covers it.
		/// </summary>
		bool CoveredByOtherScreens { get; }

		Task LoadContent();

		void UnloadContent();

		void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen);

		void Draw(GameTime gameTime);

		/// <summary>
		/// Gives the click to the item under it (the one drawn on top first); true when an item took it.
		/// </summary>
		bool CheckClick(ClickEventArgs click);

		/// <summary>
		/// The back key; true when the screen took it.
		/// </summary>
		bool OnBackButton();

		void ExitScreen();
	}

	/// <summary>
	/// A screen that items can be added to.
	/// </summary>
	public interface IWidgetScreen : IScreen
	{
		void AddItem(IScreenItem item);
	}

	/// <summary>
	/// Marks the main menu's screens.
	/// </summary>
	public interface IMainMenu : IScreen
	{
	}

	/// <summary>
	/// A screen of items (images, labels, layouts, buttons), drawn in Layer order over its backdrops and faded with its transition.
	/// </summary>
	public class WidgetScreen : IWidgetScreen, IDisposable
	{
		private readonly List<IScreenItem> _items = new List<IScreenItem>();
		private readonly GameClock _clock = new GameClock();
		private readonly bool _ownsContent;
		private RelativeLayoutButton _cancelButton;
		private bool _loaded;

		/// <summary>
		/// Without a ContentManager the screen makes (and later unloads) its own.
		/// </summary>
		public WidgetScreen(string screenName, ContentManager content = null)
		{
			ScreenName = screenName;
			Content = content;
			_ownsContent = content == null;
		}

		public string ScreenName { get; }

		/// <summary>
		/// The items on this screen, as added.
		/// </summary>
		public IReadOnlyList<IScreenItem> Items => _items;

		public ScreenManager ScreenManager { get; set; }

		public ContentManager Content { get; private set; }

		public IScreenTransition Transition { get; } = new ScreenTransition();

		public TransitionState TransitionState => Transition.State;

		public bool HasFocus { get; private set; }

		public bool IsActive => HasFocus && !IsExiting;

		public bool IsExiting { get; private set; }

		public bool Modal { get; set; }

		public bool CoverOtherScreens { get; set; }

		public bool CoveredByOtherScreens { get; set; }

		public virtual Task LoadContent()
		{
			if (Content == null)
			{
				Content = new ContentManager(ScreenManager.Game.Services, ScreenManager.Game.Content.RootDirectory);
			}
			_loaded = true;
			foreach (var item in _items.ToList())
			{
				ScreenItem.Load(item, this);
			}
			return Task.CompletedTask;
		}

		public virtual void UnloadContent()
		{
			foreach (var item in _items.ToList())
			{
				ScreenItem.Unload(item);
			}
			if (_ownsContent)
			{
				Content?.Unload();
			}
		}

		public virtual void Dispose()
		{
		}

		public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			_clock.Update(gameTime);
			HasFocus = !otherScreenHasFocus && !IsExiting;
			Transition.Update(_clock, !IsExiting && !(coveredByOtherScreen && CoveredByOtherScreens));
			if (IsExiting && Transition.Alpha <= 0f)
			{
				ScreenManager.RemoveScreen(this);
				return;
			}
			foreach (var item in _items.ToList())
			{
				item.Update(this, _clock);
			}
		}

		public virtual void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatchBegin();
			foreach (var item in _items.OrderBy(i => i is BackgroundImage ? 0 : 1).ThenBy(i => i.Layer).ToList())
			{
				item.Draw(this, _clock);
			}
			ScreenManager.SpriteBatchEnd();
		}

		public virtual bool CheckClick(ClickEventArgs click)
		{
			return Enumerable.Reverse(_items).OrderByDescending(i => i.Layer).ToList().Any(i => ScreenItem.Click(i, this, click));
		}

		/// <summary>
		/// Clicks the cancel button when the screen has one; otherwise the key is not taken.
		/// </summary>
		public virtual bool OnBackButton()
		{
			if (_cancelButton == null)
			{
				return false;
			}
			_cancelButton.Clicked(this, new ClickEventArgs());
			return true;
		}

		/// <summary>
		/// Adds an item; on a loaded screen the item is loaded at once.
		/// </summary>
		public void AddItem(IScreenItem item)
		{
			_items.Add(item);
			if (_loaded)
			{
				ScreenItem.Load(item, this);
			}
		}

		/// <summary>
		/// Adds an "X" button at the top right that exits the screen; the back key clicks it.
		/// </summary>
		public IButton AddCancelButton(int? customSize = null)
		{
			var size = customSize ?? 96;
			var button = new RelativeLayoutButton
			{
				Size = new Vector2(size),
				Position = new Point(Resolution.TitleSafeArea.Right, Resolution.TitleSafeArea.Top),
				Horizontal = HorizontalAlignment.Right,
				Vertical = VerticalAlignment.Top,
				Layer = 10f,
			};
			button.AddItem(new Image(ScreenManager.WhiteTexture)
			{
				Size = new Vector2(size),
				FillColor = new Color(150, 30, 30),
			});
			var label = new Label("X", Content)
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				Layer = 1f,
			};
			label.ShrinkToFit((int)(size * 0.6f));
			button.AddItem(label);
			button.OnClick += (sender, e) => ExitScreen();
			AddItem(button);
			_cancelButton = button;
			return button;
		}

		/// <summary>
		/// Darkens everything drawn so far (call it between SpriteBatchBegin and SpriteBatchEnd).
		/// </summary>
		protected void FadeBackground()
		{
			ScreenManager.SpriteBatch.Draw(ScreenManager.WhiteTexture, Resolution.ScreenArea, Color.Black * (0.5f * Transition.Alpha));
		}

		/// <summary>
		/// The screen transitions off and then leaves the ScreenManager.
		/// </summary>
		public void ExitScreen()
		{
			IsExiting = true;
		}
	}

	/// <summary>
	/// Adds screens on top of the others, in order.
	/// </summary>
	public static class LoadingScreen
	{
		public static async Task Load(ScreenManager screenManager, params IScreen[] screensToLoad)
		{
			foreach (var screen in screensToLoad)
			{
				await screenManager.AddScreen(screen);
			}
		}
	}

	/// <summary>
	/// A modal box with a message and OK / Cancel buttons. Either button raises its event and closes the box;
	/// the back key is Cancel.
	/// </summary>
	public class MessageBoxScreen : WidgetScreen
	{
		private readonly string _message;
		private readonly string _title;

		public MessageBoxScreen(string message, string menuTitle = "", ContentManager content = null) : base("MessageBox", content)
		{
			_message = message;
			_title = menuTitle;
			Modal = true;
			CoverOtherScreens = true;
			Transition.OnTime = 0.25f;
			Transition.OffTime = 0.25f;
		}

		public string OkText { get; set; } = "OK";

		public string CancelText { get; set; } = "Cancel";

		public event EventHandler<ClickEventArgs> OnSelect;

		public event EventHandler<ClickEventArgs> OnCancel;

		protected virtual bool HasCancelButton => true;

		public override async Task LoadContent()
		{
			await base.LoadContent();
			var stack = new StackLayout(StackAlignment.Top)
			{
				Position = Resolution.ScreenArea.Center,
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				Layer = 2f,
			};
			if (!string.IsNullOrEmpty(_title))
			{
				stack.AddItem(new Label(_title, Content) { Horizontal = HorizontalAlignment.Center });
			}
			var font = new FontBuddyPlus();
			font.LoadContent(Content, StyleSheet.SmallFontResource, true, StyleSheet.SmallFontSize);
			foreach (var line in font.BreakTextIntoList(_message, 900))
			{
				stack.AddItem(new Label(line, font) { Horizontal = HorizontalAlignment.Center, TextColor = StyleSheet.MessageBoxTextColor });
			}
			stack.AddItem(new Shim(0f, 32f));
			var buttons = new StackLayout(StackAlignment.Horizontal) { Horizontal = HorizontalAlignment.Center };
			buttons.AddItem(CreateButton(OkText, Ok));
			if (HasCancelButton)
			{
				buttons.AddItem(new Shim(48f, 0f));
				buttons.AddItem(CreateButton(CancelText, Cancel));
			}
			stack.AddItem(buttons);
			AddItem(stack);

			var panel = stack.Rect;
			panel.Inflate(48, 32);
			AddItem(new Image(ScreenManager.WhiteTexture)
			{
				Position = panel.Center,
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				Size = panel.Size.ToVector2(),
				FillColor = new Color(25, 35, 70, 235),
				Layer = 1f,
			});
		}

		private IButton CreateButton(string text, EventHandler<ClickEventArgs> onClick)
		{
			var button = new RelativeLayoutButton { Size = new Vector2(300f, 96f) };
			button.AddItem(new Image(ScreenManager.WhiteTexture) { Size = button.Size, FillColor = new Color(60, 120, 200) });
			var label = new Label(text, Content, FontSize.Small) { Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Center };
			label.ShrinkToFit(270);
			button.AddItem(label);
			button.OnClick += onClick;
			return button;
		}

		private void Ok(object sender, ClickEventArgs e)
		{
			OnSelect?.Invoke(this, e);
			ExitScreen();
		}

		private void Cancel(object sender, ClickEventArgs e)
		{
			OnCancel?.Invoke(this, e);
			ExitScreen();
		}

		public override bool OnBackButton()
		{
			if (HasCancelButton)
			{
				Cancel(this, new ClickEventArgs());
			}
			else
			{
				Ok(this, new ClickEventArgs());
			}
			return true;
		}

		public override void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatchBegin();
			FadeBackground();
			ScreenManager.SpriteBatchEnd();
			base.Draw(gameTime);
		}
	}

	/// <summary>
	/// A message box with only an OK button (the back key is OK too).
	/// </summary>
	public class OkScreen : MessageBoxScreen
	{
		public OkScreen(string message, ContentManager content = null) : base(message, "", content)
		{
		}

		protected override bool HasCancelButton => false;
	}

	/// <summary>
	/// Shows an exception's message.
	/// </summary>
	public class ErrorScreen : OkScreen
	{
		public ErrorScreen(Exception ex) : base(ex.Message)
		{
		}
	}
}
