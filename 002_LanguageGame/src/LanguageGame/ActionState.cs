/*
 * Stages of an action, from not started through questions to complete.
 */
namespace LanguageGame
{
    public enum ActionState
    {
        NotStarted,
        BeginExecuting,
        Question,
        QuestionDelay,
        FinishExecuting,
        Complete
    }
}
