/*
 * Maps the daily reward progress row, holding the time of the last reward and the index of the
 * next one, which start at Constants.Yesterday and 0.
 */
using System;
using SQLite;

namespace LanguageGame.Data
{
    [Table("DailyRewardCounter")]
    public class DailyRewardCounter
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public DateTime LastDailyReward { get; set; }
        
        public int NextDailyRewardByIndex { get; set; }

        public DailyRewardCounter()
        {
            LastDailyReward = Constants.Yesterday;
            NextDailyRewardByIndex = 0;
        }
    }
}
