/*
 * Plays the quest map through GameDriver, starting from a real sign-in. It covers the knight's
 * walk to the current level, the level start screen and its lesson plan, choosing and locked
 * quests, and leaving the map. It also covers the animations after a won level, a won quest and
 * the won game. SignIn here advances the stored player first, so each test opens the map at the
 * level it needs, and Dot finds a level's button on the single quest screen shown.
 */
using System.Linq;
using LanguageGame.Data;
using MenuBuddy;
using Xunit;

namespace LanguageGame.Tests
{
	/// <summary>
	/// The quest map and the screens it opens, played through Game1 from "Begin!".
	/// </summary>
	[Collection("Game")]
	public class QuestTests
	{
		/// <summary>
		/// Quests are advanced before levels, because IncrementQuest puts the player on level 1 of
		/// the next quest; Wait blocks the test thread on each step.
		/// </summary>
		private static GameDriver SignIn(int levelsWon = 0, int questsWon = 0)
		{
			var game = new GameDriver();
			game.SignIn();
			var player = game.Player;
			for (var i = 0; i < questsWon; i++)
			{
				player.IncrementQuest().Wait();
			}
			for (var i = 0; i < levelsWon; i++)
			{
				player.IncrementLevel().Wait();
			}
			return game;
		}

		private static IGameRepository Data(GameDriver game) => game.Game.Services.GetService<IGameRepository>();

		private static T Item<T>(WidgetScreen screen, System.Func<T, bool> which = null) => GameDriver.Items(screen.Items).OfType<T>().First(which ?? (x => true));

		private static LevelDotButton Dot(GameDriver game, int index) => Item<LevelDotButton>(game.Screens.FindScreens<QuestScreen>().Single(), x => x.Level.Index == index);

		/// <summary>
		/// Main menu "Play", then "Begin!" on the quest's start text.
		/// </summary>
		private static QuestScreen Play(GameDriver game)
		{
			game.Click(game.Shown<MainMenuScreen>(), "Play");
			var start = game.Shown<QuestStartScreen>();
			game.Click(start, "Begin!");
			game.Gone<QuestStartScreen>();
			return game.Shown<QuestScreen>();
		}

		[Fact]
		public void PlayShowsTheMapWithTheKnightWalkedToTheCurrentLevelThenTheQuestStartText()
		{
			using var game = SignIn();
			game.Click(game.Shown<MainMenuScreen>(), "Play");
			var map = game.Shown<QuestScreen>();
			var knight = Item<KnightCharacterWidget>(map);
			// On the first level, the knight already stands at dot 1, not walking, when the start
			// text appears.
			var start = game.Shown<QuestStartScreen>();
			Assert.False(knight.IsWalking);
			Assert.Equal(Dot(game, 1).Center.ToPoint(), knight.Position);
			Assert.Equal("Whispering Woods|Goblins have stolen the words of the forest!|Begin!", string.Join("|", GameDriver.Texts(start)));
			game.Click(start, "Begin!");
			game.Gone<QuestStartScreen>();

			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, GameDriver.Items(map.Items).OfType<LevelDotButton>().Select(x => x.Level.Index));
			Assert.Equal(6, GameDriver.Items(map.Items).OfType<EnemyCharacterWidget>().Count());
			Assert.All(GameDriver.Items(map.Items).Where(x => x is LevelDotButton || x is EnemyCharacterWidget || x is KnightCharacterWidget), x => Assert.True(ResolutionBuddy.Resolution.ScreenArea.Contains(x.Rect)));
		}

		[Fact]
		public void AnOpenLevelWalksTheKnightThereAndOpensItsStartScreenWithItsStarsAndALockedOneDoesNothing()
		{
			// Two wins put the player on level 3, where the knight walks to; level 1 is given a
			// 2-star score.
			using var game = SignIn(levelsWon: 2);
			game.Player.UpdateLevelScore(ShippedGame.Level(1, 1), 0, 2).Wait();
			game.Click(game.Shown<MainMenuScreen>(), "Play");
			var map = game.Shown<QuestScreen>();
			var knight = Item<KnightCharacterWidget>(map);
			game.Until(() => !knight.IsWalking, "the knight at level 3");
			Assert.Equal(Dot(game, 3).Center.ToPoint(), knight.Position);
			Assert.Equal(2, GameDriver.Items(Dot(game, 1).Items).OfType<Image>().Count(x => x.Texture.Name == "RewardStarFilled"));

			// Level 4 is past the current level, so tapping it neither walks the knight nor opens
			// a start screen.
			game.Tap(Dot(game, 4));
			game.Frames(10);
			Assert.False(knight.IsWalking);
			Assert.Empty(game.Screens.FindScreens<LevelStartScreen>());

			// An earlier level is open: the tap is taken, the knight walks back to it, and its
			// start screen shows its two stars.
			Assert.True(game.Tap(Dot(game, 1)));
			Assert.True(knight.IsWalking);
			var start = game.Shown<LevelStartScreen>();
			Assert.Equal(Dot(game, 1).Center.ToPoint(), knight.Position);
			Assert.Equal(new[] { "Woods 1 Lesson Plan", "Battle!" }, GameDriver.Texts(start).Where(x => x != "X"));
			Assert.Equal(2, GameDriver.Items(start.Items).OfType<Image>().Count(x => x.Texture.Name == "RewardStarFilled"));
		}

		[Fact]
		public void TheLessonPlanOpensTheDictionaryOfTheLevelsWordsAndOkLeaves()
		{
			using var game = SignIn();
			Play(game);
			game.Tap(Dot(game, 1));
			game.Click(game.Shown<LevelStartScreen>(), "Woods 1 Lesson Plan");

			var dictionary = game.Shown<DictionaryScreen>();
			var texts = GameDriver.Texts(dictionary).ToList();
			Assert.Contains("hola", texts);
			Assert.Contains("hello", texts);
			// Every card in the dictionary's deck must show both its word and its translation.
			Assert.All(dictionary.Deck.Cards, x => Assert.True(texts.Contains(x.Word) && texts.Contains(x.Translation)));
			game.Click(dictionary, "OK");
			game.Gone<DictionaryScreen>();
			game.Shown<LevelStartScreen>();
		}

		[Fact]
		public void FromTheSecondQuestOnQuestsListsTheQuestsAndChoosingOneOpensItsMapWithAllItsLevelsOpen()
		{
			using var game = SignIn();
			// The Quests button is missing while the player is in the first quest.
			Assert.DoesNotContain("Quests", GameDriver.Texts(Play(game)));
			game.Player.IncrementQuest().Wait();
			// Going back to the main menu lets the next Play build the map for a player in the
			// second quest.
			game.Screens.HandleBackButton();

			game.Click(Play(game), "Quests");
			var select = game.Shown<QuestSelectScreen>();
			Assert.Contains("Dragon Peak", GameDriver.Texts(select));
			game.Click(select, "Whispering Woods");
			game.Gone<QuestSelectScreen>();

			game.Shown<QuestScreen>();
			// Choosing an earlier quest opens its own map, with level 4 already open.
			Assert.Equal(1, Dot(game, 4).Level.QuestId);
			game.Tap(Dot(game, 4));
			Assert.Contains("Woods 4 Lesson Plan", GameDriver.Texts(game.Shown<LevelStartScreen>()));
		}

		[Fact]
		public void ALockedQuestCannotBeChosen()
		{
			using var game = SignIn();
			// The select screen is opened directly, for a player still in quest 1, for whom Dragon
			// Peak is locked.
			game.Screens.AddScreen(new QuestSelectScreen(null));
			game.Click(game.Shown<QuestSelectScreen>(), "Dragon Peak");
			game.Frames(10);
			Assert.Empty(game.Screens.FindScreens<QuestScreen>());
			game.Shown<QuestSelectScreen>();
		}

		[Fact]
		public void TheCancelButtonAndTheBackKeyOnTheMapReturnToTheMainMenu()
		{
			using var game = SignIn();
			Play(game);
			// The back key and then the "X" button each leave the map.
			game.Screens.HandleBackButton();
			game.Gone<QuestScreen>();
			game.Click(Play(game), "X");
			game.Gone<QuestScreen>();
			game.Shown<MainMenuScreen>();
		}

		[Fact]
		public void AWonLevelKillsItsMonsterAndWalksTheKnightToTheNextLevel()
		{
			using var game = SignIn(levelsWon: 1);
			// One win puts the player on level 2; loading the map with NextLevel and level 1 plays
			// that level's monster dying and the knight walking to dot 2.
			_ = game.Game.LoadQuestScreen(Data(game).QuestByIndex(1), QuestScreenInteraction.NextLevel, 1);
			var map = game.Shown<QuestScreen>();
			var knight = Item<KnightCharacterWidget>(map);
			game.Until(() => knight.CurrentAnimation == "QuestScreenAttack", "the knight's attack");

			var start = game.Shown<LevelStartScreen>();
			Assert.Equal("Dead", Item<EnemyCharacterWidget>(map).CurrentAnimation);
			Assert.Equal(Dot(game, 2).Center.ToPoint(), knight.Position);
			Assert.Contains("Woods 2 Lesson Plan", GameDriver.Texts(start));
		}

		[Fact]
		public void AWonQuestKillsTheBossShowsTheEndTextAndNextQuestOpensTheNextMap()
		{
			// Five wins put the player on the boss level 1-6, whose win leads to the next quest.
			using var game = SignIn(levelsWon: 5);
			Assert.True(game.Player.IsNextLevelNextQuest().Result);
			game.Player.IncrementQuest().Wait();
			_ = game.Game.LoadQuestScreen(Data(game).QuestByIndex(1), QuestScreenInteraction.NextQuest, 6);
			var map = game.Shown<QuestScreen>();
			var knight = Item<KnightCharacterWidget>(map);
			game.Until(() => knight.CurrentAnimation == "SpecialAttack_Quest", "the knight's special attack");
			game.Until(() => knight.CurrentAnimation == "Win", "the knight's celebration");

			var end = game.Shown<QuestStartScreen>();
			Assert.Equal("Dead", Item<EnemyCharacterWidget>(map).CurrentAnimation);
			Assert.Equal("Whispering Woods|The woods are safe again. On to the mountains!|Next Quest!", string.Join("|", GameDriver.Texts(end)));
			game.Click(end, "Next Quest!");
			// "Next Quest!" opens the second quest's start text over a map whose dots belong to
			// quest 2.
			game.Until(() => game.Screens.FindScreens<QuestStartScreen>().Any(x => GameDriver.Texts(x).Contains("Dragon Peak")), "the next quest's start");
			Assert.Equal(2, Dot(game, 1).Level.QuestId);
		}

		[Fact]
		public void TheWonGameKillsTheFinalBossShowsTheEndTextAndOkReturnsToTheMainMenu()
		{
			// After the first quest and five more wins, the player is on the final boss at 2-6.
			using var game = SignIn(levelsWon: 5, questsWon: 1);
			Assert.True(game.Player.IsNextLevelGameOver().Result);
			game.Player.IncrementLevel().Wait();
			_ = game.Game.LoadQuestScreen(Data(game).QuestByIndex(2), QuestScreenInteraction.GameComplete, 6);
			var map = game.Shown<QuestScreen>();
			var knight = Item<KnightCharacterWidget>(map);
			game.Until(() => knight.CurrentAnimation == "SpecialAttack_Quest", "the knight's special attack");
			game.Until(() => knight.CurrentAnimation == "Win", "the knight's celebration");

			var end = game.Shown<OkScreen>();
			Assert.Equal("Dead", Item<EnemyCharacterWidget>(map).CurrentAnimation);
			Assert.Contains("The dragon is beaten and every word is free!", GameDriver.Texts(end));
			game.Click(end, "OK");
			game.Gone<QuestScreen>();
			game.Shown<MainMenuScreen>();
		}
	}
}
