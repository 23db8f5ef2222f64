/*
 * Tests the daily-streak and level reward rules against a rewards database opened fresh for each
 * test, since xUnit builds a new instance of the class per test. Daily claims are made through a
 * helper that claims consecutive days from today, and each test then checks the resulting index,
 * availability or per-day states. Level tests compare the reward table chosen for normal, boss and
 * final-boss levels.
 */
using System;
using System.Linq;
using LanguageGame.Data;
using Xunit;

namespace LanguageGame.Tests
{
	public class RewardsRepositoryTests
	{
		private static readonly DateTime Today = DateTime.Today;

		private readonly RewardsRepository _rewards;

		public RewardsRepositoryTests()
		{
			// Reading the property forces ShippedGame's static constructor to run first, so the
			// temporary app-data folder is set before this repository creates its file.
			_ = ShippedGame.Game; // the app-data folder is the tests' temporary one
			// A new GUID file name gives every test its own empty database.
			_rewards = new RewardsRepository(Guid.NewGuid() + ".db", true);
			_rewards.Init();
		}

		/// <summary>
		/// Claims once per day starting today, so any count of days forms an unbroken streak.
		/// </summary>
		private void ClaimDays(int days)
		{
			for (var day = 0; day < days; day++)
			{
				_rewards.ClaimDailyReward(Today.AddDays(day));
			}
		}

		[Fact]
		public void DailyRewardIsClaimedOnceADayAlongTheStreak()
		{
			var collected = 0;
			_rewards.OnDailyRewardCollected += (s, e) => collected++;

			// Before any claim the reward shows as available when checked against yesterday; after
			// claiming today it shows only for today, and tomorrow's index advances to 1.
			Assert.True(_rewards.IsDailyRewardAvailable(Today.AddDays(-1)));
			Assert.Equal(0, _rewards.DailyRewardIndex(Today));
			_rewards.ClaimDailyReward(Today);

			Assert.Equal(1, collected);
			Assert.False(_rewards.IsDailyRewardAvailable(Today.AddDays(-1)));
			Assert.True(_rewards.IsDailyRewardAvailable(Today));
			Assert.Equal(1, _rewards.DailyRewardIndex(Today.AddDays(1)));
			Assert.Equal(200, _rewards.DailyRewardItem(1).Amount);
		}

		/// <summary>
		/// Claiming days 0 and 1 and then asking for day 3 skips day 2, so the index resets to 0;
		/// four days then day 4 continues at index 4; five days finish the streak, so day 5 starts
		/// again at 0.
		/// </summary>
		[Theory]
		[InlineData(2, 3, 0)]
		[InlineData(4, 4, 4)]
		[InlineData(5, 5, 0)]
		public void StreakResetsAfterAMissedDayOrAfterTheFifthDay(int daysClaimed, int nextDay, int expectedIndex)
		{
			ClaimDays(daysClaimed);
			Assert.Equal(expectedIndex, _rewards.DailyRewardIndex(Today.AddDays(nextDay)));
		}

		[Fact]
		public void DayStatesShowCollectedAvailableAndLockedDays()
		{
			// At index 2 the two earlier days show as collected, the third as available and the
			// remaining two as locked.
			Assert.Equal(new[] { RewardState.Collected, RewardState.Collected, RewardState.Available, RewardState.Locked, RewardState.Locked },
				_rewards.DailyRewardStates(true, 2).Select(x => x.State));
			Assert.Equal(RewardState.Locked, _rewards.CheckDayState(2, false, 2));
			// The last, fifth day pays gems instead of gold.
			Assert.Equal(CurrencyType.Gem, _rewards.DailyRewardStates(true, 2).Last().RewardItem.CurrencyType);
		}

		[Theory]
		[InlineData(false, false, "Gold 100 Collected, Gold 200 Available, Gold 300 Locked")]
		[InlineData(true, false, "Gold 200 Collected, Gold 300 Available, Gem 20 Locked")]
		[InlineData(true, true, "Gold 400 Collected, Gold 600 Available, Gem 40 Locked")]
		public void LevelRewardsComeFromTheTableOfTheLevelsKind(bool boss, bool finalBoss, string expected)
		{
			// The expected strings trace the tables: normal gives 100, 200, 300; a boss gives 200,
			// 300 and 20 gems; a final boss doubles the boss values to 400, 600 and 40 gems.
			var states = _rewards.LevelRewardStates(1, 2, boss, finalBoss);
			Assert.Equal(expected, string.Join(", ", states.Select(x => $"{x.RewardItem.CurrencyType} {x.RewardItem.Amount} {x.State}")));
		}
	}
}
