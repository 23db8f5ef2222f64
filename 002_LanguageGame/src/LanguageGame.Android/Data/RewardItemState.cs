/*
 * Holds a single mutable RewardState value for one reward item.
 */
namespace LanguageGame.Data
{
    public class RewardItemState
    {
        public RewardState State { get; set; }
    }
}
