/*
 * Resolves a hero's special through the combat action states. Mana is spent when the action
 * begins, then a question is asked. On a right answer, the party position picks the effect: Bottom
 * heals or raises every party member, Top deals 300 to each living target, and any other position
 * deals 150.
 */
using System.Linq;
using LanguageGameDonkey.SharedProject;

namespace LanguageGame
{
	/// <summary>
	/// A hero's special, once the mana bar is full: the knight's flaming sword hits one enemy hard,
	/// the archer's triple bow hits every enemy, the wizard heals and raises the party.
	/// </summary>
	public class SpecialAttackAction : CombatAction
	{
		#region Properties

		public const float SwordDamage = 300f;
		public const float BowDamage = 150f;
		public const int HealAmount = 200;

		/// <summary>
		/// Targeting follows the position: Bottom targets only the party, Top only enemies, and any
		/// other position both.
		/// </summary>
		bool IsHealing => Combatant.PartyIndex == PartyPosition.Bottom;

		public override CombatActionType CombatActionType => CombatActionType.SpecialAttack;
		public override bool TargetEnemies => !IsHealing;
		public override bool TargetParty => Combatant.PartyIndex != PartyPosition.Top;
		public override bool TargetDeadCharacter => false;
		public override bool NeedsTarget => true;

		#endregion //Properties

		public SpecialAttackAction(Combatant combatant, CombatScreen combat) : base(combatant, combat)
		{
		}

		#region State Methods

		protected override void StartBeginExecuting()
		{
			// Mana is spent before the question, so a wrong answer still uses it up.
			Combatant.Party.UseMana();
			Combatant.Character.Character.SendStateMessage(LanguageMessage.SpecialAttack.ToString());
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected override void StartQuestion()
		{
			AskQuestion();
		}

		protected override void StartQuestionDelay()
		{
			base.StartQuestionDelay();

			Combatant.Character.Character.SendStateMessage((AnsweredCorrectly ? LanguageMessage.CorrectAnswer : LanguageMessage.WrongAnswer).ToString());
			if (!AnsweredCorrectly)
			{
				return;
			}

			if (IsHealing)
			{
				// This loops over a copy of the member list. Each living member is healed by 200
				// and each dead one is resurrected with 200.
				foreach (var member in Combatant.Party.PartyMembers.ToList())
				{
					if (member.IsAlive)
					{
						member.Heal(HealAmount);
						AddHealthRegenParticleEffect(member);
					}
					else
					{
						member.Resurrect(HealAmount);
						AddResurrectLight(member);
					}
				}
			}
			else
			{
				// Targets that died before this point are skipped, so only living ones take
				// damage.
				foreach (var target in Targets.Where(x => x.IsAlive))
				{
					target.Damage(CombatScreen.Engine, Combatant.PartyIndex == PartyPosition.Top ? SwordDamage : BowDamage);
				}
			}
		}

		protected override void StartFinishExecuting()
		{
			States.SendStateMessage((int)ActionMessage.Next);
		}

		#endregion //State Methods
	}
}
