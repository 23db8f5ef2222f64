/*
 * Reward state holding a LevelRewardItem; it carries no table mapping.
 */
namespace LanguageGame.Data
{
    public class LevelRewardItemState : RewardItemState
    {
        public LevelRewardItem RewardItem { get; set; }
    }
}
