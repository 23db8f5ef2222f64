/*
 * Reward item states: already collected, available to claim, or locked.
 */
namespace LanguageGame.Data
{
    public enum RewardState
    {
        Collected,
        Available,
        Locked
    }
}
