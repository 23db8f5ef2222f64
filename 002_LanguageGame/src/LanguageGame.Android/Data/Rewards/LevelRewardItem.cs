/*
 * A RewardItem with its own table, an image resource and a star count.
 */
using SQLite;

namespace LanguageGame.Data
{
    [Table("LevelRewardItems")]
    public class LevelRewardItem : RewardItem
    {
        public string ImageResource { get; set; }
        public int Stars { get; set; }
    }
}
