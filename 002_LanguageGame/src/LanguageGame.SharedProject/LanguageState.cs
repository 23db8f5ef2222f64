/*
 * Fourteen named states, from standing and walking through attack hits or misses, item use,
 * blocking, dying, death, winning and resurrecting.
 */
namespace LanguageGameDonkey.SharedProject
{
    public enum LanguageStates
    {
        Standing,
        Walking,
        StartAttack,
        AttackHit,
        AttackMiss,
        UseItem,
        SpecialAttack,
        Blocking,
        Dying,
        Dead,
        Win,
        SpecialAttackHit,
        SpecialAttackMiss,
        Resurrecting
    }
}
