/*
 * Builds one of the three stars on the level-complete dialog and animates it. The constructor
 * compares the previous and current score against the star's index to choose an empty, already
 * earned or newly earned star. It also sets size, alignment, pop direction, delay and sound for
 * each index. Only a newly earned star starts DisplayDelay. When that delay runs out, Update
 * restarts a private ScreenTransition that drives the pop-in and starts ParticleDelay, whose
 * expiry fires a star burst and the sound. The screenTransition field is shared between the
 * constructor's DirectionTransitionObject and Update, which swaps in a fresh one and ticks it
 * every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using MenuBuddy;
using GameTimer;
using FontBuddyLib;
using ParticleBuddy;

namespace LanguageGame
{
	// a single star for the LevelComplete dialog
	public class LevelCompleteStar : RelativeLayout
	{
		private const float delay = 1.4f;
		private const float delayDelta = 0.4f;
		private CountdownTimer DisplayDelay { get; set; }   // what time does this star appear at
		private float DelayTime { get; set; }
		private Vector2 PopDirection { get; set; }
		private IScreenTransition screenTransition { get; set; }

		private IImage StarImage { get; set; }

		private ParticleLayout Particle { get; set; }
		private CountdownTimer ParticleDelay { get; set; }
		private SoundEffect Sound { get; set; }

		public LevelCompleteStar(int starIndex, int prevScore, int curScore, Texture2D emptyStar, Texture2D filledStar, IScreen screen)
		{
			screenTransition = new ScreenTransition();
			DisplayDelay = new CountdownTimer();
			DisplayDelay.Stop();

			ParticleDelay = new CountdownTimer();
			ParticleDelay.Stop();

			// A star counts as filled once the current score reaches its index, and as new only if
			// the previous score had not. With prevScore 1 and curScore 3, star 1 is filled but
			// old, while stars 2 and 3 are new.
			bool filled = (curScore >= starIndex);
			bool newFilled = ((filled) && (prevScore < starIndex));

			// Already earned stars get a grey tint; only newly earned stars draw in untinted
			// white.
			Color filledColor = (newFilled) ? Color.White : new Color(.62f, .62f, .62f);

			string soundName = "";
			// Stars 1 and 3 are the smaller side stars and star 2 the larger centre one. Their
			// delays are 0.4 seconds apart, and their pop directions go left, straight up and
			// right.
			switch (starIndex)
			{
				case (1):
					Size = new Vector2(150, 150);
					Horizontal = HorizontalAlignment.Left;
					Layer = 5f;
					PopDirection = new Vector2(-2, -5);
					DelayTime = 1;
					soundName = "Sounds\\Star1";
					break;
				case (2):
					Size = new Vector2(210, 210);
					Horizontal = HorizontalAlignment.Center;
					Layer = 7f;
					PopDirection = new Vector2(0, -5);
					DelayTime = 1.4f;
					soundName = "Sounds\\Star2";
					break;
				case (3):
					Size = new Vector2(150, 150);
					Horizontal = HorizontalAlignment.Right;
					Layer = 6f;
					PopDirection = new Vector2(2, -5);
					DelayTime = 1.8f;
					soundName = "Sounds\\Star3";
					break;
			}

			Vertical = VerticalAlignment.Bottom;
			Highlightable = false;

			// The sound is loaded for every star, but Update plays it only when the particle burst
			// fires.
			Sound = screen.Content.Load<SoundEffect>(soundName);

			// draw an empty star
			if (!filled)
			{
				AddItem(new Image(emptyStar)
					{
						Size = Size,FillRect=true,
						Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Bottom,
						Layer = Layer, Highlightable = false, FillColor = Color.White,
						TransitionObject = new WipeTransitionObject(TransitionWipeType.BottomToTop)
					});
			}
			else
			{
				StarImage = new Image(filledStar) { 
						Size = Size,FillRect=true,
						Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Bottom,
						Layer = Layer, Highlightable = false, 
						TransitionObject = new WipeTransitionObject(TransitionWipeType.BottomToTop),
						FillColor = filledColor};

				// does the star transition as a NEW star?
				if (newFilled)
				{
					// draw an empty star underneath
					AddItem(new Image(emptyStar)
					{
						Size = Size,FillRect=true,
						Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Bottom,
						Layer = Layer, Highlightable = false, FillColor = Color.White,
						TransitionObject = new WipeTransitionObject(TransitionWipeType.BottomToTop)
					});

					// bring the star above the others
					StarImage.Layer += 1000;

					// The pop-in is bound to the private screenTransition, which Update replaces
					// and restarts when DisplayDelay expires, so the star's animation runs on its
					// own clock rather than the screen's.
					StarImage.TransitionObject = new DirectionTransitionObject(PopDirection, 512,screenTransition);
					DisplayDelay.Start(DelayTime);

					// draw the particle layer if necessary
					Particle = new ParticleLayout(screen)
					{
						Size = Size, 
						Horizontal = HorizontalAlignment.Center,
						Vertical = VerticalAlignment.Bottom,
						Layer = StarImage.Layer - 1f
					};
					// The particle layer sits one layer below the raised star, at 1006 for star 2,
					// whose image is at 1007.
					AddItem(Particle);
				}
				else
				{
					// Old earned stars just wipe in and never start a timer, so Update never
					// reaches the particle code for them.
					StarImage.TransitionObject = new WipeTransitionObject(TransitionWipeType.TopToBottom);
					DisplayDelay.Stop();
				}

				AddItem(StarImage);


			}
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			DisplayDelay.Update(gameTime);
			// This fires once the delay started for a new star has counted down; stopping the
			// timer inside keeps the check from passing again on later frames.
			if ((!DisplayDelay.Paused) && (!DisplayDelay.HasTimeRemaining))
			{
				// A fresh transition with a one-second on time is restarted and handed to the
				// star's transition object, so the pop starts now instead of with the screen.
				screenTransition = new ScreenTransition
				{
					State = TransitionState.On,
					OnTime = 1
				};
				screenTransition.Restart(true);
				StarImage.TransitionObject.ScreenTransition = screenTransition;

				// stop this one
				DisplayDelay.Stop();

				// start the particle delay
				ParticleDelay.Start( .7f);
			}

			// are we ready to start the particle system?
			ParticleDelay.Update(gameTime);
			// The burst comes 0.7 seconds after the pop starts, so for star 2 the particles and
			// sound arrive about 2.1 seconds after construction.
			if ((!ParticleDelay.Paused) && (!ParticleDelay.HasTimeRemaining))
			{
				ParticleDelay.Stop();

				// Particles are 60% of the star's drawn width, e.g. 126 for a 210-wide centre
				// star, and the velocity range throws most of them upward against a gravity of
				// 1500.
				EmitterTemplate template = new EmitterTemplate
				{
					ParticleSize = StarImage.Rect.Width  * .6f, 
					MinSpin = -20, MaxSpin = 20,
					MaxScale = -95, MinScale = -130,
					ParticleGravity = 1500,
					MaxParticleVelocity = new Vector2(600 , -900),
					MinParticleVelocity = new Vector2(-600, 200),
					FadeSpeed = 1.5f,
					Texture = screen.Content.Load<Texture2D>("RewardStarFilled"),
					EmitterLife = 0,
					MinStartRotation = 0, MaxStartRotation = 0,
					CreationPeriod = .1f,
					ParticleLife = 3,
					NumStartParticles = 35

				};
				// Start positions come from the ParticlePosition callback, a random point in the
				// particle layer's rectangle passed through its transition.
				Particle.ParticleEngine.PlayParticleEffect(template, Vector2.Zero, Vector2.Zero, Vector2.Zero, Color.White,
				false, Particle.ParticlePosition, null, null);
				Sound.Play();


			}

			// if the screen has transitioned off make sure the star transitions off too!
			if (screen.TransitionState == TransitionState.Off)
			{
				// Once the screen is fully off, the whole layout switches to a top-to-bottom wipe.
				TransitionObject = new WipeTransitionObject(TransitionWipeType.TopToBottom);
			}


			// The star's private transition advances every frame, whichever one the field
			// currently holds.
			base.Update(screen, gameTime);
			screenTransition.Update(gameTime, true);
		}
	} // end of class LevelCompleteStar

} // end of namespace LanguageGame
