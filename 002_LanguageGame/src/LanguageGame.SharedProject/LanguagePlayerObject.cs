/*
 * Player object for the language game that keeps the engine's player plumbing but gives itself no
 * behaviour. Input, hit responses, floor, ceiling and wall contacts, damage and death are all
 * empty overrides, and CheckIfDead always returns false. Its real work is supplying a
 * LanguageStateContainer, which builds the player's LanguageStateMachine.
 */
using GameDonkeyLib;
using GameTimer;
using RenderBuddy;
using Microsoft.Xna.Framework;
using StateMachineBuddy;
using System.Collections.Generic;
using ParticleBuddy;
using HadoukInput;
using InputHelper;
using MenuBuddy;

namespace LanguageGameDonkey.SharedProject
{
	public class LanguagePlayerObject : PlayerObject
	{

		#region Properties

		/// <summary>
		/// Plain storage. Nothing in this class reads or changes it, since TakeDamage and
		/// ResetHealth do nothing.
		/// </summary>
		public override float Health { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Shortcut for the usual case of an object of type Player.
		/// </summary>
		public LanguagePlayerObject(HitPauseClock clock, int queueId)
			: base(GameObjectType.Player, clock, queueId)
		{
		}

		public LanguagePlayerObject(GameObjectType objectType, HitPauseClock clock, int queueId)
			: base(objectType, clock, queueId)
		{
		}

		#endregion

		#region Public Methods

		protected override IStateContainer CreateStateContainer()
		{
			return new LanguageStateContainer();
		}

		public override void Reset()
		{
			base.Reset();
		}

		public override void GetPlayerInput(InputWrapper rController,
											List<PlayerQueue> listBadGuys,
											bool ignoreAttackInput)
		{

		}

		public override void HitResponse(IGameDonkey engine)
		{
		}

		#endregion

		#region Helper Methods

		protected override void RespondToGroundHit(Hit rGroundHit, IGameDonkey rEngine)
		{
		}

		protected override void RespondToCeilingHit(Hit rGroundHit, IGameDonkey rEngine)
		{
		}

		protected override void RespondToLeftWallHit(Hit groundHit, IGameDonkey engine)
		{
		}

		protected override void RespondToRightWallHit(Hit groundHit, IGameDonkey engine)
		{
		}

		public override void ResetHealth()
		{
		}

		public override bool CheckIfDead()
		{
			return false;
		}

		public override void TakeDamage(float damage)
		{
		}

		public override void KillPlayer()
		{
		}



		#endregion
	}
}
