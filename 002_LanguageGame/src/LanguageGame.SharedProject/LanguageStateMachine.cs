/*
 * State machine for a language-game character, built from the engine's generic states and messages
 * plus the LanguageStates and LanguageMessage enums. The constructor registers those names first
 * and then fills in the transition table. It starts with messages accepted from every state, then
 * adds the attack, item, special-attack and resurrect paths. Attacks leave StartAttack or
 * SpecialAttack through CorrectAnswer or WrongAnswer into a hit or miss state.
 */
using StateMachineBuddy;
using GameDonkeyLib;

namespace LanguageGameDonkey.SharedProject
{
    public class LanguageStateMachine : HybridStateMachine
    {
        public LanguageStateMachine()
        {
            // Names must be registered before any Set call, because the loops below walk States
            // and every Set refers to these names.
            SetStateAndMessageNames();

            foreach (string state in States)
            {
                Set(state, EMessage.Init.ToString(), LanguageStates.Standing.ToString());
            }

            foreach (string state in States)
            {
                Set(state, EMessage.ContinueRepeated.ToString(), EState.InitTemporary.ToString());
            }

            foreach (string state in States)
            {
                Set(state, LanguageMessage.Block.ToString(), LanguageStates.Blocking.ToString());
            }


            foreach (string state in States)
            {
                Set(state, LanguageMessage.Killed.ToString(), LanguageStates.Dying.ToString());
            }

            // Comes after the loop that sends every state to Standing on Init, so for Dying this
            // later entry routes Init to Dead instead.
            Set(LanguageStates.Dying.ToString(), EMessage.Init.ToString(), LanguageStates.Dead.ToString());

            foreach (string state in States)
            {
                // Dead and Dying are skipped, so a Won message cannot move a fallen character into
                // Win.
                if (state != LanguageStates.Dead.ToString() &&
                    state != LanguageStates.Dying.ToString())
                {
                    Set(state, LanguageMessage.Won.ToString(), LanguageStates.Win.ToString());
                }
            }

			Set(LanguageStates.Standing.ToString(), LanguageMessage.Attack.ToString(), LanguageStates.StartAttack.ToString());
			Set(LanguageStates.StartAttack.ToString(), LanguageMessage.CorrectAnswer.ToString(), LanguageStates.AttackHit.ToString());
			Set(LanguageStates.StartAttack.ToString(), LanguageMessage.WrongAnswer.ToString(), LanguageStates.AttackMiss.ToString());

			Set(LanguageStates.Standing.ToString(), LanguageMessage.UseItem.ToString(), LanguageStates.UseItem.ToString());

			Set(LanguageStates.Standing.ToString(), LanguageMessage.SpecialAttack.ToString(), LanguageStates.SpecialAttack.ToString());
			Set(LanguageStates.SpecialAttack.ToString(), LanguageMessage.CorrectAnswer.ToString(), LanguageStates.SpecialAttackHit.ToString());
			Set(LanguageStates.SpecialAttack.ToString(), LanguageMessage.WrongAnswer.ToString(), LanguageStates.SpecialAttackMiss.ToString());

			Set(LanguageStates.Standing.ToString(), LanguageMessage.Resurrect.ToString(), LanguageStates.Resurrecting.ToString());
			// Resurrect is accepted only from Standing and Dead. No entry is set for it from
			// Dying.
			Set(LanguageStates.Dead.ToString(), LanguageMessage.Resurrect.ToString(), LanguageStates.Resurrecting.ToString());
		}

        protected void SetStateAndMessageNames()
        {
            AddStates(typeof(EState));
            AddStates(typeof(LanguageStates));

            AddMessages(typeof(EMessage));
            AddMessages(typeof(LanguageMessage));

            // The machine begins in Walking, even though every state's Init message leads to
            // Standing.
            SetInitialState(LanguageStates.Walking.ToString());
        }
	}
}
