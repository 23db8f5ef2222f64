/*
 * Plays fights end to end through a GameDriver: each test signs in, opens a shipped level's
 * CombatScreen and clicks or taps the screens a player meets (action, target, question, item,
 * counter-attack, level complete or fail). It then checks health, mana, item stock, stars, saved
 * progress and the analytics lines on the console. The helpers in the Playing region are the
 * player's moves and expect the screens in order: each asks the driver for the screen it needs
 * with Shown, and Answer waits with Gone for the question to close before the next move.
 */
using System.Linq;
using FlashCards;
using LanguageGame.Data;
using LifeBarBuddy;
using MatrixExtensions;
using MenuBuddy;
using PlayFabBuddy.Economy;
using ResolutionBuddy;
using ToastBuddyLib;
using Xunit;

namespace LanguageGame.Tests
{
	/// <summary>
	/// Fights played through Game1, CombatScreen and CombatEngine, answering the questions as a player would.
	/// </summary>
	[Collection("Game")]
	public class CombatTests
	{
		#region Playing

		/// <summary>
		/// Signs in and starts the level's fight as the level start screen's battle button does.
		/// </summary>
		static CombatScreen Fight(GameDriver game, int questIndex, int levelIndex)
		{
			game.SignIn();
			// The returned task is discarded; Shown is what waits for the fight to appear.
			_ = game.Game.LoadCombatScreen(ShippedGame.Level(questIndex, levelIndex));
			return game.Shown<CombatScreen>();
		}

		/// <summary>
		/// ToastBuddy keeps the last message even after it stops drawing it, so a refusal can be
		/// read after the action menu returns.
		/// </summary>
		static string Toast(GameDriver game) => (game.Game.Services.GetService<IToastBuddy>() as ToastBuddy).LastMessage;

		/// <summary>
		/// The hero whose turn it is picks the action.
		/// </summary>
		static void Choose(GameDriver game, string action) => game.Click(game.Shown<ActionSelectionScreen>(), action);

		/// <summary>
		/// Taps the first target offered (the first enemy, ally or party arrow).
		/// </summary>
		static void Target(GameDriver game) => Assert.True(game.Tap(GameDriver.Items(game.Shown<TargetSelectScreen>().Items).OfType<RelativeLayoutButton>().First()));

		/// <summary>
		/// The right answer to the question on screen: the other side of the level deck's card.
		/// </summary>
		static string RightAnswer(CombatScreen combat, string question)
		{
			// The question shows one side of a card, so the card is found by either side: if the
			// Word matches, the answer is the Translation, and the other way round. First throws
			// if the level's deck has no such card.
			var card = combat.Combat.Deck.Cards.First(x => x.Word == question || x.Translation == question);
			return card.Word == question ? card.Translation : card.Word;
		}

		static void Answer(GameDriver game, CombatScreen combat, bool right)
		{
			var question = game.Shown<LanguageQuestionScreen>();
			var answer = RightAnswer(combat, question.ScreenName);
			// AnswerButtons maps answer text to its button; (Key == answer) == right picks the
			// right button when right is true and the first wrong one otherwise.
			Assert.True(game.Tap(question.AnswerButtons.First(x => (x.Key == answer) == right).Value));
			game.Gone<LanguageQuestionScreen>();
		}

		static void Attack(GameDriver game, CombatScreen combat, bool right)
		{
			Choose(game, "Attack");
			Target(game);
			Answer(game, combat, right);
		}

		/// <summary>
		/// Gives the player the price of the item and buys it in the store.
		/// </summary>
		static void Buy(GameDriver game, ItemType item)
		{
			// The store item whose id is the ItemType's name gives the exact price and currency to
			// pay.
			var storeItem = game.Game.Services.GetService<IPlayFabEconomyService>().GetStoreItems().Result.First(x => x.ItemId == item.ToString());
			var cost = new ItemCost { Item = storeItem.ItemId, Currency = storeItem.Currency, Cost = storeItem.Cost };
			// The player gets just the price first; BuyItem returns an error text, and an empty or
			// null one means the purchase went through.
			game.Player.AddCurrency(cost.Cost, cost.CurrencyType, "test", false).Wait();
			Assert.True(string.IsNullOrEmpty(game.Player.BuyItem(item, cost.Cost, cost.CurrencyType).Result));
		}

		static int Stock(GameDriver game, ItemType item) => game.Player.InventoryItemStock(item).Result;

		/// <summary>
		/// One health value per member in party order, so whole parties compare as arrays.
		/// </summary>
		static float[] Health(CombatParty party) => party.PartyMembers.Select(x => x.Health).ToArray();

		#endregion //Playing

		[Fact]
		public void StartingALevelBringsOnThePartyAndTheLevelsMonstersWithTheirMeters()
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 3);
			var actions = game.Shown<ActionSelectionScreen>();
			var title = GameDriver.Items(actions.Items).OfType<Label>().Single(x => x.Text == "Select an action");
			// Every action button must lie on the 1920x1080 screen and clear of the title label.
			Assert.All(GameDriver.Items(actions.Items).OfType<StackLayoutButton>(), x => Assert.True(Resolution.ScreenArea.Contains(x.Rect) && !x.Rect.Intersects(title.Rect)));

			var fight = combat.Combat;
			Assert.Equal(new float[] { 300, 200, 200 }, Health(fight.Players));
			var monsters = ShippedGame.Game.LevelMonsters(ShippedGame.Level(1, 3).Id.Value);
			Assert.Equal(monsters.Select(x => (float)x.Health), Health(fight.Monsters));
			// Each character's position, passed through the camera's translation matrix, must land
			// on the game screen.
			Assert.All(fight.Players.PartyMembers.Concat(fight.Monsters.PartyMembers),
				x => Assert.True(Resolution.ScreenArea.Contains(combat.Renderer.Camera.TranslationMatrix.Multiply(x.Character.Character.Position))));
			// One meter screen per hero and per monster plus one more; for three monsters that is
			// 7.
			Assert.Equal(1 + 3 + monsters.Count, game.Screens.FindScreens<MeterScreen>().Count);
			Assert.True(fight.PlayerTurn);
			Assert.Contains(game.Console.ToString().Split('\n'), x => x.Contains("Segment: Screen") && x.Contains("CombatScreen"));
			// The Begin Level event names the level, Woods 3 for quest 1, level 3.
			Assert.Contains("Begin Level {level: Woods 3", game.Console.ToString());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AnAttackHitsWithTheRightAnswerAndMissesWithAWrongOne(bool right)
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);

			Attack(game, combat, right);

			// Level 1-1 has one monster at 120 health: a right answer deals 100 (120 to 20) and
			// adds 100 mana, a wrong one misses and adds none.
			Assert.Equal(new float[] { right ? 20 : 120 }, Health(combat.Combat.Monsters));
			Assert.Equal(right ? 100 : 0, combat.Combat.Mana);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void OnAMonstersTurnTheRightAnswerBlocksAndAWrongOneHitsAHero(bool right)
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			Attack(game, combat, false);

			Answer(game, combat, right);

			Assert.False(combat.Combat.PlayerTurn);
			// The heroes start at 700 in all (300 + 200 + 200); a right answer blocks the hit, a
			// wrong one lets 75 damage through, leaving 625.
			Assert.Equal(right ? 700 : 625, Health(combat.Combat.Players).Sum());
		}

		[Theory]
		[InlineData(ItemType.IceScroll, false)]
		[InlineData(ItemType.ManaPotion, true)]
		public void IDontKnowShowsTheRightAnswerThenACounterAttackReplacesTheAction(ItemType item, bool monstersTurn)
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			Buy(game, item);
			if (monstersTurn)
			{
				Attack(game, combat, false);
			}
			else
			{
				Choose(game, "Attack");
				Target(game);
			}

			var question = game.Shown<LanguageQuestionScreen>();
			// Giving up shows the right answer and then offers the bought item as a counter-attack
			// in place of the turn's action.
			game.Click(question, "I don't know!");
			var answer = game.Shown<AnswerScreen>();
			Assert.Contains($" word for \"{question.ScreenName}\" is \"{RightAnswer(combat, question.ScreenName)}\"", string.Join(" ", GameDriver.Texts(answer)));
			game.Click(answer, "OK");
			game.Click(game.Shown<CounterAttackSelectScreen>(), BaseItem.CreateItem(item).Name);
			if (item != ItemType.ManaPotion)
			{
				// a counter-attack's target can't be cancelled, not even with the back key
				game.Shown<TargetSelectScreen>();
				// The back key is reported handled, yet the target screen stays, so Target can
				// still tap its first arrow.
				Assert.True(game.Screens.HandleBackButton());
				Target(game);
			}

			// The item is used over later frames, so Until runs the game until the stock reaches 0
			// before health and mana are read.
			game.Until(() => Stock(game, item) == 0, "the item to be used");
			Assert.Equal(new float[] { item == ItemType.IceScroll ? 20 : 120 }, Health(combat.Combat.Monsters));
			Assert.Equal(item == ItemType.ManaPotion, combat.Combat.IsManaFull);
			// the other side has the next turn
			game.Until(() => game.Screens.FindScreens<ActionSelectionScreen>().Count + game.Screens.FindScreens<LanguageQuestionScreen>().Count > 0, "the next turn");
			// The counter-attack took the turn's place, so a hero's turn passes to the monsters
			// and a monster's turn back to the heroes.
			Assert.Equal(monstersTurn, combat.Combat.PlayerTurn);
		}

		/// <summary>
		/// Each row gives the archer's health before and after, the monster's health after and the
		/// mana after: the potion lifts 50 to 200, the resurrection scroll raises a fallen archer
		/// to 100, the ice scroll deals 100 (120 to 20) and the tornado 75 (120 to 45); only the
		/// mana potion fills mana.
		/// </summary>
		[Theory]
		[InlineData(ItemType.HealthPotion, 50, 200, 120, 0)]
		[InlineData(ItemType.ResurrectionScroll, 0, 100, 120, 0)]
		[InlineData(ItemType.IceScroll, 200, 200, 20, 0)]
		[InlineData(ItemType.TornadoScroll, 200, 200, 45, 0)]
		[InlineData(ItemType.ManaPotion, 200, 200, 120, CombatEngine.MaxMana)]
		public void AnItemIsUsedOnItsTargetsAndLeavesTheStock(ItemType item, float archer, float archerAfter, float goblinAfter, float manaAfter)
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			Buy(game, item);
			// The archer's starting health sets up what each item needs, such as a fallen archer
			// for the resurrection scroll.
			combat.Combat.Players.PartyMembers[1].Health = archer;

			Choose(game, "Item");
			game.Click(game.Shown<ItemSelectScreen>(), BaseItem.CreateItem(item).Name);
			// Of these items only the mana potion is used without a target.
			if (item != ItemType.ManaPotion)
			{
				Target(game);
			}

			game.Until(() => Stock(game, item) == 0, "the item to be used");
			Assert.Equal(archerAfter, combat.Combat.Players.PartyMembers[1].Health);
			Assert.Equal(new float[] { goblinAfter }, Health(combat.Combat.Monsters));
			Assert.Equal(manaAfter, combat.Combat.Mana);
		}

		[Theory]
		[InlineData(ItemType.HealthPotion)]
		[InlineData(ItemType.ResurrectionScroll)]
		public void AnItemThatWouldDoNothingIsRefusedAndKept(ItemType item)
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			Buy(game, item);

			Choose(game, "Item");
			game.Click(game.Shown<ItemSelectScreen>(), BaseItem.CreateItem(item).Name);

			// With every hero at full health there is nothing to heal or raise, so the item is
			// refused, the action menu returns and the one bought stays in stock.
			Assert.Equal("You don't need to do that", Toast(game));
			game.Shown<ActionSelectionScreen>();
			Assert.Equal(1, Stock(game, item));
		}

		[Fact]
		public void TheSpecialNeedsAFullManaBarThenEachHerosSpecialWorks()
		{
			using var game = new GameDriver();
			var combat = Fight(game, 2, 6);
			var fight = combat.Combat;
			Choose(game, "Special");
			// Mana starts empty, so the special is refused with a toast.
			Assert.Equal("Not enough energy", Toast(game));

			void Special()
			{
				Choose(game, "Special");
				Target(game);
				Answer(game, combat, true);
				Assert.Equal(0, fight.Mana);
			}
			while (!fight.IsManaFull)
			{
				// AddMana is repeated until the bar is full, whatever each call adds.
				fight.AddMana();
			}
			Special(); // the knight's flame sword
			Assert.Equal(new float[] { 400 }, Health(fight.Monsters));
			// The monster's turn follows; a right answer blocks its attack and gives the turn back
			// to the heroes.
			Answer(game, combat, true);
			while (!fight.IsManaFull)
			{
				fight.AddMana();
			}
			Special(); // the archer's triple bow
			// The triple bow takes the monster from 400 to 250, 150 in all.
			Assert.Equal(new float[] { 250 }, Health(fight.Monsters));
			Answer(game, combat, true);

			game.Shown<ActionSelectionScreen>();
			// Wounding the knight and felling the archer gives the wizard's special something to
			// heal and to raise; afterwards every hero must be back at 300, 200, 200.
			fight.Players.PartyMembers[0].Health = 100;
			fight.Players.PartyMembers[1].Health = 0;
			while (!fight.IsManaFull)
			{
				fight.AddMana();
			}
			Special(); // the wizard heals and raises the party
			Assert.Equal(new float[] { 300, 200, 200 }, Health(fight.Players));
		}

		[Fact]
		public void WinningShowsTheStarsAddsTheRewardsSavesTheScoreAndMovesToTheNextLevel()
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			Attack(game, combat, true);
			Answer(game, combat, true);
			Attack(game, combat, true);

			var done = game.Shown<LevelCompleteScreen>();
			var player = game.Player;
			var rewards = game.Game.Services.GetService<IRewardsRepository>().LevelRewardStates(0, 3, false, false);
			// Three right answers in a row give 3 stars, and the player's gold must equal the sum
			// of the gold rewards LevelRewardStates lists.
			Assert.Equal(rewards.Where(x => x.RewardItem.CurrencyType == CurrencyType.Gold).Sum(x => x.RewardItem.Amount), player.Gold().Result);
			Assert.Equal(3, player.LevelScore(ShippedGame.Level(1, 1)).Result);
			Assert.Equal(3, player.TotalStars().Result);
			Assert.Contains("Complete Level {level: Woods 1, success: True, currentStars: 3", game.Console.ToString());

			game.Click(done, "Continue");
			game.Shown<QuestScreen>();
			// Continue returns to the quest map with the next level, index 2, as the current one.
			Assert.Equal(2, player.CurrentLevelIndex().Result);
		}

		[Theory]
		[InlineData(1, "Next Quest!", 2, 1)]
		[InlineData(2, "The dragon is beaten and every word is free!", 2, 7)]
		public void BeatingABossMovesToTheNextQuestAndBeatingTheFinalBossFinishesTheGame(int quest, string shown, int questAfter, int levelAfter)
		{
			using var game = new GameDriver();
			game.SignIn();
			var player = game.Player;
			// The player is moved to level 6 of the quest, and the monster is set to 100 health so
			// one right attack (100 damage) wins.
			player.CurrentQuestIndex(quest).Wait();
			player.CurrentLevelIndex(6).Wait();
			_ = game.Game.LoadCombatScreen(ShippedGame.Level(quest, 6));
			var combat = game.Shown<CombatScreen>();
			combat.Combat.Monsters.PartyMembers[0].Health = 100;

			Attack(game, combat, true);
			game.Click(game.Shown<LevelCompleteScreen>(), "Continue");

			// Until waits for any WidgetScreen whose texts include the expected message.
			game.Until(() => game.Screens.FindScreens<WidgetScreen>().Any(x => GameDriver.Texts(x).Contains(shown)), shown);
			Assert.Equal(questAfter, player.CurrentQuestIndex().Result);
			Assert.Equal(levelAfter, player.CurrentLevelIndex().Result);
		}

		[Fact]
		public void LosingShowsTheFailScreenWhereRetryFightsAgainAndCancelGoesToTheMap()
		{
			using var game = new GameDriver();
			var combat = Fight(game, 1, 1);
			void Lose()
			{
				// With two heroes at 0 and the last at 1, the next wrong answer ends in the fail
				// screen.
				combat.Combat.Players.PartyMembers[0].Health = 0;
				combat.Combat.Players.PartyMembers[1].Health = 0;
				combat.Combat.Players.PartyMembers[2].Health = 1;
				Answer(game, combat, false);
			}

			Lose();
			game.Click(game.Shown<LevelFailScreen>(), "Retry");
			// Retry records the loss as Complete Level with success False and starts a new
			// CombatScreen, which must be fetched again.
			Assert.Contains("Complete Level {level: Woods 1, success: False", game.Console.ToString());
			game.Gone<LevelFailScreen>();
			combat = game.Shown<CombatScreen>();

			Lose();
			game.Click(game.Shown<LevelFailScreen>(), "X");
			game.Shown<QuestScreen>();
		}

		/// <summary>
		/// Example rows: 9 of 10 right gives 3 stars, 3 of 4 gives 2, 6 of 10 gives 1, and 5 of 10
		/// or no questions at all give 0.
		/// </summary>
		[Theory]
		[InlineData(0, 0, 0)]
		[InlineData(9, 10, 3)]
		[InlineData(3, 4, 2)]
		[InlineData(6, 10, 1)]
		[InlineData(5, 10, 0)]
		public void TheStarsComeFromTheShareOfRightAnswers(int right, int questions, int stars)
		{
			using var game = new GameDriver();
			var fight = Fight(game, 1, 1).Combat;

			for (var i = 0; i < questions; i++)
			{
				// Answers go straight to the engine's handler, the first right of them correct,
				// without playing any turns.
				fight.OnQuestionAnswered(this, new QuestionEventArgs(i < right));
			}

			Assert.Equal(stars, fight.FinalScore());
		}
	}
}
