/*
 * Runs an item use as a combat action in which the begin, question and finish states each only
 * send Next to the action's state machine. The work is done in StartQuestionDelay: it applies the
 * item to the targets, adds a heal or resurrect effect per target, records the use in the player
 * repository, and records it in analytics too when the game is a Game1 with analytics.
 */
using LanguageGameDonkey.SharedProject;

namespace LanguageGame
{
	/// <summary>
	/// Uses one of the player's items. The item was paid for, so no question is asked.
	/// </summary>
	public class ItemAction : CombatAction
	{
		#region Properties

		public BaseItem Item { get; set; }

		public override CombatActionType CombatActionType => CombatActionType.Item;
		/// <summary>
		/// Item must be set before any of the target properties below are read, since each of them
		/// reads Item directly.
		/// </summary>
		public override bool NeedsItem => Item == null;
		public override bool NeedsTarget => Item.NeedsTarget;
		public override bool TargetEnemies => Item.TargetEnemies;
		public override bool TargetParty => Item.TargetParty;
		public override bool TargetDeadCharacter => Item.TargetDeadCharacter;

		#endregion //Properties

		public ItemAction(Combatant combatant, CombatScreen combat) : base(combatant, combat)
		{
		}

		#region State Methods

		protected override void StartBeginExecuting()
		{
			Combatant.Character.Character.SendStateMessage(LanguageMessage.UseItem.ToString());
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected override void StartQuestion()
		{
			// The item was paid for, so no question is asked and Next is sent at once.
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected override async void StartQuestionDelay()
		{
			base.StartQuestionDelay();

			// The item acts first. Only HealingItem and ResurrectionItem get a visual effect on
			// each target; any other item type is used with none shown.
			Item.Use(CombatScreen, Targets);
			foreach (var target in Targets)
			{
				if (Item is HealingItem)
				{
					AddHealthRegenParticleEffect(target);
				}
				else if (Item is ResurrectionItem)
				{
					AddResurrectLight(target);
				}
			}

			await CombatScreen.Combat.PlayerRepo.UseItem(Item.ItemType);
			var analytics = (CombatScreen.ScreenManager.Game as Game1)?.Analytics;
			if (analytics != null)
			{
				await analytics.UseItem(Item.ItemType);
			}
		}

		protected override void StartFinishExecuting()
		{
			States.SendStateMessage((int)ActionMessage.Next);
		}

		#endregion //State Methods
	}
}
