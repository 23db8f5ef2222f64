// Stand-in for the FontBuddyLib library: text drawn through FontStashSharp from a TTF file (Debian's DejaVuSans when the named file is missing). Written from the project's call sites.
using System;
using System.Collections.Generic;
using System.IO;
using FontStashSharp;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace FontBuddyLib
{
	/// <summary>
	/// Where text is placed relative to the position it is written at.
	/// </summary>
	public enum Justify
	{
		Left,
		CenterTop,
	}

	/// <summary>
	/// A font that can be loaded, measured and written with.
	/// </summary>
	public interface IFontBuddy
	{
		void LoadContent(ContentManager content, string resourceName, bool useFontBuddyPlus = false, int fontSize = 24);

		/// <summary>
		/// Writes the text and returns the x position where it ends.
		/// </summary>
		float Write(string text, Vector2 position, Justify justification, float scale, Color color, SpriteBatch spriteBatch, GameClock time);

		Vector2 MeasureString(string text);
	}

	/// <summary>
	/// Plain text. The font file is read once and shared by every font of any size.
	/// </summary>
	public class FontBuddy : IFontBuddy
	{
		private const string FallbackFont = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

		private static readonly Dictionary<(string, object), FontSystem> FontSystems = new Dictionary<(string, object), FontSystem>();

		private SpriteFontBase _font;

		/// <summary>
		/// The colour of the shadow or outline of the effect fonts; a Label sets it from its ShadowColor.
		/// </summary>
		internal Color ShadowColor { get; set; } = Color.Black;

		/// <summary>
		/// Loads the TTF file named by the resource (as a path, or under the content folder, with or without ".ttf").
		/// useFontBuddyPlus is ignored: every font is drawn the same way.
		/// </summary>
		public void LoadContent(ContentManager content, string resourceName, bool useFontBuddyPlus = false, int fontSize = 24)
		{
			var file = FindFontFile(content, resourceName);
			// a font's glyph atlas lives on one graphics device: one font system per file and device
			var key = (file, content.ServiceProvider.GetService(typeof(IGraphicsDeviceService)));
			lock (FontSystems)
			{
				if (!FontSystems.TryGetValue(key, out var fontSystem))
				{
					fontSystem = new FontSystem();
					fontSystem.AddFont(File.ReadAllBytes(file));
					FontSystems[key] = fontSystem;
				}
				_font = fontSystem.GetFont(Math.Max(1, fontSize));
			}
		}

		private static string FindFontFile(ContentManager content, string resourceName)
		{
			if (!string.IsNullOrEmpty(resourceName))
			{
				var root = Path.Combine(AppContext.BaseDirectory, content?.RootDirectory ?? "Content");
				foreach (var name in new[] { resourceName, resourceName + ".ttf" })
				{
					foreach (var file in new[] { name, Path.Combine(root, name) })
					{
						if (File.Exists(file))
						{
							return file;
						}
					}
				}
			}
			return FallbackFont;
		}

		public virtual Vector2 MeasureString(string text)
		{
			return _font == null || string.IsNullOrEmpty(text) ? Vector2.Zero : _font.MeasureString(text);
		}

		public virtual float Write(string text, Vector2 position, Justify justification, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			text = text ?? string.Empty;
			var width = MeasureString(text).X * scale;
			if (justification == Justify.CenterTop)
			{
				position.X -= width / 2f;
			}
			DrawText(text, position, scale, color, spriteBatch, time);
			return position.X + width;
		}

		/// <summary>
		/// Draws the text with its top left at the position. The effect fonts add to this.
		/// </summary>
		protected virtual void DrawText(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			if (_font != null && text.Length > 0)
			{
				spriteBatch.DrawString(_font, text, position, color, scale: new Vector2(scale));
			}
		}

		/// <summary>
		/// The shadow colour, faded like the text colour.
		/// </summary>
		protected Color FadedShadow(Color color)
		{
			return ShadowColor * (color.A / 255f);
		}

		protected static float Seconds(GameClock time)
		{
			return time?.CurrentTime ?? 0f;
		}
	}

	/// <summary>
	/// Text with a drop shadow.
	/// </summary>
	public class ShadowTextBuddy : FontBuddy
	{
		public Vector2 ShadowOffset { get; set; } = new Vector2(0f, 3f);

		/// <summary>
		/// How strong the shadow is: it multiplies the offset.
		/// </summary>
		public float ShadowSize { get; set; } = 1f;

		protected override void DrawText(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			base.DrawText(text, position + ShadowOffset * ShadowSize * scale, scale, FadedShadow(color), spriteBatch, time);
			base.DrawText(text, position, scale, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// Shadowed text that grows and shrinks about its centre.
	/// </summary>
	public class PulsateBuddy : ShadowTextBuddy
	{
		public float PulsateSize { get; set; } = 1f;

		public float PulsateSpeed { get; set; } = 4f;

		protected override void DrawText(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			var pulse = 1f + 0.1f * PulsateSize * (float)Math.Sin(Seconds(time) * PulsateSpeed);
			position -= MeasureString(text) * scale * (pulse - 1f) / 2f;
			base.DrawText(text, position, scale * pulse, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// Text with an outline around it.
	/// </summary>
	public class OutlineTextBuddy : FontBuddy
	{
		public Color OutlineColor
		{
			get => ShadowColor;
			set => ShadowColor = value;
		}

		protected override void DrawText(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			var width = Math.Max(1f, 3f * scale);
			foreach (var offset in new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(-1, 1), new Vector2(1, 1) })
			{
				base.DrawText(text, position + offset * width, scale, FadedShadow(color), spriteBatch, time);
			}
			base.DrawText(text, position, scale, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// Outlined numbers that count up from one value to another, bounce, and then die.
	/// It writes the counted number, not the text it is given.
	/// </summary>
	public class BouncyNumbers : OutlineTextBuddy
	{
		private int _from;
		private int _to;
		private float? _startTime;
		private float _elapsed;

		public bool IsDead => _elapsed > 1.5f;

		public void Start(int from, int to)
		{
			_from = from;
			_to = to;
			_startTime = null;
			_elapsed = 0f;
		}

		public override float Write(string text, Vector2 position, Justify justification, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			_startTime = _startTime ?? Seconds(time);
			_elapsed = Seconds(time) - _startTime.Value;
			var number = (int)MathHelper.Lerp(_from, _to, Math.Min(1f, _elapsed / 0.5f));
			position.Y -= 20f * Math.Abs((float)Math.Sin(_elapsed * 8f)) * Math.Max(0f, 1f - _elapsed);
			return base.Write(number.ToString(), position, justification, scale, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// Shadowed text whose colour cycles through a list.
	/// </summary>
	public class RainbowTextBuddy : ShadowTextBuddy
	{
		public float RainbowSpeed { get; set; } = 1f;

		public List<Color> Colors { get; set; } = new List<Color> { Color.Red, Color.Yellow, Color.Green, Color.Blue };

		protected override void DrawText(string text, Vector2 position, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			if (Colors.Count > 0)
			{
				var index = (int)(Seconds(time) * RainbowSpeed) % Colors.Count;
				color = Colors[index] * (color.A / 255f);
			}
			base.DrawText(text, position, scale, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// Writes its number instead of the text it is given.
	/// </summary>
	public class NumberBuddy : ShadowTextBuddy
	{
		public NumberBuddy(int startNum)
		{
			Number = startNum;
		}

		public int Number { get; set; }

		public override Vector2 MeasureString(string text)
		{
			return base.MeasureString(Number.ToString());
		}

		public override float Write(string text, Vector2 position, Justify justification, float scale, Color color, SpriteBatch spriteBatch, GameClock time)
		{
			return base.Write(Number.ToString(), position, justification, scale, color, spriteBatch, time);
		}
	}

	/// <summary>
	/// A font that can also break text into lines.
	/// </summary>
	public class FontBuddyPlus : FontBuddy
	{
		/// <summary>
		/// Splits the text at spaces into lines no wider than rowWidth (at scale 1).
		/// </summary>
		public List<string> BreakTextIntoList(string text, int rowWidth)
		{
			var lines = new List<string>();
			var line = string.Empty;
			foreach (var word in (text ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				var longer = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && MeasureString(longer).X > rowWidth)
				{
					lines.Add(line);
					longer = word;
				}
				line = longer;
			}
			if (line.Length > 0)
			{
				lines.Add(line);
			}
			return lines;
		}
	}
}
