/*
 * Defines the turn flow of a battle as a message-driven state machine. States and messages come
 * from the CombatStates and CombatMessage enums, and each SetEntry says which message moves which
 * state to which next state. A turn loops from action selection, through optional item and target
 * choices, to performing the action and a delay. Any fighting state can jump out to a win or lose
 * sequence that ends in EndCombat.
 */
using StateMachineBuddy;
namespace LanguageGame
{
    public class CombatStateMachine : StateMachine
    {
        #region Properties

        /// <summary>
        /// Relies on enum order: every CombatStates value numbered below WinWait is treated as
        /// fighting, so new fighting states must be declared before WinWait.
        /// </summary>
        public bool IsFighting { get { return CurrentState < (int)CombatStates.WinWait; } }

        #endregion

        #region Initialization

        public CombatStateMachine()
        {
            // The table size comes from the enum name counts, so adding an enum value grows the
            // table without other changes here.
            Set(System.Enum.GetNames(typeof(CombatStates)).Length,
                System.Enum.GetNames(typeof(CombatMessage)).Length, 0, 0);

            SetNames(typeof(CombatStates), true);
            SetNames(typeof(CombatMessage), false);

            // Run onto screen, then wait for the meters
            SetEntry((int)CombatStates.RunOntoScreen, (int)CombatMessage.Done, (int)CombatStates.NavigateDelay);
            SetEntry((int)CombatStates.NavigateDelay, (int)CombatMessage.Done, (int)CombatStates.SelectAction);
            // Action
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessage.SelectItem, (int)CombatStates.SelectItem);
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessage.SelectTarget, (int)CombatStates.SelectTarget);
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessage.Done, (int)CombatStates.PerformAction);
            // Item Select
            SetEntry((int)CombatStates.SelectItem, (int)CombatMessage.Back, (int)CombatStates.SelectAction);
            SetEntry((int)CombatStates.SelectItem, (int)CombatMessage.SelectTarget, (int)CombatStates.SelectTarget);
            SetEntry((int)CombatStates.SelectItem, (int)CombatMessage.Done, (int)CombatStates.PerformAction);
            // Target Select
            SetEntry((int)CombatStates.SelectTarget, (int)CombatMessage.Back, (int)CombatStates.SelectAction);
            SetEntry((int)CombatStates.SelectTarget, (int)CombatMessage.Done, (int)CombatStates.PerformAction);
            // Perform the action; a counter-attack item that needs a target goes back to targeting
            SetEntry((int)CombatStates.PerformAction, (int)CombatMessage.Done, (int)CombatStates.ActionDelay);
            SetEntry((int)CombatStates.PerformAction, (int)CombatMessage.SelectTarget, (int)CombatStates.SelectTarget);
            SetEntry((int)CombatStates.ActionDelay, (int)CombatMessage.Done, (int)CombatStates.SelectAction);
            // Win or lose from any fighting state
            for (int i = 0; i < (int)CombatStates.WinWait; ++i)
            {
                SetEntry(i, (int)CombatMessage.Win, (int)CombatStates.WinWait);
                SetEntry(i, (int)CombatMessage.Lose, (int)CombatStates.LoseWait);
            }
            SetEntry((int)CombatStates.WinWait, (int)CombatMessage.Done, (int)CombatStates.Win);
            SetEntry((int)CombatStates.LoseWait, (int)CombatMessage.Done, (int)CombatStates.Lose);
            SetEntry((int)CombatStates.Win, (int)CombatMessage.Done, (int)CombatStates.EndCombat);
            SetEntry((int)CombatStates.Lose, (int)CombatMessage.Done, (int)CombatStates.EndCombat);
        }
        #endregion
    }
}
