/*
 * Combat stages, from running onto the screen through choosing and performing actions, to winning,
 * losing and ending.
 */
namespace LanguageGame
{
    enum CombatStates
    {
        RunOntoScreen,
        NavigateDelay,
        SelectAction,
        SelectItem,
        SelectTarget,
        PerformAction,
        ActionDelay,
        WinWait,
        LoseWait,
        Win,
        Lose,
        EndCombat
    }
}
