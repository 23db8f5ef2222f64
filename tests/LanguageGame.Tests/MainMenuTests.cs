/*
 * Plays the main menu through GameDriver after a real sign-in. Several buttons appear only on a
 * second visit, which Revisit makes by going to the quest map and back. The helpers read labels,
 * single widgets, image counts and the header's number labels, so each test can watch the screens
 * follow the player and rewards repositories.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FontBuddyLib;
using LanguageGame.Data;
using MenuBuddy;
using PlayFabBuddyLib.Auth;
using Xunit;

namespace LanguageGame.Tests
{
	/// <summary>
	/// The main menu's jobs, played through Game1: language, daily bonus, item shop, options and log out, header.
	/// </summary>
	[Collection("Game")]
	public class MainMenuTests
	{
		/// <summary>
		/// Plays, then comes back to the main menu as the quest map does: the second visit, once the first-time flag is set.
		/// </summary>
		private static MainMenuScreen Revisit(GameDriver game, MainMenuScreen menu)
		{
			game.Click(menu, "Play");
			game.Shown<QuestScreen>();
			// LoadMainMenu returns a task, so frames are played until it has completed, and only
			// then is the new menu waited for.
			var back = game.Game.LoadMainMenu();
			game.Until(() => back.IsCompleted, "the main menu");
			return game.Shown<MainMenuScreen>();
		}

		private static string Text(WidgetScreen screen) => string.Join(" ", GameDriver.Texts(screen));

		/// <summary>
		/// SingleOrDefault gives null when the screen has no such item, which the tests use to
		/// check that a button is absent; it throws if there are two.
		/// </summary>
		private static T Find<T>(WidgetScreen screen) => GameDriver.Items(screen.Items).OfType<T>().SingleOrDefault();

		/// <summary>
		/// The null check skips images that have no texture instead of throwing.
		/// </summary>
		private static int Count(WidgetScreen screen, string texture) => GameDriver.Items(screen.Items).OfType<Image>().Count(x => x.Texture?.Name == texture);

		/// <summary>
		/// The header's numbers: gold, gems, stars.
		/// </summary>
		private static int[] Header(GameDriver game) => GameDriver.Items(game.Screens.FindScreens<HeaderScreen>().Single().Items)
			.OfType<Label>().Select(x => ((NumberBuddy)x.Font).Number).ToArray();

		[Fact]
		public void LanguageButtonOpensIWantToLearnAndOnlyChoosingSpanishStoresIt()
		{
			using var game = new GameDriver();
			var menu = game.SignIn();
			var language = game.Player.CurrentLanguage();
			// The id is set to -1 first, so only a choice made through the screen can change it.
			language.CurrentLanguageId = -1;

			// Leaving by "Check back later!" or by the back key must not store a language.
			game.Click(menu, "Spanish");
			game.Click(game.Shown<LanguageSelectScreen>(), "Check back later!");
			game.Gone<LanguageSelectScreen>();
			game.Click(menu, "Spanish");
			game.Shown<LanguageSelectScreen>();
			game.Screens.HandleBackButton();
			game.Gone<LanguageSelectScreen>();
			Assert.Equal(-1, language.CurrentLanguageId);

			game.Click(menu, "Spanish");
			var select = game.Shown<LanguageSelectScreen>();
			Assert.Contains("I want to learn", GameDriver.Texts(select));
			game.Click(select, "Spanish");
			game.Gone<LanguageSelectScreen>();
			Assert.Equal(game.Game.Services.GetService<IGameRepository>().Language("Spanish").Id, language.CurrentLanguageId);
		}

		/// <summary>
		/// Rows give the answer to the video offer, the rewarded videos expected and the gold paid:
		/// day 1 pays 100, doubled to 200 by watching a video.
		/// </summary>
		[Theory]
		[InlineData("Yes", 1, 200)]
		[InlineData("No", 0, 100)]
		public async Task DailyBonusPaysTheDayDoubledByAVideoOncePerDay(string answer, int videos, int gold)
		{
			using var game = new GameDriver();
			var menu = game.SignIn();
			// The first visit to the menu has no daily reward button.
			Assert.Null(Find<DailyRewardButton>(menu));
			menu = Revisit(game, menu);
			var threads = new System.Collections.Generic.List<int>();
			// Records the thread of each currency event, to check that the gold is added once and
			// on the game's own thread.
			game.Player.OnCurrencyAdded += (obj, e) => threads.Add(Environment.CurrentManagedThreadId);

			Assert.True(game.Tap(Find<DailyRewardButton>(menu)));
			var board = game.Shown<DailyBonusScreen>();
			Assert.Contains("Day 1/5", GameDriver.Texts(board));
			// The board shows five days: on day 1 four are locked and none is checked, and after
			// collecting, day 1 gets its check.
			Assert.Equal((4, 0), (Count(board, "LockShadow"), Count(board, "GreenCheck")));
			game.Click(board, "Collect Reward!");
			var box = game.Shown<RewardedDailyVideoMessageBox>();
			Assert.Contains("Would you like to watch a video and double the reward to 200 Gold?", Text(box));
			game.Click(box, answer);
			game.Gone<DailyBonusScreen>();
			// The header is polled over frames until it shows the new gold.
			game.Until(() => Header(game)[0] == gold, "the header's gold");
			Assert.Equal(new[] { Environment.CurrentManagedThreadId }, threads);
			Assert.Equal(gold, await game.Player.Gold());
			Assert.Equal(videos, game.Ads.RewardedVideosShown);
			// After collecting, the chest button turns gray.
			Assert.Equal("TreasureChestGray", Find<DailyRewardButton>(menu).Items.OfType<Image>().First().Texture.Name);

			// A second tap on the same day opens the board with day 1 checked, and leaving it pays
			// nothing more.
			Assert.True(game.Tap(Find<DailyRewardButton>(menu)));
			board = game.Shown<DailyBonusScreen>();
			Assert.Equal((4, 1), (Count(board, "LockShadow"), Count(board, "GreenCheck")));
			game.Click(board, "Check Back Tomorrow");
			game.Gone<DailyBonusScreen>();
			Assert.Equal(gold, await game.Player.Gold());

			// a chest shown gray while the next day's reward is collected
			menu = Revisit(game, menu);
			game.Game.Services.GetService<IRewardsRepository>().ClaimDailyReward(DateTime.Today.AddDays(1));
			Assert.Equal("TreasureChestGray", Find<DailyRewardButton>(menu).Items.OfType<Image>().First().Texture.Name);
		}

		[Fact]
		public async Task ShopSellsForThePriceAndRefusesWhatThePlayerCantAfford()
		{
			using var game = new GameDriver();
			var menu = Revisit(game, game.SignIn());
			// With no gold, the second visit still has no shop; after 100 gold is added, the next
			// visit shows it.
			Assert.DoesNotContain("Shop", GameDriver.Texts(menu));
			await game.Player.AddCurrency(100, CurrencyType.Gold, "test", false);
			menu = Revisit(game, menu);

			game.Click(menu, "Shop");
			var shop = game.Shown<ItemShopScreen>();
			var texts = GameDriver.Texts(shop).ToList();
			// Each item type has exactly one "You have: 0" label, so the shop lists every type.
			Assert.Equal(Enum.GetValues<ItemType>().Length, texts.Count(x => x == "You have: 0"));
			// The first label is skipped; the next four are the first item's name, description,
			// stock and price.
			Assert.Equal(new[] { "Mana Potion", "Fills the mana bar.", "You have: 0", "100" }, texts.Skip(1).Take(4));
			Assert.Equal(new[] { 100, 0, 0 }, Header(game));

			game.Click(shop, "Mana Potion");
			var box = game.Shown<BuyItemMessageBox>();
			Assert.Contains("Would you like to buy the Mana Potion for 100 Gold?", Text(box));
			// Buying at 100 with exactly 100 gold succeeds and leaves 0, and the open shop's stock
			// label updates before OK is pressed.
			game.Click(box, "Yes");
			Assert.Contains("You got the Mana Potion!", Text(game.Shown<OkScreen>()));
			Assert.Equal(new[] { 0, 0, 0 }, Header(game));
			Assert.Equal(1, await game.Player.InventoryItemStock(ItemType.ManaPotion));
			Assert.Contains("You have: 1", GameDriver.Texts(shop));
			game.Click(game.Shown<OkScreen>(), "OK");
			game.Gone<BuyItemMessageBox>();

			// With 0 gold left, the Health Potion is refused and no stock is added.
			game.Click(shop, "Health Potion");
			game.Click(game.Shown<BuyItemMessageBox>(), "Yes");
			Assert.Contains("You can't afford it!", Text(game.Shown<OkScreen>()));
			Assert.Equal(0, await game.Player.InventoryItemStock(ItemType.HealthPotion));
		}

		[Fact]
		public void OptionsLogOutAsksThenSignsOutToTheBeginScreen()
		{
			using var game = new GameDriver();
			var menu = game.SignIn();
			// Like the shop, Options is missing on the first visit.
			Assert.DoesNotContain("Options", GameDriver.Texts(menu));
			menu = Revisit(game, menu);
			var auth = game.Game.Services.GetService<IPlayFabAuthService>();

			game.Click(menu, "Options");
			var options = game.Shown<OptionsScreen>();
			game.Click(options, "Log Out");
			game.Click(game.Shown<MessageBoxScreen>(), "Cancel");
			game.Gone<MessageBoxScreen>();
			Assert.True(auth.IsLoggedIn);

			game.Click(options, "Log Out");
			var box = game.Shown<MessageBoxScreen>();
			Assert.Contains("Are you sure you want to log out?", Text(box));
			game.Click(box, "Log Out");
			// Logging out returns to the begin screen and removes the options screen.
			Assert.False(auth.IsLoggedIn);
			Assert.Contains("Begin!", GameDriver.Texts(game.Shown<MainMenuBackgroundScreen>()));
			Assert.Empty(game.Screens.FindScreens<OptionsScreen>());
		}

		[Fact]
		public async Task HeaderShowsGoldGemsAndStarsAndFollowsThem()
		{
			using var game = new GameDriver();
			game.Click(game.SignIn(), "Spanish");
			var header = game.Shown<HeaderScreen>();
			Assert.Equal(new[] { 0, 0, 0 }, Header(game));
			Assert.Equal((1, 1, 1), (Count(header, "SingleGold"), Count(header, "SingleGem"), Count(header, "RewardStarFilled")));

			await game.Player.AddCurrency(10, CurrencyType.Gem, "test", false);
			await game.Player.AddCurrency(30, CurrencyType.Gold, "test", false);
			var level = game.Game.Services.GetService<IGameRepository>().Levels(1).First();
			await game.Player.UpdateLevelScore(level, 0, 2);
			// No frames are played after the awaits, so the header must update as the events are
			// raised.
			Assert.Equal(new[] { 30, 10, 2 }, Header(game));
		}
	}
}
