/*
 * The three kinds of combat action: attack, item and special attack.
 */
namespace LanguageGame
{
    public enum CombatActionType
    {
        Attack,
        Item,
        SpecialAttack
    }
}
