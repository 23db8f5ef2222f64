/*
 * Reward state holding a DailyRewardItem; it carries no table mapping.
 */
namespace LanguageGame.Data
{
    public class DailyRewardItemState : RewardItemState
    {
        public DailyRewardItem RewardItem { get; set; }
    }
}
