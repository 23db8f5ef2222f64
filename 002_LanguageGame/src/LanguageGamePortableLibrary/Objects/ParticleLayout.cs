using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParticleBuddy;
using RandomExtensions;
using System;

namespace LanguageGame
{
	// a shim with a particle system built in
	public class ParticleLayout : Shim
	{
		/// <summary>
		/// This is only set by the screen constructor. ParticlePosition relies on it.
		/// </summary>
		private IScreen _screen;

		public ParticleEngine ParticleEngine { get; private set; }

		public ParticleLayout(IScreen screen)
		{
			_screen = screen;
			ParticleEngine = new ParticleEngine();
		}

		public ParticleLayout(Shim inst)
			: base(inst)
		{
			ParticleEngine = new ParticleEngine();
		}

		public override void Update(IScreen screen, GameTimer.GameClock gameTime)
		{
			base.Update(screen, gameTime);

			// update the particle systems
			ParticleEngine.Update(gameTime);
			
			foreach (Emitter e in ParticleEngine.Emitters)
			{
				// Emitters fade with the screen's transition alpha, so particles dim as the screen
				// goes.
				e.Color = new Color(e.Color, screen.Transition.Alpha);
			}
		}

		public override void Draw(IScreen screen, GameTimer.GameClock gameTime)
		{
			// The particles are drawn after the shim, so they appear over it.
			base.Draw(screen, gameTime);

			// draw the particle systems
			ParticleEngine.Render(screen.ScreenManager.SpriteBatch);
		}

		public Vector2 ParticlePosition()
		{
			// A random point inside the rect. It is mapped through the transition so particles
			// start where the layout is currently drawn.
			Vector2 pos = new Vector2(_random.NextFloat(Rect.Left, Rect.Right), _random.NextFloat(Rect.Top, Rect.Bottom));

			// push this position through the transition object
			return TransitionObject.Position(_screen, pos);
		}

		/// <summary>
		/// One generator is shared by every instance.
		/// </summary>
		private static Random _random = new Random(DateTime.Now.Millisecond);

	}	// end of class ParticleLayout

} // end of namespace LanguageGame
