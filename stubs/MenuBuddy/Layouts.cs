// Stand-in for the MenuBuddy library: layouts that place their items, and the clickable layouts (buttons). Written from the project's call sites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GameTimer;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ResolutionBuddy;

namespace MenuBuddy
{
	/// <summary>
	/// An item that holds items: it places them (Arrange), and passes on loading, updates, drawing (by Layer) and clicks.
	/// </summary>
	public abstract class Layout : ScreenItem, ILayout
	{
		private IScreen _screen;

		public List<IScreenItem> Items { get; } = new List<IScreenItem>();

		public override Rectangle Rect => Align(Position, Size, Horizontal, Vertical);

		/// <summary>
		/// Adds and places the item; a layout that is already loaded loads it at once.
		/// </summary>
		public virtual void AddItem(IScreenItem item)
		{
			Items.Add(item);
			Arrange();
			if (_screen != null)
			{
				Load(item, _screen);
			}
		}

		public override async Task LoadContent(IScreen screen)
		{
			_screen = screen;
			foreach (var item in Items.ToList())
			{
				if (item is ScreenItem screenItem)
				{
					await screenItem.LoadContent(screen);
				}
			}
		}

		public override void UnloadContent()
		{
			foreach (var item in Items.ToList())
			{
				Unload(item);
			}
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			Arrange();
			foreach (var item in Items.ToList())
			{
				item.Update(screen, gameTime);
			}
		}

		public override void Draw(IScreen screen, GameClock gameTime)
		{
			foreach (var item in Items.OrderBy(i => i.Layer).ToList())
			{
				item.Draw(screen, gameTime);
			}
		}

		internal override bool CheckClick(IScreen screen, ClickEventArgs click)
		{
			return Enumerable.Reverse(Items).OrderByDescending(i => i.Layer).ToList().Any(i => Click(i, screen, click));
		}

		/// <summary>
		/// Puts the item's Position on the point of the area named by the item's alignment, so the item rests inside the area.
		/// </summary>
		protected static void Place(IScreenItem item, Rectangle area)
		{
			var x = item.Horizontal == HorizontalAlignment.Left ? area.Left : item.Horizontal == HorizontalAlignment.Right ? area.Right : area.Center.X;
			var y = item.Vertical == VerticalAlignment.Top ? area.Top : item.Vertical == VerticalAlignment.Bottom ? area.Bottom : area.Center.Y;
			var position = new Point(x, y);
			if (item.Position != position)
			{
				item.Position = position;
			}
		}
	}

	/// <summary>
	/// Places each item inside its own rectangle by the item's alignment (Left = at the left edge, Center = in the middle, ...).
	/// </summary>
	public class RelativeLayout : Layout
	{
		protected override void Arrange()
		{
			var rect = Rect;
			foreach (var item in Items)
			{
				Place(item, rect);
			}
		}
	}

	/// <summary>
	/// Items keep their own Position, counted from the layout's top left corner.
	/// </summary>
	public class AbsoluteLayout : Layout
	{
		private Point? _origin;

		public override void AddItem(IScreenItem item)
		{
			Arrange();
			item.Position += _origin.Value;
			base.AddItem(item);
		}

		protected override void Arrange()
		{
			var origin = Rect.Location;
			if (_origin is Point old && old != origin)
			{
				Shift(origin - old);
			}
			_origin = origin;
		}

		protected void Shift(Point delta)
		{
			foreach (var item in Items)
			{
				item.Position += delta;
			}
		}
	}

	/// <summary>
	/// A window onto its items, which are placed as in an AbsoluteLayout: their top starts at the window's top,
	/// the mouse wheel scrolls them, and what lies outside the window is neither drawn nor clickable.
	/// </summary>
	public class ScrollLayout : AbsoluteLayout
	{
		private float _scroll;
		private int? _wheel;

		/// <summary>
		/// Held only: no scroll bars are drawn.
		/// </summary>
		public bool ShowHorizontalScrollBars { get; set; }

		protected override void Arrange()
		{
			base.Arrange();
			if (Items.Count == 0)
			{
				return;
			}
			var content = Items.Select(i => i.Rect).Aggregate(Rectangle.Union);
			_scroll = MathHelper.Clamp(_scroll, 0f, Math.Max(0f, content.Height - Size.Y));
			var top = Rect.Top - (int)_scroll;
			if (content.Top != top)
			{
				Shift(new Point(0, top - content.Top));
			}
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			var mouse = Mouse.GetState();
			if (_wheel.HasValue && Rect.Contains(Resolution.ScreenToGame(mouse.Position.ToVector2())))
			{
				_scroll -= (mouse.ScrollWheelValue - _wheel.Value) * 0.5f;
			}
			_wheel = mouse.ScrollWheelValue;
			base.Update(screen, gameTime);
		}

		public override void Draw(IScreen screen, GameClock gameTime)
		{
			var manager = screen.ScreenManager;
			manager.SpriteBatchEnd();
			manager.SpriteBatchBeginClipped(DrawRect(screen));
			base.Draw(screen, gameTime);
			manager.SpriteBatchEnd();
			manager.SpriteBatchBegin(manager.SortMode);
		}

		internal override bool CheckClick(IScreen screen, ClickEventArgs click)
		{
			return Rect.Contains(click.Position) && base.CheckClick(screen, click);
		}
	}

	/// <summary>
	/// Lines its items up one after another (see StackAlignment); its size is the size of its items.
	/// </summary>
	public class StackLayout : Layout
	{
		private StackAlignment _alignment;

		public StackLayout() : this(StackAlignment.Top)
		{
		}

		public StackLayout(StackAlignment alignment)
		{
			_alignment = alignment;
		}

		public StackAlignment Alignment
		{
			get => _alignment;
			set
			{
				_alignment = value;
				Arrange();
			}
		}

		protected virtual bool IsVertical => Alignment == StackAlignment.Top || Alignment == StackAlignment.Left;

		public override Vector2 Size
		{
			get
			{
				var sizes = Items.Select(i => i.Rect.Size).ToList();
				if (sizes.Count == 0)
				{
					return Vector2.Zero;
				}
				return IsVertical
					? new Vector2(sizes.Max(s => s.X), sizes.Sum(s => s.Y))
					: new Vector2(sizes.Sum(s => s.X), sizes.Max(s => s.Y));
			}
			set
			{
			}
		}

		protected override void Arrange()
		{
			var rect = Rect;
			var cursor = IsVertical ? rect.Top : Alignment == StackAlignment.Right ? rect.Right : rect.Left;
			foreach (var item in Items)
			{
				var size = item.Rect.Size;
				if (IsVertical)
				{
					Place(item, new Rectangle(rect.Left, cursor, rect.Width, size.Y));
					cursor += size.Y;
				}
				else if (Alignment == StackAlignment.Right)
				{
					cursor -= size.X;
					Place(item, new Rectangle(cursor, rect.Top, size.X, rect.Height));
				}
				else
				{
					Place(item, new Rectangle(cursor, rect.Top, size.X, rect.Height));
					cursor += size.X;
				}
			}
		}
	}

	/// <summary>
	/// One item with space around it. Scale is handed to the item.
	/// </summary>
	public class PaddedLayout : Layout
	{
		private readonly int _left;
		private readonly int _right;
		private readonly int _top;
		private readonly int _bottom;

		public PaddedLayout(int left, int right, int top, int bottom, IScreenItem item)
		{
			_left = left;
			_right = right;
			_top = top;
			_bottom = bottom;
			AddItem(item);
		}

		public override float Scale
		{
			get => 1f;
			set
			{
				foreach (var item in Items.OfType<ScreenItem>())
				{
					item.Scale = value;
				}
			}
		}

		public override Vector2 Size
		{
			get
			{
				var inner = Items.Count > 0 ? Items[0].Rect.Size.ToVector2() : Vector2.Zero;
				return inner + new Vector2(_left + _right, _top + _bottom);
			}
			set
			{
			}
		}

		protected override void Arrange()
		{
			var rect = Rect;
			var inner = new Rectangle(rect.Left + _left, rect.Top + _top, rect.Width - _left - _right, rect.Height - _top - _bottom);
			foreach (var item in Items)
			{
				Place(item, inner);
			}
		}
	}

	/// <summary>
	/// A RelativeLayout that is a button: a click inside its rectangle plays ClickedSound (unless IsQuiet) and raises OnClick.
	/// </summary>
	public class RelativeLayoutButton : RelativeLayout, IButton
	{
		public event EventHandler<ClickEventArgs> OnClick;

		public string ClickedSound { get; set; } = "MenuSelect";

		public bool IsQuiet { get; set; }

		internal override bool CheckClick(IScreen screen, ClickEventArgs click)
		{
			if (!Rect.Contains(click.Position))
			{
				return false;
			}
			Clicked(screen, click);
			return true;
		}

		internal void Clicked(IScreen screen, ClickEventArgs click)
		{
			if (!IsQuiet)
			{
				PlaySound(screen, ClickedSound);
			}
			OnClick?.Invoke(this, click);
		}
	}

	/// <summary>
	/// A StackLayout that is a button, like RelativeLayoutButton. Left lines its items up in a row
	/// (the project's one use: an icon, a gap and a text padded down to the icon's middle).
	/// </summary>
	public class StackLayoutButton : StackLayout, IButton
	{
		public event EventHandler<ClickEventArgs> OnClick;

		protected override bool IsVertical => Alignment == StackAlignment.Top;

		public string ClickedSound { get; set; } = "MenuSelect";

		internal override bool CheckClick(IScreen screen, ClickEventArgs click)
		{
			if (!Rect.Contains(click.Position))
			{
				return false;
			}
			PlaySound(screen, ClickedSound);
			OnClick?.Invoke(this, click);
			return true;
		}
	}
}
