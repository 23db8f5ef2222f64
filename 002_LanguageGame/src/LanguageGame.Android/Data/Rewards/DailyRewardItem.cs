/*
 * A RewardItem stored in its own table with a day index.
 */
using SQLite;

namespace LanguageGame.Data
{
    [Table("DailyRewardItems")]
    public class DailyRewardItem : RewardItem
    {
        public int DayIndex { get; set; }
    }
}
