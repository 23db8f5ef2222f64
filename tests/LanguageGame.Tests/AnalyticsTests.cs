/*
 * Checks the calls SegmentAnalytics passes on by collecting, through the list's Add, each line the
 * client writes. A line reads the kind, then userId= or anonymousId=, then the name and any
 * properties in braces, so tests compare exact text, mostly the last line _log[^1].
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elvizo.Analytics;
using Xunit;

namespace LanguageGame.Tests
{
	public class AnalyticsTests
	{
		private readonly List<string> _log = new List<string>();

		/// <summary>
		/// xUnit makes a new instance for each test, so each test starts with an empty _log and its
		/// own initialized analytics.
		/// </summary>
		private SegmentAnalytics Start(string anonymousId, string userId)
		{
			var analytics = new SegmentAnalytics(_log.Add);
			analytics.Initialize("key", anonymousId, userId);
			return analytics;
		}

		[Fact]
		public async Task AnonymousStartSendsTheAnonymousId()
		{
			var analytics = Start("anon-1", null);
			await analytics.Track("Begin Level");
			Assert.Equal("Track anonymousId=anon-1 Begin Level", _log[^1]);
		}

		[Fact]
		public async Task LoggedInStartSendsTheUserId()
		{
			var analytics = Start("anon-1", "player-7");
			await analytics.Track("Begin Level");
			Assert.Equal("Track userId=player-7 Begin Level", _log[^1]);
		}

		[Fact]
		public async Task IdentifyAliasesTheAnonymousIdThenStopsSendingIt()
		{
			var analytics = Start("anon-1", null);
			await analytics.Identity("player-7");
			await analytics.Track("Use Item");
			// Identify passes no name, which leaves a trailing space; the Alias line names the
			// anonymous id it links to the user.
			Assert.Equal(new[] { "Initialize key", "Identify userId=player-7 ", "Alias userId=player-7 anon-1", "Track userId=player-7 Use Item" }, _log);
		}

		[Fact]
		public async Task IdentifyWithoutAnAnonymousIdMakesNoAlias()
		{
			var analytics = Start(null, "player-7");
			await analytics.Identity("player-8");
			Assert.DoesNotContain(_log, line => line.StartsWith("Alias"));
		}

		[Fact]
		public async Task ScreenIsRecordedUnderTheLastPartOfItsName()
		{
			var analytics = Start(null, "player-7");
			await analytics.Screen("LanguageGame.MainMenuScreen");
			await analytics.Screen("Options");
			// Only the part after the last dot is recorded; a name with no dot stays as it is.
			Assert.Equal("Screen userId=player-7 MainMenuScreen", _log[^2]);
			Assert.Equal("Screen userId=player-7 Options", _log[^1]);
		}

		[Fact]
		public async Task EventIsRecordedWithItsProperties()
		{
			var analytics = Start(null, "player-7");
			await analytics.Track("Add Money", new Dictionary<string, object> { { "amount", 100 }, { "currencyType", "Gold" } });
			Assert.Equal("Track userId=player-7 Add Money {amount: 100, currencyType: Gold}", _log[^1]);
		}
	}
}
