/*
 * Exercises the player repository for a signed-in player against the shipped game data. It covers
 * the starting language and the first-time flag, level scores and the stars total, and moving
 * through levels and quests. It also covers currency with its events and analytics record, and
 * buying and using items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanguageGame.Data;
using Xunit;
using static LanguageGame.Tests.ShippedGame;

namespace LanguageGame.Tests
{
	public class PlayerRepositoryTests
	{
		[Fact]
		public async Task SignedInPlayerStartsInSpanishAndKeepsTheFirstTimeFlag()
		{
			var player = await SignIn();

			Assert.Equal(Game.Language("Spanish").Id, player.CurrentLanguage().CurrentLanguageId);
			Assert.False(await player.IsFirstTimeMovieShown());
			await player.IsFirstTimeMovieShown(true);
			Assert.True(await player.IsFirstTimeMovieShown());
		}

		[Fact]
		public async Task LevelScoresAddUpToTheTotalStars()
		{
			var player = await SignIn();
			var announced = new List<int>();
			// Each event carries the new total of stars, not the stars just won.
			player.OnStarsAdded += (s, e) => announced.Add(e.Stars);

			Assert.Equal(0, await player.PrevLevelScore(Level(1, 1)));
			// Worked through: level 1-1 at 2 stars makes 2, level 1-2 at 3 makes 5, and raising
			// 1-1 from 2 to 3 adds one more, for 6.
			await player.UpdateLevelScore(Level(1, 1), 0, 2);
			await player.UpdateLevelScore(Level(1, 2), 0, 3);
			await player.UpdateLevelScore(Level(1, 1), 2, 3);
			// UpdateLevelPrevScore only stores the previous score and raises no stars event.
			player.UpdateLevelPrevScore(Level(1, 1), 3);

			Assert.Equal(3, await player.LevelScore(Level(1, 1)));
			Assert.Equal(0, await player.LevelScore(Level(1, 3)));
			Assert.Equal(3, await player.PrevLevelScore(Level(1, 1)));
			Assert.Equal(6, await player.TotalStars());
			Assert.Equal(new[] { 2, 5, 6 }, announced);
		}

		[Fact]
		public async Task PlayerMovesOnThroughTheLevelsAndQuestsToTheEnd()
		{
			var player = await SignIn();
			var seen = new List<string>();
			// Note records the quest-level position and the three end-of-level flags after each
			// step.
			async Task Note() => seen.Add($"{await player.CurrentQuestIndex()}-{await player.CurrentLevelIndex()} first={await player.IsFirstLevelOfQuest()} nextQuest={await player.IsNextLevelNextQuest()} gameOver={await player.IsNextLevelGameOver()}");

			await Note();
			// Five level steps move from 1-1 to 1-6, where the next level is in the next quest.
			for (var i = 0; i < 5; i++)
			{
				await player.IncrementLevel();
			}
			await Note();
			// IncrementQuest starts the next quest at level 1.
			await player.IncrementQuest();
			await Note();
			// At level 6 of the last quest, the next level ends the game.
			await player.CurrentLevelIndex(6);
			await Note();

			Assert.Equal(new[]
			{
				"1-1 first=True nextQuest=False gameOver=False",
				"1-6 first=False nextQuest=True gameOver=False",
				"2-1 first=True nextQuest=False gameOver=False",
				"2-6 first=False nextQuest=True gameOver=True"
			}, seen);
		}

		[Fact]
		public async Task AddedCurrencyIsAnnouncedAndRecorded()
		{
			var log = new List<string>();
			// The log passed to SignIn collects analytics lines; the last one records the doubled
			// gem reward with its fields.
			var player = await SignIn(log);
			var wallets = new List<string>();
			player.OnCurrencyAdded += (s, e) => wallets.Add($"{e.Gold}/{e.Gems}");

			Assert.False(await player.HasMoney());
			await player.AddCurrency(100, CurrencyType.Gold, "Daily reward", false);
			await player.AddCurrency(20, CurrencyType.Gem, "Level reward", true);

			Assert.Equal(100, await player.Gold());
			Assert.Equal(20, await player.Gems());
			Assert.Equal(new[] { "100/0", "100/20" }, wallets);
			Assert.StartsWith("Track userId=player-1 Add Money {amount: 20, currencyType: Gem, description: Level reward, isDoubled: True, deviceCategory: Desktop", log[^1]);
		}

		[Fact]
		public async Task ItemsAreBoughtOnlyWithEnoughMoneyAndUsedUp()
		{
			var player = await SignIn();
			await player.AddCurrency(100, CurrencyType.Gold, "test", false);
			var events = new List<string>();
			player.OnItemAdded += (s, e) => events.Add($"{e.ItemType} {e.Total}");
			player.OnCurrencyAdded += (s, e) => events.Add($"gold {e.Gold}");

			// BuyItem returns an empty string on success and a message otherwise. 100 gold buys
			// one 60-gold potion, the 40 left can't buy a second, and with no gems the scroll is
			// refused.
			Assert.Equal("", await player.BuyItem(ItemType.HealthPotion, 60, CurrencyType.Gold));
			Assert.NotEmpty(await player.BuyItem(ItemType.HealthPotion, 60, CurrencyType.Gold));
			Assert.NotEmpty(await player.BuyItem(ItemType.IceScroll, 1, CurrencyType.Gem));

			// Refused purchases raise no events, and the successful one raises the currency event
			// before the item event.
			Assert.Equal(new[] { "gold 40", "HealthPotion 1" }, events);
			Assert.Equal(40, await player.Gold());
			Assert.Equal(new[] { "HealthPotion" }, player.Inventory().Select(x => x.Id));
			Assert.Equal(1, await player.InventoryItemStock(ItemType.HealthPotion));
			await player.UseItem(ItemType.HealthPotion);
			Assert.Equal(0, await player.InventoryItemStock(ItemType.HealthPotion));
			Assert.Equal(0, await player.InventoryItemStock(ItemType.IceScroll));
		}
	}
}
