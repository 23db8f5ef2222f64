/*
 * Builds one of three small stars in a level trail, using the same timing pattern as the
 * level-complete star at a smaller size. The caller passes the texture and whether the star is
 * new. A new star is raised above the others, given a pop-in tied to a private ScreenTransition, a
 * particle layer and a sound, and has DisplayDelay started. Update advances both delays only while
 * the screen has focus, so a pop and its burst wait whenever the screen loses focus.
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
	// a single tiny star for the trail
	public class LevelDotStar : RelativeLayout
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

		private SoundEffect StarSound { get; set; }

		public LevelDotStar(int starIndex, bool filledStar, bool newStar, IScreen screen, Texture2D texture)
		{
			screenTransition = new ScreenTransition();
			
			DisplayDelay = new CountdownTimer();
			DisplayDelay.Stop();

			ParticleDelay = new CountdownTimer();
			ParticleDelay.Stop();

			// Sizes are 48 and 56 pixels here, while the delays, pop directions and sound names
			// for each index match the dialog star.
			string soundName = "";
			switch (starIndex)
			{
				case (1):
					Size = new Vector2(48, 48);
					Horizontal = HorizontalAlignment.Left;
					Layer = 5f;
					PopDirection = new Vector2(-2, -5);
					DelayTime = 1;
					soundName = "Sounds\\Star1";
					break;
				case (2):
					Size = new Vector2(56, 56);
					Horizontal = HorizontalAlignment.Center;
					Layer = 7f;
					PopDirection = new Vector2(0, -5);
					DelayTime = 1.4f;
					soundName = "Sounds\\Star2";
					break;
				case (3):
					Size = new Vector2(48, 48);
					Horizontal = HorizontalAlignment.Right;
					Layer = 6f;
					PopDirection = new Vector2(2, -5);
					DelayTime = 1.8f;
					soundName = "Sounds\\Star3";
					break;
			}

			// A single image is used in every case; the texture passed in decides how the star
			// looks.
			StarImage = new Image(texture) { 
						Horizontal = HorizontalAlignment.Center,Vertical = VerticalAlignment.Center,Size = Size,FillRect=true, Highlightable = false,
			                                    Layer = Layer
			};

			// star that has been earned and is old news
			if (!newStar) 
			{
				// Old stars only wipe in with the screen and never start a timer.
				StarImage.TransitionObject = new WipeTransitionObject(TransitionWipeType.TopToBottom);
				DisplayDelay.Stop();
			}
			
			// star that has just been earned!
			else 
			{
				// bring the star above the others
				StarImage.Layer += 1000;

				// The pop-in is bound to the private screenTransition, which Update replaces and
				// restarts when DisplayDelay expires.
				StarImage.TransitionObject = new DirectionTransitionObject(PopDirection, 256, screenTransition);
				DisplayDelay.Start(DelayTime);

				// draw the particle layer if necessary
				Particle = new ParticleLayout(screen)
				{
					Size = Size,
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Center,
					Layer = StarImage.Layer + 1000
				};
				// Unlike the dialog star, the particle layer sits 1000 layers above the raised
				// star, e.g. 2007 for star 2.
				AddItem(Particle);

				// The sound is loaded only for new stars, which is why Update checks it for null
				// before playing.
				StarSound = screen.Content.Load<SoundEffect>(soundName);
			}

			Vertical = VerticalAlignment.Top;
			Highlightable = false;
			AddItem(StarImage);
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			// The timers advance only while the screen has focus; the transition-off check and the
			// updates below run regardless.
			if (screen.HasFocus)
			{
				
				DisplayDelay.Update(gameTime);
				if ((!DisplayDelay.Paused) && (!DisplayDelay.HasTimeRemaining))
				{
					// Restarting a one-second transition starts the pop now. The burst follows
					// 0.75 seconds later, so for star 1 it lands after 1.75 seconds of focused
					// time.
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
					ParticleDelay.Start(.75f);
				}


				// are we ready to start the particle system?
				ParticleDelay.Update(gameTime);
				if ((!ParticleDelay.Paused) && (!ParticleDelay.HasTimeRemaining))
				{
					ParticleDelay.Stop();

					// Particles are as wide as the star image, e.g. 56 for star 2. They have no
					// spin, 20 start at once, and their throw and gravity are softer than the
					// dialog burst's.
					EmitterTemplate template = new EmitterTemplate
					{
						ParticleSize = StarImage.Rect.Width,
						MinSpin = 0, MaxSpin = 0,
						MaxScale = -80, MinScale = -130,
						ParticleGravity = 1000,
						MaxParticleVelocity = new Vector2(300, -700),
						MinParticleVelocity = new Vector2(-300, 200),
						FadeSpeed = 2,
						Texture = screen.Content.Load<Texture2D>("RewardStarFilled"),
						EmitterLife = 0,
						MinStartRotation = 0, MaxStartRotation = 0,
						CreationPeriod = .1f,
						ParticleLife = 3,
						NumStartParticles = 20

					};
					// Each particle starts at a random point in the particle layer's rectangle,
					// passed through its transition.
					Particle.ParticleEngine.PlayParticleEffect(template, Vector2.Zero, Vector2.Zero, Vector2.Zero, Color.White,
					false, Particle.ParticlePosition, null, null);
					if (StarSound != null) StarSound.Play();

				}
			}

			// if the screen has transitioned off make sure the star transitions off too!
			if (screen.TransitionState == TransitionState.Off)
			{
				// Once the screen is fully off, the whole layout switches to a top-to-bottom wipe.
				TransitionObject = new WipeTransitionObject(TransitionWipeType.TopToBottom);
			}


			base.Update(screen, gameTime);
			// The private transition is ticked every frame, even when the screen lacks focus.
			screenTransition.Update(gameTime, true);
		}
	} // end of class LevelDotStar

} // end of namespace LanguageGame
