/*
 * Nine message values covering answer results, combat actions, death, victory and resurrection.
 */
namespace LanguageGameDonkey.SharedProject
{
    public enum LanguageMessage
    {
        CorrectAnswer,
        WrongAnswer,
        Attack,
        UseItem,
        SpecialAttack,
        Block,
        Killed,
        Won,
        Resurrect
    }
}
