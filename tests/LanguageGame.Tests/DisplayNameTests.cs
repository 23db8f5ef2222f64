/*
 * Signs a device in and checks the display name service against that sign-in. A new player has no
 * name, and an accepted name is read back and announced once. A refused name returns its error,
 * keeps the old name and announces nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayFabBuddyLib;
using PlayFabBuddyLib.Auth;
using PlayFabBuddyLib.DisplayName;
using Xunit;

namespace LanguageGame.Tests
{
	public class DisplayNameTests
	{
		private static async Task<IPlayFabDisplayNameService> SignIn()
		{
			var client = new PlayFabClient();
			var auth = new PlayFabAuthService(client, "device-1");
			await auth.Authenticate();
			return new PlayFabDisplayNameService(client, auth);
		}

		[Fact]
		public async Task ChangedNameIsAnnouncedAndReadBack()
		{
			var service = await SignIn();
			var announced = new List<string>();
			service.OnDisplayNameChange += announced.Add;

			Assert.Null(await service.GetDisplayName());
			// SetDisplayName returns an empty string when the name is accepted, and the error text
			// when it is refused.
			Assert.Equal("", await service.SetDisplayName("Sir Lancelot"));
			Assert.Equal("Sir Lancelot", await service.GetDisplayName());
			Assert.Equal(new[] { "Sir Lancelot" }, announced);
		}

		[Fact]
		public async Task RefusedNameReturnsItsErrorAndKeepsTheOldName()
		{
			var service = await SignIn();
			await service.SetDisplayName("Sir Lancelot");
			var announced = new List<string>();
			service.OnDisplayNameChange += announced.Add;

			Assert.Contains("between 3 and 25", await service.SetDisplayName(""));
			Assert.Equal("Sir Lancelot", await service.GetDisplayName());
			Assert.Empty(announced);
		}
	}
}
