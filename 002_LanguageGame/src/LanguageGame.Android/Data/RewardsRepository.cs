/*
 * Serves the game's reward tables and tracks the daily login reward. The daily, level, boss and
 * final-boss reward lists are built in memory by the constructor and never stored. Only a single
 * DailyRewardCounter row lives in SQLite, holding the last claim date and the next day index.
 * Every database call opens a fresh connection under one static lock shared by all instances. Init
 * must create the counter table before the daily-reward queries run, and Clear drops it again.
 */
using Newtonsoft.Json;
using SQLite;
using SQLiteConnectionBuddy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanguageGame.Data
{
    public class RewardsRepository : IRewardsRepository
    {
        public event EventHandler<EventArgs> OnDailyRewardCollected;

        /// <summary>
        /// Static, so all repositories in the process serialize their database access through this
        /// single lock, whichever file they use.
        /// </summary>
        static object locker = new object();
        public const string DefaultDatabase = @"C:\Projects\languagegame\LanguageGame.SharedProject\RewardData.db";
        public const string DefaultDatabaseFile = @"RewardData.db";

        private List<DailyRewardItem> DailyRewards { get; set; }

        public IEnumerable<DailyRewardItem> DailyRewardItems
        {
            // Sorted by DayIndex on every enumeration. GetDailyRewardIndex counts this sequence to
            // find where the daily cycle wraps.
            get => from x in DailyRewards orderby x.DayIndex select x;
        }

        private List<LevelRewardItem> LevelRewards { get; set; }

        public IEnumerable<LevelRewardItem> LevelRewardItems
        {
            get => from x in LevelRewards orderby x.Stars select x;
        }

        /// <summary>
        /// Set once by the constructor and enumerated in declared order, which is already ascending
        /// by Stars.
        /// </summary>
        public IEnumerable<LevelRewardItem> BossRewardItems { get; private set; }
        public IEnumerable<LevelRewardItem> FinalBossRewardItems { get; private set; }

        public bool LocalDatabase { get; set; } = false;

        public string DatabaseName { get; set; } = DefaultDatabase;

        /// <summary>
        /// The constructor defaults localDatabase to true and assigns both properties, replacing
        /// the initializer values declared above.
        /// </summary>
        public RewardsRepository(string databaseName = DefaultDatabase, bool localDatabase = true)
        {
            DatabaseName = databaseName;
            LocalDatabase = localDatabase;

            // First create the daily rewards
            DailyRewards = new()
            {
                new() { DayIndex = 0, RewardType = CurrencyType.Gold.ToString(), Amount = 100},
                new() { DayIndex = 1, RewardType = CurrencyType.Gold.ToString(), Amount = 200},
                new() { DayIndex = 2, RewardType = CurrencyType.Gold.ToString(), Amount = 500 },
                new() { DayIndex = 3, RewardType = CurrencyType.Gold.ToString(), Amount = 1000 },
                new() { DayIndex = 4, RewardType = CurrencyType.Gem.ToString(), Amount = 10 }
            };

            // Now Level Rewards
            LevelRewards = new()
            {
                new() { Stars = 1, RewardType = CurrencyType.Gold.ToString(), Amount = 100, ImageResource = "GoldSmall" },
                new() { Stars = 2, RewardType = CurrencyType.Gold.ToString(), Amount = 200, ImageResource = "GoldMedium" },
                new() { Stars = 3, RewardType = CurrencyType.Gold.ToString(), Amount = 300, ImageResource = "GoldLarge" },
            };

            // Boss Reward
            BossRewardItems = new List<LevelRewardItem>
            {
                new() { Stars = 1, RewardType = CurrencyType.Gold.ToString(), Amount = 200, ImageResource = "GoldMedium" },
                new() { Stars = 2, RewardType = CurrencyType.Gold.ToString(), Amount = 300, ImageResource = "GoldLarge" },
                new() { Stars = 3, RewardType = CurrencyType.Gem.ToString(), Amount = 20, ImageResource = "SmallGems" },
            };

            FinalBossRewardItems = new List<LevelRewardItem>
            {
                new() { Stars = 1, RewardType = CurrencyType.Gold.ToString(), Amount = 400, ImageResource = "GoldMedium" },
                new() { Stars = 2, RewardType = CurrencyType.Gold.ToString(), Amount = 600, ImageResource = "GoldLarge" },
                new() { Stars = 3, RewardType = CurrencyType.Gem.ToString(), Amount = 40, ImageResource = "SmallGems" },
            };
        }

        public void Init()
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    // sqlite-net creates the table only if it does not exist, so Init can run on
                    // every start. The returned result is discarded.
                    _ = connection.CreateTable<DailyRewardCounter>();
                }
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    // Drops the counter along with all claim history. The daily queries need Init
                    // to run again before they can read the table.
                    connection.DropTable<DailyRewardCounter>();
                }
            }
        }

        /// <summary>
        /// Searches only the normal level table, not the boss ones. Returns null when no item has
        /// that star count.
        /// </summary>
        public LevelRewardItem LevelRewardItem(int starIndex)
        {
            return (LevelRewardItems.Where(x => x.Stars == starIndex)).FirstOrDefault();
        }

        /// <summary>
        /// The final-boss table wins when both flags are set. Each item is Collected if its star
        /// count was already reached before, Locked if above the current count, and Available
        /// otherwise. Example: prevStars 1 and currentStars 3 gives star 1 Collected and stars 2
        /// and 3 Available. prevStars 2 and currentStars 1 gives stars 1 and 2 Collected and star 3
        /// Locked.
        /// </summary>
        public List<LevelRewardItemState> LevelRewardStates(int prevStars, int currentStars, bool bossLevel, bool finalBossLevel)
        {
            var stars = LevelRewardItems;
            if (finalBossLevel)
            {
                stars = FinalBossRewardItems;
            }
            else if (bossLevel)
            {
                stars = BossRewardItems;
            }

            var states = new List<LevelRewardItemState>();
            foreach (var item in stars)
            {
                if (item.Stars <= prevStars)
                {
                    states.Add(new LevelRewardItemState
                    {
                        RewardItem = item,
                        State = RewardState.Collected
                    });
                }
                else if (item.Stars > currentStars)
                {
                    states.Add(new LevelRewardItemState
                    {
                        RewardItem = item,
                        State = RewardState.Locked
                    });
                }
                else
                {
                    states.Add(new LevelRewardItemState
                    {
                        RewardItem = item,
                        State = RewardState.Available
                    });
                }
            }

            return states;
        }

        /// <summary>
        /// Returns null for a day index with no item, anything outside 0 to 4.
        /// </summary>
        public DailyRewardItem DailyRewardItem(int dayIndex)
        {
            return (DailyRewards.Where(x => x.DayIndex == dayIndex)).FirstOrDefault();
        }

        /// <summary>
        /// Available needs both the flag and a matching day. Otherwise, days at or past
        /// currentRewardDay are Locked and earlier days are Collected. Example with
        /// currentRewardDay 2: rewardAvailable true gives days 0 and 1 Collected, day 2 Available,
        /// and days 3 and 4 Locked; with false, day 2 is Locked as well.
        /// </summary>
        public RewardState CheckDayState(int dayIndex, bool rewardAvailable, int currentRewardDay)
        {
            if ((rewardAvailable) && (currentRewardDay == dayIndex))
            {
                return RewardState.Available;
            }

            if (currentRewardDay <= dayIndex)
            {
                return RewardState.Locked;
            }

            return RewardState.Collected;
        }

        public List<DailyRewardItemState> DailyRewardStates(bool rewardAvailable, int currentRewardDay)
        {
            var states = new List<DailyRewardItemState>();

            // Walks the backing list as declared, which already runs in DayIndex order.
            foreach (var item in DailyRewards)
            {
                states.Add(new DailyRewardItemState
                {
                    RewardItem = item,
                    State = CheckDayState(item.DayIndex, rewardAvailable, currentRewardDay)
                });
            }

            return states;
        }

        /// <summary>
        /// True when the last claim date is yesterday or earlier, meaning nothing has been claimed
        /// today. Only dates are compared, not times. With no stored row, the result rests on a new
        /// counter's default LastDailyReward.
        /// </summary>
        public bool IsDailyRewardAvailable(DateTime yesterday)
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    var reward = GetDailyRewardCounter(connection);
                    return yesterday.Date >= reward.LastDailyReward.Date;
                }
            }
        }

        public int DailyRewardIndex(DateTime today)
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    var reward = GetDailyRewardCounter(connection);
                    return GetDailyRewardIndex(today, reward);
                }
            }
        }

        /// <summary>
        /// A gap of two or more days since the last claim, or a next index at or past the count of
        /// daily items, restarts the cycle at 0. Math.Max keeps a negative stored index from being
        /// returned. Example: after a claim on day N with next index 3, a claim on day N+1 gives 3
        /// and one on day N+3 gives 0. A next index of 5 also gives 0.
        /// </summary>
        private int GetDailyRewardIndex(DateTime today, DailyRewardCounter reward)
        {
            var ts = today.Date - reward.LastDailyReward.Date;
            if ((ts.Days >= 2) || (reward.NextDailyRewardByIndex >= DailyRewardItems.Count()))
            {
                return 0;
            }

            return Math.Max(0, reward.NextDailyRewardByIndex);
        }

        /// <summary>
        /// The index is computed before LastDailyReward is overwritten, because the gap check needs
        /// the old date. The stored next index is this claim's index plus one, so claiming day 4
        /// stores 5 and the following claim wraps to 0. Availability is not tested here.
        /// </summary>
        public void ClaimDailyReward(DateTime today)
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    var reward = GetDailyRewardCounter(connection);

                    var index = GetDailyRewardIndex(today, reward);

                    reward.LastDailyReward = today.Date;
                    reward.NextDailyRewardByIndex = index + 1;

                    SaveDailyRewardCounter(reward, connection);

                    // Raised after the save, while the lock is still held.
                    OnDailyRewardCollected?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Returns the single counter row, or a new unsaved counter if the table is empty.
        /// </summary>
        public DailyRewardCounter DailyRewardCounter()
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    return GetDailyRewardCounter(connection);
                }
            }
        }

        /// <summary>
        /// Saves the given counter, replacing the row with the same primary key.
        /// </summary>
        public void DailyRewardCounter(DailyRewardCounter reward)
        {
            lock (locker)
            {
                using (var connection = SQLiteConnectionHelper.GetConnection(DatabaseName, localDatabase: LocalDatabase))
                {
                    SaveDailyRewardCounter(reward, connection);
                }
            }
        }

        private DailyRewardCounter GetDailyRewardCounter(SQLiteConnection connection)
        {
            // Only the first row is ever read, so the repository treats the table as holding one
            // counter.
            var reward = connection.Table<DailyRewardCounter>().FirstOrDefault();

            if(reward == null)
            {
                // Not inserted here. It reaches the database only when a caller saves it.
                reward = new DailyRewardCounter();
            }

            return reward;
        }

        void SaveDailyRewardCounter(DailyRewardCounter reward, SQLiteConnection connection)
        {
            // InsertOrReplace replaces the row with the same primary key, or inserts a new row
            // when no key matches.
            connection.InsertOrReplace(reward);
        }
    }
}
