using StateMachineBuddy;
namespace LanguageGame
{
    public class CombatStateMachine : StateMachine
    {
        #region Properties

        public bool IsFighting { get { return CurrentState < (int)CombatStates.CounterAttack; } }

        #endregion

        #region Initialization

        public CombatStateMachine()
        {
            Set(System.Enum.GetNames(typeof(CombatStates)).Length,
                System.Enum.GetNames(typeof(CombatMessages)).Length, 0, 0);

            SetNames(typeof(CombatStates), true);
            SetNames(typeof(CombatMessages), false);

            // Start
            SetEntry((int)CombatStates.Start, (int)CombatMessages.Run, (int)CombatStates.Run);
            // Run
            SetEntry((int)CombatStates.Run, (int)CombatMessages.Run, (int)CombatStates.SelectAction);
            // Action
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessages.Run, (int)CombatStates.SelectPower);
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessages.SelectedEnemy, (int)CombatStates.SelectEnemy);
            SetEntry((int)CombatStates.SelectAction, (int)CombatMessages.SelectedItem, (int)CombatStates.SelectItem);
            // EnemySelect
            SetEntry((int)CombatStates.SelectEnemy, (int)CombatMessages.Run, (int)CombatStates.SelectPower);
            SetEntry((int)CombatStates.SelectEnemy, (int)CombatMessages.SelectedItem, (int)CombatStates.SelectItem);
            SetEntry((int)CombatStates.SelectEnemy, (int)CombatMessages.Cancel, (int)CombatStates.SelectAction);
            // Item Select
            SetEntry((int)CombatStates.SelectItem, (int)CombatMessages.Run, (int)CombatStates.SelectPower);
            SetEntry((int)CombatStates.SelectItem, (int)CombatMessages.Cancel, (int)CombatStates.SelectAction);
            // Power Select
            SetEntry((int)CombatStates.SelectPower, (int)CombatMessages.Run, (int)CombatStates.PlayerAttack);
            SetEntry((int)CombatStates.SelectPower, (int)CombatMessages.SelectedItem, (int)CombatStates.SelectItem);
            // Player Attack
            SetEntry((int)CombatStates.PlayerAttack, (int)CombatMessages.Run, (int)CombatStates.SelectAction);
            // Player Turn
            for(int i=0; i < (int)CombatStates.CounterAttack; ++i)
            {
                SetEntry(i, (int)CombatMessages.CounterAttacked, (int)CombatStates.SelectCounterAttack);
                SetEntry(i, (int)CombatMessages.EnemyHit, (int)CombatStates.CounterAttack);
            }
            // Computer Attack
            SetEntry((int)CombatStates.CounterAttack, (int)CombatMessages.Run, (int)CombatStates.EnemyDead);
            // Select Counter Attack
            SetEntry((int)CombatStates.SelectCounterAttack, (int)CombatMessages.Run, (int)CombatStates.Lose);
            // Enemy Dead
            SetEntry((int)CombatStates.EnemyDead, (int)CombatMessages.Run, (int)CombatStates.Done);
            // Lose
            SetEntry((int)CombatStates.Lose, (int)CombatMessages.Run, (int)CombatStates.Done);
        }
        #endregion
    }
}
