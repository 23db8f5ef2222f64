/*
 * Starts the real game through GameDriver and checks the first screens. It covers the begin screen
 * in a 1280 by 720 window, signing in to the main menu, and reaching a level start with the
 * analytics service removed. It also checks that the back key on the main menu ends the game.
 */
using System.Linq;
using PlayFabBuddyLib.Auth;
using Xunit;

namespace LanguageGame.Tests
{
	[Collection("Game")]
	public class GameStartTests
	{
		[Fact]
		public void StartShowsTheBeginScreenInA1280By720Window()
		{
			using var game = new GameDriver();
			var begin = game.Shown<MainMenuBackgroundScreen>();

			Assert.Equal(new[] { "Language", "Warriors", "Begin!" }, GameDriver.Texts(begin));
			Assert.Equal(1280, game.Game.GraphicsDevice.Viewport.Width);
			Assert.Equal(720, game.Game.GraphicsDevice.Viewport.Height);
			// GameDriver sends console output into its own writer, so the analytics segment lines
			// printed on start can be searched here.
			Assert.Contains("Segment: Screen", game.Console.ToString());
			Assert.Contains("MainMenuBackground", game.Console.ToString());
		}

		[Fact]
		public void BeginSignsInAndShowsTheMainMenu()
		{
			using var game = new GameDriver();
			game.Click(game.Shown<MainMenuBackgroundScreen>(), "Begin!");

			Assert.True(game.Game.Services.GetService<IPlayFabAuthService>().IsLoggedIn);
			game.Gone<MainMenuBackgroundScreen>();
			var menu = game.Shown<MainMenuScreen>();
			Assert.Contains("Spanish", GameDriver.Texts(menu));
			Assert.Contains("Play", GameDriver.Texts(menu));
			// Only the latest screen segment line is checked, and after sign-in it must name the
			// main menu.
			Assert.Contains("MainMenu", game.Console.ToString().Split('\n').Where(x => x.Contains("Segment: Screen")).Last());
		}

		[Fact]
		public void WithoutAnAnalyticsServiceTheMainMenuTheMapAndTheLevelStartStillLoad()
		{
			using var game = new GameDriver();
			game.SignIn();
			game.Game.Services.RemoveService(typeof(Elvizo.Analytics.IAnalytics));

			_ = game.Game.LoadMainMenu();
			game.Click(game.Shown<MainMenuScreen>(), "Play");
			game.Click(game.Shown<QuestStartScreen>(), "Begin!");
			var map = game.Shown<QuestScreen>();
			game.Tap(GameDriver.Items(map.Items).OfType<LevelDotButton>().First());
			Assert.Contains("Battle!", GameDriver.Texts(game.Shown<LevelStartScreen>()));
		}

		[Fact]
		public void BackKeyOnTheMainMenuLeavesTheGame()
		{
			using var game = new GameDriver();
			game.SignIn();

			game.Screens.HandleBackButton();

			// Finished is set by the callback that GameDriver passes to Game1.
			Assert.True(game.Finished);
		}
	}
}
