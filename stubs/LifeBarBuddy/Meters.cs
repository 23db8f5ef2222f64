// Stand-in for the LifeBarBuddy library: life and energy meters that hold their values and draw as plain bars (no shader, no images). Written from the project's call sites.
using System;
using System.Threading.Tasks;
using GameTimer;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LifeBarBuddy
{
	/// <summary>
	/// Begins the SpriteBatch the meters are drawn with, and fades them.
	/// </summary>
	public interface IMeterRenderer
	{
		float Alpha { get; set; }

		void SpriteBatchBegin(SpriteBatch spriteBatch, Matrix translation);
	}

	/// <summary>
	/// Draws meters with a plain SpriteBatch; the shader file is not used.
	/// </summary>
	public class MeterRenderer : IMeterRenderer
	{
		public MeterRenderer(ContentManager content, string shaderFile)
		{
		}

		public float Alpha { get; set; } = 1f;

		public void SpriteBatchBegin(SpriteBatch spriteBatch, Matrix translation)
		{
			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, translation);
		}
	}

	/// <summary>
	/// A bar on the screen. It is only drawn while IsVisible (a MeterScreen shows it).
	/// </summary>
	public interface IMeter
	{
		Rectangle Position { get; set; }

		bool IsVisible { get; set; }

		void Draw(float current, IMeterRenderer meterRenderer, SpriteBatch spriteBatch);
	}

	public interface ILifeBar : IMeter
	{
		/// <summary>
		/// Below this share of the health the bar turns red.
		/// </summary>
		float NearDeathPercentage { get; set; }

		void AddDamage(float damage);

		void Heal(float health);

		void Update(GameClock time);
	}

	public interface ISuperBar : IMeter
	{
		void Update(GameTime time);

		void AddEnergy(float energy);

		void UseEnergy();

		/// <summary>
		/// Shakes the bar: there is not enough energy.
		/// </summary>
		void Nope();
	}

	/// <summary>
	/// What the bars share: place, visibility and a plain drawing (a tall bar fills upwards, a wide one to the right).
	/// </summary>
	public abstract class Meter : IMeter
	{
		private static Texture2D _white;

		protected Meter(float maxValue, Rectangle position)
		{
			MaxValue = maxValue;
			Position = position;
		}

		public float MaxValue { get; }

		public Rectangle Position { get; set; }

		public bool IsVisible { get; set; } = true;

		public abstract void Draw(float current, IMeterRenderer meterRenderer, SpriteBatch spriteBatch);

		protected void DrawBar(SpriteBatch spriteBatch, Rectangle rect, float alpha, params (float amount, Color color)[] fills)
		{
			if (_white == null || _white.GraphicsDevice != spriteBatch.GraphicsDevice)
			{
				_white = new Texture2D(spriteBatch.GraphicsDevice, 1, 1);
				_white.SetData(new[] { Color.White });
			}
			spriteBatch.Draw(_white, rect, new Color(30, 30, 30) * (0.8f * alpha));
			rect.Inflate(-4, -4);
			var tall = rect.Height > rect.Width;
			foreach (var (amount, color) in fills)
			{
				var share = MaxValue > 0f ? MathHelper.Clamp(amount / MaxValue, 0f, 1f) : 0f;
				var fill = tall
					? new Rectangle(rect.Left, rect.Bottom - (int)(rect.Height * share), rect.Width, (int)(rect.Height * share))
					: new Rectangle(rect.Left, rect.Top, (int)(rect.Width * share), rect.Height);
				spriteBatch.Draw(_white, fill, color * alpha);
			}
		}
	}

	/// <summary>
	/// A character's health. Damage just taken shows as a yellow part that shrinks away.
	/// </summary>
	public class LifeBar : Meter, ILifeBar
	{
		public LifeBar(float maxHP, ContentManager content, string borderImage, string meterImage, string alphaMaskImage, Rectangle position)
			: base(maxHP, position)
		{
		}

		public float NearDeathPercentage { get; set; } = 0.25f;

		/// <summary>
		/// Recent damage still shown.
		/// </summary>
		public float Damage { get; private set; }

		public void AddDamage(float damage)
		{
			Damage += damage;
		}

		public void Heal(float health)
		{
			Damage = 0f;
		}

		public void Update(GameClock time)
		{
			Damage = Math.Max(0f, Damage - MaxValue * time.TimeDelta);
		}

		public override void Draw(float current, IMeterRenderer meterRenderer, SpriteBatch spriteBatch)
		{
			if (IsVisible)
			{
				var color = current <= MaxValue * NearDeathPercentage ? Color.Red : Color.LimeGreen;
				DrawBar(spriteBatch, Position, meterRenderer.Alpha, (current + Damage, Color.Yellow), (current, color));
			}
		}
	}

	/// <summary>
	/// The party's energy for special attacks.
	/// </summary>
	public class SuperBar : Meter, ISuperBar
	{
		private float _shakeTime;
		private float _time;

		public SuperBar(float maxEnergy, ContentManager content, string borderImage, string meterImage, string alphaMaskImage, Rectangle position)
			: base(maxEnergy, position)
		{
		}

		public float Energy { get; private set; }

		/// <summary>
		/// How far (in pixels) the bar shakes on Nope().
		/// </summary>
		public float NopeShakeScale { get; set; } = 10f;

		public void Update(GameTime time)
		{
			var seconds = (float)time.ElapsedGameTime.TotalSeconds;
			_time += seconds;
			_shakeTime = Math.Max(0f, _shakeTime - seconds);
		}

		public void AddEnergy(float energy)
		{
			Energy = Math.Min(MaxValue, Energy + energy);
		}

		public void UseEnergy()
		{
			Energy = 0f;
		}

		public void Nope()
		{
			_shakeTime = 0.5f;
		}

		public override void Draw(float current, IMeterRenderer meterRenderer, SpriteBatch spriteBatch)
		{
			if (IsVisible)
			{
				var rect = Position;
				rect.Offset((int)(Math.Sin(_time * 40f) * NopeShakeScale * _shakeTime * 2f), 0);
				DrawBar(spriteBatch, rect, meterRenderer.Alpha, (current, current >= MaxValue ? Color.Cyan : Color.RoyalBlue));
			}
		}
	}

	/// <summary>
	/// Shows a meter while the screen is on: places it at the point (by the alignment) and makes it visible;
	/// when the screen exits the meter is hidden. The game draws the meter itself (IMeter.Draw).
	/// </summary>
	public class MeterScreen : WidgetScreen
	{
		private readonly IMeter _meter;
		private readonly Point _position;
		private readonly VerticalAlignment _vertical;
		private readonly HorizontalAlignment _horizontal;

		public MeterScreen(IMeter meter, Point position, TransitionWipeType transition, ContentManager content, VerticalAlignment vert = VerticalAlignment.Top, HorizontalAlignment horiz = HorizontalAlignment.Center)
			: base("MeterScreen", content)
		{
			_meter = meter;
			_position = position;
			_vertical = vert;
			_horizontal = horiz;
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();
			_meter.Position = ScreenItem.Align(_position, _meter.Position.Size.ToVector2(), _horizontal, _vertical);
			_meter.IsVisible = true;
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			_meter.IsVisible = !IsExiting;
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
		}
	}
}
