/*
 * Builds shared test fixtures: the static constructor points the SQLite helper at a new temporary
 * folder, copies the embedded shipped database into it and deletes the folder when the process
 * exits. Game opens that database once for every test, Level looks up a level by quest and level
 * position, and SignIn assembles a player repository over one PlayFab client, optionally logging
 * analytics into a list, then authenticates it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LanguageGame.Analytics;
using LanguageGame.Data;
using PlayFabBuddy.Economy;
using PlayFabBuddyLib;
using PlayFabBuddyLib.Auth;
using PlayFabBuddyLib.Leaderboards;
using PlayFabBuddyLib.UserData;
using SQLiteConnectionBuddy;

namespace LanguageGame.Tests
{
	/// <summary>
	/// The shipped database, copied to a temporary app-data folder as the game copies it at start, and a signed-in player.
	/// </summary>
	internal static class ShippedGame
	{
		static ShippedGame()
		{
			// The GUID suffix keeps separate test runs from sharing a folder.
			SQLiteConnectionHelper.Folder = Path.Combine(Path.GetTempPath(), "LanguageGameTests-" + Guid.NewGuid());
			SQLiteConnectionHelper.CopyEmbeddedDatabase(GameRepository.DefaultDatabaseFile, null, true);
			// The recursive delete also removes the copied database and any per-test files inside
			// the folder.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(SQLiteConnectionHelper.Folder, true);
		}

		public static GameRepository Game { get; } = new GameRepository(GameRepository.DefaultDatabaseFile, true);

		public static Level Level(int questIndex, int levelIndex)
		{
			// The quest position is first resolved to its id; reading Value throws if that id is
			// null.
			return Game.LevelByIndex(Game.QuestByIndex(questIndex).Id.Value, levelIndex);
		}

		public static async Task<PlayFabPlayerRepository> SignIn(List<string> analyticsLog = null)
		{
			var client = new PlayFabClient();
			var auth = new PlayFabAuthService(client, "device-1");
			// With no list, a null callback is passed; otherwise each analytics event is appended
			// to the given list.
			var analytics = new GameAnalytics(analyticsLog == null ? null : analyticsLog.Add);
			analytics.Initialize("key", null, "player-1");
			var player = new PlayFabPlayerRepository(new PlayFabLeaderboardService(client), new PlayFabUserDataService(client), auth, new PlayFabEconomyService(client), analytics)
			{
				GameRepository = Game
			};
			// Authentication runs only after the repository is wired to the same auth service, so
			// the returned player is already signed in.
			await auth.Authenticate();
			return player;
		}
	}
}
