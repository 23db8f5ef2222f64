/*
 * Declares the contract for the reward system. Daily rewards are tracked by a counter and a day
 * index. Level rewards are looked up by star index, with separate item sets for boss and final
 * boss levels. State queries return a RewardState for one day or a list of per-item states.
 */
using System;
using System.Collections.Generic;

namespace LanguageGame.Data
{
    /// <summary>
    /// Interface for using the reward system.
    /// </summary>
    public interface IRewardsRepository
    {
        #region Events

        event EventHandler<EventArgs> OnDailyRewardCollected;

        #endregion

        #region Methods

        void Init();

        /// <summary>
        /// Clears the database of all data.
        /// </summary>
        void Clear();

        // Daily Rewards
        bool IsDailyRewardAvailable(DateTime yesterday);
        /// <summary>
        /// Daily queries take dates: availability is checked against yesterday's date, while the
        /// index and the claim use today's date.
        /// </summary>
        int DailyRewardIndex(DateTime today);
        void ClaimDailyReward(DateTime today);
        IEnumerable<DailyRewardItem> DailyRewardItems { get; }
        DailyRewardItem DailyRewardItem(int dayIndex);
        RewardState CheckDayState(int dayIndex, bool rewardAvailable,
            int currentRewardDay);
        List<DailyRewardItemState> DailyRewardStates(bool rewardAvailable,
            int currentRewardDay);
        DailyRewardCounter DailyRewardCounter();
        void DailyRewardCounter(DailyRewardCounter reward);

        // Level Rewards
        IEnumerable<LevelRewardItem> LevelRewardItems { get; }
        LevelRewardItem LevelRewardItem(int starIndex);
        List<LevelRewardItemState> LevelRewardStates(int prevStars, int currentStars, bool bossLevel, bool finalBossLevel);
        IEnumerable<LevelRewardItem> BossRewardItems { get; }
        IEnumerable<LevelRewardItem> FinalBossRewardItems { get; }

        #endregion
    }
}
