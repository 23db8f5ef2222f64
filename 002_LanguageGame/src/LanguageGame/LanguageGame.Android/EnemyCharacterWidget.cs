/*
 * Makes an enemy figure pace back and forth around the spot where it was first placed, and handles
 * its death. The first Position assignment fixes an anchor. Update waits on PaceTimer, then moves
 * the figure to one side of that anchor, hands its previous spot to Walk, and switches sides for
 * the next turn. Die stops the timer, and SetAnimation then no longer lets the base class replace
 * the Dead animation.
 */
using FilenameBuddy;
using RenderBuddy;
using MenuBuddy;
using AnimationWidget;
using System.Collections.Generic;
using System;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using InputHelper;
using RandomExtensions;
using AnimationLib;
using Microsoft.Xna.Framework.Audio;

namespace LanguageGame
{
	public class EnemyCharacterWidget : WalkingCharacterWidget
	{
		private bool WalkLeft { get; set; } = false;

		protected CountdownTimer PaceTimer { get; set; } = null;

		/// <summary>
		/// Anchor for pacing. The Position setter sets it once and never changes it, so each turn
		/// is measured from the same spot and does not drift.
		/// </summary>
		private Point? OriginalPosition {get;set;} = null;

		static readonly Random _rand = new Random();
		float PaceTime = 3;
		int PositionOffset = 128;
		SoundEffect death = null;

		public override Microsoft.Xna.Framework.Point Position
		{
			get => base.Position;
			set
			{
				if(OriginalPosition == null)
				{
					OriginalPosition = value;
				}

				base.Position = value;
			}
		}

		bool IsDead
		{
			get;
			set;
		}

		public EnemyCharacterWidget(IScreen screen, IRenderer renderer, Filename modelFile, Filename animationFile, List<Filename> garmentFiles, string standingAnimation, string walkingAnimation, bool facesRight, Microsoft.Xna.Framework.Content.ContentManager content = null, float scale = 1, int positionOffset = 128, bool isFinalBoss = false) : base(screen, renderer, modelFile, animationFile, garmentFiles, standingAnimation, walkingAnimation, facesRight, content, scale)
		{
			PositionOffset = positionOffset;
			WalkLeft = _rand.NextBool();
			PaceTimer = new CountdownTimer();

			// Other enemies start with a random first delay of 0.6 to 2.7 seconds (0.2 and 0.9 of
			// PaceTime 3), so they do not all pace in step. The final boss's timer stays paused,
			// so it does not pace.
			if (!isFinalBoss)
			{
				PaceTimer.Start(_rand.NextFloat(PaceTime * .2f, PaceTime * .9f));
			}
			else
			{
				PaceTimer.Stop();
			}

			death = screen.Content.Load<SoundEffect>(@"Sounds\Death");
		}

		public override void Update(IScreen screen, GameClock gameTime)
		{
			base.Update(screen, gameTime);
			PaceTimer.Update(gameTime);

			if(!PaceTimer.Paused && !PaceTimer.HasTimeRemaining)
			{
				// Position must be set before the first expiry, because OriginalPosition.Value
				// throws when it is null. With anchor X 500 and offset 128, WalkLeft true gives X
				// 628 and the next turn gives X 372. The Walk duration is 0.75 to 1.95 seconds.
				var delta = new Point(WalkLeft ? PositionOffset : -PositionOffset, 0);
				var prevPosition = this.Position;
				this.Position = OriginalPosition.Value + delta;
				Walk(new List<Vector2> { prevPosition.ToVector2() }, _rand.NextFloat(PaceTime * .25f, PaceTime * .65f));

				WalkLeft = !WalkLeft;
				PaceTimer.Start(PaceTime);
			}
		}

		public void Die()
		{
			IsDead = true;
			PaceTimer.Stop();
			PlayAnimation("Dead", EPlayback.Forward);
			death.Play();
		}

		protected override void SetAnimation()
		{
			// Once the enemy is dead, skipping the base call keeps the Dead animation started by
			// Die from being replaced.
			if(!IsDead)
			{
				base.SetAnimation();
			}
		}
	}
}
