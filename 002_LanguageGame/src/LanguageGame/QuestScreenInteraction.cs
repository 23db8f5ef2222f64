/*
 * Seventeen quest-screen interactions that cover starting and selecting levels and quests, killing
 * monsters and bosses, finishing quests and the game, plus None.
 */
namespace LanguageGame
{
    public enum QuestScreenInteraction
    {
        StartQuest,
        NextLevel,
        KillMonster,
        DoneKillingMonster,
        NextQuest,
        KillBoss,
        DoneKillingBoss,
        FinishQuest,
        GameComplete,
        KillFinalBoss,
        DoneKillingFinalBoss,
        FinishGame,
        StartNextLevel,
        SelectedLevel,
        CompletedOldLevel,
        SelectQuest,
        None
    }
}
