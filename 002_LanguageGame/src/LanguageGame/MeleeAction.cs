/*
 * Resolves one melee attack through the combat action states. The attacker's attack animation
 * starts, a question is asked, and StartQuestionDelay turns the player's answer into a hit or a
 * block on each target.
 */
using LanguageGameDonkey.SharedProject;

namespace LanguageGame
{
	/// <summary>
	/// A plain attack on one enemy. A hero hits when the player answers right; a monster hits when the player answers wrong.
	/// </summary>
	public class MeleeAction : CombatAction
	{
		#region Properties

		public const float PlayerDamage = 100f;
		public const float MonsterDamage = 75f;

		public override CombatActionType CombatActionType => CombatActionType.Attack;
		public override bool TargetEnemies => true;
		public override bool TargetParty => false;
		public override bool TargetDeadCharacter => false;
		public override bool NeedsTarget => true;

		#endregion //Properties

		public MeleeAction(Combatant combatant, CombatScreen combat) : base(combatant, combat)
		{
		}

		#region State Methods

		protected override void StartBeginExecuting()
		{
			Combatant.Character.Character.SendStateMessage(LanguageMessage.Attack.ToString());
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected override void StartQuestion()
		{
			AskQuestion();
		}

		protected override void StartQuestionDelay()
		{
			base.StartQuestionDelay();

			// A hit happens when the answer favours the attacker. A hero hits on a correct answer
			// (true == true) and a monster hits on a wrong one (false == false). A monster facing
			// a correct answer gives false, so every target blocks.
			var hit = Combatant.IsPlayer == AnsweredCorrectly;
			Combatant.Character.Character.SendStateMessage((hit ? LanguageMessage.CorrectAnswer : LanguageMessage.WrongAnswer).ToString());
			foreach (var target in Targets)
			{
				if (hit)
				{
					// A hero's hit deals 100 and a monster's hit deals 75.
					target.Damage(CombatScreen.Engine, Combatant.IsPlayer ? PlayerDamage : MonsterDamage);
				}
				else
				{
					target.Character.Character.SendStateMessage(LanguageMessage.Block.ToString());
					target.BlockAttack(CombatScreen.Engine);
				}
			}

			// Mana grows only on a hero's hit, never on a monster's.
			if (hit && Combatant.IsPlayer)
			{
				Combatant.Party.AddMana();
			}
		}

		protected override void StartFinishExecuting()
		{
			States.SendStateMessage((int)ActionMessage.Next);
		}

		#endregion //State Methods
	}
}
