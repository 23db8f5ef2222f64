/*
 * Drives the knight's attack, victory and footstep behaviour on top of the walking character. Each
 * attack plays an animation and a sound and starts _timer. Update returns the knight to Standing
 * once 1.5 seconds have passed. A second timer, _walkTimer, spaces out footstep sounds while
 * IsWalking holds.
 */
using FilenameBuddy;
using RenderBuddy;
using MenuBuddy;
using AnimationWidget;
using AnimationLib;
using System.Collections.Generic;
using GameTimer;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using InputHelper;
using RandomExtensions;

namespace LanguageGame
{
	public class KnightCharacterWidget : WalkingCharacterWidget
	{
		CountdownTimer _walkTimer = null;
		/// <summary>
		/// Counts down from an attack to the return to Standing. It stays paused while no attack is
		/// pending.
		/// </summary>
		CountdownTimer _timer = null;
		SoundEffect footstep = null;
		SoundEffect chop = null;
		SoundEffect superChop = null;

		public KnightCharacterWidget(IScreen screen, IRenderer renderer, Filename modelFile, Filename animationFile, List<Filename> garmentFiles, string standingAnimation, string walkingAnimation, bool facesRight, Microsoft.Xna.Framework.Content.ContentManager content = null, float scale = 1, int positionOffset = 128) : base(screen, renderer, modelFile, animationFile, garmentFiles, standingAnimation, walkingAnimation, facesRight, content, scale)
		{
			_timer = new CountdownTimer();
			_timer.Stop();

			_walkTimer = new CountdownTimer();
			_walkTimer.Stop();

			footstep = screen.Content.Load<SoundEffect>(@"Sounds\Footstep");
			chop = screen.Content.Load<SoundEffect>(@"Sounds\Quest Attack");
			superChop = screen.Content.Load<SoundEffect>(@"Sounds\Fire Start");
		}

		public void KillEnemy()
		{
			this.PlayAnimation("QuestScreenAttack", EPlayback.Forward);
			_timer.Start(1.5f);
			chop.Play();
		}

		public void KillBoss()
		{
			this.PlayAnimation("SpecialAttack_Quest", EPlayback.Forward);
			_timer.Start(1.5f);
			superChop.Play();
		}

		public void Celebrate()
		{
			this.PlayAnimation("Win", EPlayback.PlayOnce);
			// Stopping the timer keeps a pending attack from switching the Win animation back to
			// Standing.
			_timer.Stop();
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{			
			base.Update(screen, gameTime);
			_walkTimer.Update(gameTime);
			_timer.Update(gameTime);
			
			if(!_timer.Paused &&	!_timer.HasTimeRemaining)
			{
				this.PlayAnimation("Standing", EPlayback.PlayOnce);
				_timer.Stop();
			}
			
			var isWalking = IsWalking;

			// The first footstep sounds 0.1 seconds after walking starts, then one every 0.3
			// seconds. Stopping the timer when walking ends makes the next walk start with the
			// short delay again.
			if(isWalking)
			{
				if (_walkTimer.Paused)
				{
					_walkTimer.Start(.1f);
				}
				else
				{
					if(!_walkTimer.HasTimeRemaining)
					{
						_walkTimer.Start(.3f);
						footstep.Play();
					}
				}
			}
			else
			{
				_walkTimer.Stop();
			}
		}
	}
}
