// Stand-in for the MenuBuddy library: the items a screen shows (images, labels, shims) and their interfaces. Written from the project's call sites.
using System;
using System.Threading.Tasks;
using FontBuddyLib;
using GameTimer;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MenuBuddy
{
	/// <summary>
	/// Something placed on a screen. Position is the point named by Horizontal and Vertical
	/// (Center means Position is the middle); Rect is where the item rests, in game-screen pixels.
	/// </summary>
	public interface IScreenItem
	{
		Point Position { get; set; }

		Rectangle Rect { get; }

		float Layer { get; set; }

		HorizontalAlignment Horizontal { get; set; }

		VerticalAlignment Vertical { get; set; }

		ITransitionObject TransitionObject { get; set; }

		void Update(IScreen screen, GameClock gameTime);

		void Draw(IScreen screen, GameClock gameTime);
	}

	/// <summary>
	/// A drawn item.
	/// </summary>
	public interface IWidget : IScreenItem
	{
	}

	/// <summary>
	/// An item that can be clicked.
	/// </summary>
	public interface IButton : IWidget
	{
		event EventHandler<ClickEventArgs> OnClick;
	}

	public interface ILabel : IWidget
	{
		string Text { get; set; }

		void ShrinkToFit(int width);
	}

	public interface IImage : IWidget
	{
		Texture2D Texture { get; set; }

		bool AlwaysPulsate { get; set; }
	}

	/// <summary>
	/// An item that places other items.
	/// </summary>
	public interface ILayout : IScreenItem
	{
		void AddItem(IScreenItem item);
	}

	/// <summary>
	/// The base of every item here: position, size, alignment, layer and transition.
	/// Items are loaded (LoadContent) when they reach a loaded screen or layout, and unloaded with it.
	/// </summary>
	public abstract class ScreenItem : IScreenItem
	{
		private Point _position;
		private Vector2 _size;
		private HorizontalAlignment _horizontal;
		private VerticalAlignment _vertical;

		public virtual Point Position
		{
			get => _position;
			set
			{
				_position = value;
				Arrange();
			}
		}

		public virtual Vector2 Size
		{
			get => _size;
			set
			{
				_size = value;
				Arrange();
			}
		}

		public HorizontalAlignment Horizontal
		{
			get => _horizontal;
			set
			{
				_horizontal = value;
				Arrange();
			}
		}

		public VerticalAlignment Vertical
		{
			get => _vertical;
			set
			{
				_vertical = value;
				Arrange();
			}
		}

		public virtual float Scale { get; set; } = 1f;

		public float Layer { get; set; }

		/// <summary>
		/// Held only: nothing is highlighted under the pointer.
		/// </summary>
		public bool Highlightable { get; set; } = true;

		public ITransitionObject TransitionObject { get; set; } = new WipeTransitionObject(TransitionWipeType.Fade);

		public virtual Rectangle Rect => Align(Position, Size * Scale, Horizontal, Vertical);

		public virtual Task LoadContent(IScreen screen)
		{
			return Task.CompletedTask;
		}

		public virtual void UnloadContent()
		{
		}

		public virtual void Update(IScreen screen, GameClock gameTime)
		{
		}

		public virtual void Draw(IScreen screen, GameClock gameTime)
		{
		}

		/// <summary>
		/// Takes a click at the point, if this item (or one inside it) is a button there.
		/// </summary>
		internal virtual bool CheckClick(IScreen screen, ClickEventArgs click)
		{
			return false;
		}

		/// <summary>
		/// Layouts place their items here.
		/// </summary>
		protected virtual void Arrange()
		{
		}

		/// <summary>
		/// Where the item is drawn now: its rest rectangle moved by the transition.
		/// </summary>
		protected Rectangle DrawRect(IScreen screen)
		{
			var rect = Rect;
			var position = TransitionObject?.Position(screen, rect.Location.ToVector2()) ?? rect.Location.ToVector2();
			return new Rectangle(position.ToPoint(), rect.Size);
		}

		protected float DrawAlpha(IScreen screen)
		{
			return TransitionObject?.Alpha(screen) ?? screen?.Transition.Alpha ?? 1f;
		}

		/// <summary>
		/// A colour given as (r, g, b, a) made ready for premultiplied alpha blending, faded by alpha.
		/// </summary>
		internal static Color Tint(Color color, float alpha)
		{
			return new Color(color.R, color.G, color.B) * (color.A / 255f * alpha);
		}

		internal static Rectangle Align(Point position, Vector2 size, HorizontalAlignment horizontal, VerticalAlignment vertical)
		{
			var x = horizontal == HorizontalAlignment.Left ? position.X : horizontal == HorizontalAlignment.Right ? position.X - size.X : position.X - size.X / 2f;
			var y = vertical == VerticalAlignment.Top ? position.Y : vertical == VerticalAlignment.Bottom ? position.Y - size.Y : position.Y - size.Y / 2f;
			return new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)Math.Round(size.X), (int)Math.Round(size.Y));
		}

		internal static void Load(IScreenItem item, IScreen screen)
		{
			if (item is ScreenItem screenItem)
			{
				var task = screenItem.LoadContent(screen);
				if (task.IsFaulted)
				{
					task.GetAwaiter().GetResult();
				}
			}
		}

		internal static void Unload(IScreenItem item)
		{
			(item as ScreenItem)?.UnloadContent();
		}

		internal static bool Click(IScreenItem item, IScreen screen, ClickEventArgs click)
		{
			return item is ScreenItem screenItem && screenItem.CheckClick(screen, click);
		}

		/// <summary>
		/// Plays a sound from the screen's content; a missing sound or sound card leaves it silent.
		/// </summary>
		internal static void PlaySound(IScreen screen, string sound)
		{
			if (string.IsNullOrEmpty(sound) || screen?.Content == null)
			{
				return;
			}
			try
			{
				screen.Content.Load<SoundEffect>(sound).Play();
			}
			catch (ContentLoadException)
			{
			}
			catch (NoAudioHardwareException)
			{
			}
		}
	}

	/// <summary>
	/// Empty space of a given size.
	/// </summary>
	public class Shim : ScreenItem
	{
		public Shim()
		{
		}

		public Shim(float x, float y)
		{
			Size = new Vector2(x, y);
		}

		public Shim(Shim inst)
		{
			Position = inst.Position;
			Size = inst.Size;
			Horizontal = inst.Horizontal;
			Vertical = inst.Vertical;
			Layer = inst.Layer;
			TransitionObject = inst.TransitionObject;
		}
	}

	/// <summary>
	/// A texture stretched over the item's rectangle (its size is the texture's until set).
	/// </summary>
	public class Image : ScreenItem, IImage
	{
		public Image(Texture2D texture)
		{
			Texture = texture;
			if (texture != null)
			{
				Size = new Vector2(texture.Width, texture.Height);
			}
		}

		public Texture2D Texture { get; set; }

		/// <summary>
		/// Held only: the texture always fills the rectangle.
		/// </summary>
		public bool FillRect { get; set; }

		public Color FillColor { get; set; } = Color.White;

		/// <summary>
		/// Held only.
		/// </summary>
		public bool PulsateOnHighlight { get; set; }

		public bool AlwaysPulsate { get; set; }

		public override void Draw(IScreen screen, GameClock gameTime)
		{
			if (Texture == null)
			{
				return;
			}
			var rect = DrawRect(screen);
			if (AlwaysPulsate)
			{
				var grow = 0.05f * (float)Math.Sin(gameTime.CurrentTime * 5f);
				rect.Inflate(rect.Width * grow / 2f, rect.Height * grow / 2f);
			}
			rect.Offset(Bounce(gameTime));
			screen.ScreenManager.SpriteBatch.Draw(Texture, rect, Tint(FillColor, DrawAlpha(screen)));
		}

		protected virtual Vector2 Bounce(GameClock gameTime)
		{
			return Vector2.Zero;
		}
	}

	/// <summary>
	/// An image used as a screen's backdrop.
	/// </summary>
	public class BackgroundImage : Image
	{
		public BackgroundImage(Texture2D texture) : base(texture)
		{
		}
	}

	/// <summary>
	/// An image that keeps bouncing along a direction.
	/// </summary>
	public class BouncyImage : Image
	{
		public BouncyImage(Texture2D texture) : base(texture)
		{
		}

		public Vector2 BounceDirection { get; set; }

		protected override Vector2 Bounce(GameClock gameTime)
		{
			return BounceDirection * Math.Abs((float)Math.Sin(gameTime.CurrentTime * 3f));
		}
	}

	/// <summary>
	/// A line of text; its size is the text's size times Scale.
	/// </summary>
	public class Label : ScreenItem, ILabel
	{
		/// <summary>
		/// highlightedFont is ignored in this stub, so the label never draws a highlighted font,
		/// unlike MenuBuddy's label, which keeps one.
		/// </summary>
		public Label(string text, IFontBuddy font, IFontBuddy highlightedFont = null)
		{
			Text = text;
			Font = font;
		}

		/// <summary>
		/// A label with a style-sheet font (or the named font file at the given size).
		/// </summary>
		public Label(string text, ContentManager content, FontSize fontSize = FontSize.Medium, string fontResource = null, bool? useFontPlus = null, int? fontPlusSize = null)
		{
			Text = text;
			var small = fontSize == FontSize.Small;
			var font = new ShadowTextBuddy();
			font.LoadContent(content,
				fontResource ?? (small ? StyleSheet.SmallFontResource : StyleSheet.MediumFontResource),
				useFontPlus ?? false,
				fontPlusSize ?? (small ? StyleSheet.SmallFontSize : StyleSheet.MediumFontSize));
			Font = font;
		}

		public string Text { get; set; }

		public IFontBuddy Font { get; set; }

		public Color TextColor { get; set; } = Color.White;

		public Color ShadowColor { get; set; } = Color.Black;

		public override Vector2 Size
		{
			get => Font?.MeasureString(Text) ?? Vector2.Zero;
			set
			{
			}
		}

		/// <summary>
		/// Makes the text smaller when it is wider than the width.
		/// </summary>
		public void ShrinkToFit(int width)
		{
			var textWidth = Size.X * Scale;
			if (textWidth > width)
			{
				Scale *= width / textWidth;
			}
		}

		/// <summary>
		/// Scales the text to exactly the width.
		/// </summary>
		public void ScaleToFit(int width)
		{
			if (Size.X > 0f)
			{
				Scale = width / Size.X;
			}
		}

		public override void Draw(IScreen screen, GameClock gameTime)
		{
			if (Font == null)
			{
				return;
			}
			var alpha = DrawAlpha(screen);
			if (Font is FontBuddy font)
			{
				font.ShadowColor = Tint(ShadowColor, 1f);
			}
			Font.Write(Text, DrawRect(screen).Location.ToVector2(), Justify.Left, Scale, Tint(TextColor, alpha), screen.ScreenManager.SpriteBatch, gameTime);
		}
	}
}
