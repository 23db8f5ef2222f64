// Stand-in for PlayFab, the game's server, and PlayFabBuddyLib's client: players live in memory on this machine.
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;

namespace PlayFabBuddyLib
{
	public interface IPlayFabClient
	{
		Task<PlayFabResult<GetAccountInfoResult>> GetAccountInfoAsync(GetAccountInfoRequest request, object customData = null, Dictionary<string, string> extraHeaders = null);

		Task<PlayFabResult<UpdateUserTitleDisplayNameResult>> UpdateUserTitleDisplayNameAsync(UpdateUserTitleDisplayNameRequest request, object customData = null, Dictionary<string, string> extraHeaders = null);
	}

	/// <summary>
	/// One player's account on the server.
	/// </summary>
	public class PlayFabAccount
	{
		public string PlayFabId { get; set; }

		public string DisplayName { get; set; }

		public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();

		public Dictionary<string, int> Statistics { get; } = new Dictionary<string, int>();

		public Dictionary<string, int> Wallet { get; } = new Dictionary<string, int> { { "GP", 0 }, { "GM", 0 } };

		public Dictionary<string, int> Inventory { get; } = new Dictionary<string, int>();
	}

	/// <summary>
	/// The in-memory server: accounts by device id, and the one player signed in.
	/// </summary>
	public class PlayFabClient : IPlayFabClient
	{
		private readonly Dictionary<string, PlayFabAccount> _accounts = new Dictionary<string, PlayFabAccount>();

		public PlayFabAccount Player { get; private set; }

		/// <summary>
		/// The title's store: the items on sale and their prices.
		/// </summary>
		public List<PlayFabBuddy.Economy.StoreItem> Store { get; } = new List<PlayFabBuddy.Economy.StoreItem>();

		public Task<LoginResult> LoginWithDeviceId(string deviceId)
		{
			var created = !_accounts.TryGetValue(deviceId, out var account);
			if (created)
			{
				account = new PlayFabAccount { PlayFabId = $"{_accounts.Count + 1:X8}" };
				_accounts[deviceId] = account;
			}
			Player = account;
			return Task.FromResult(new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created });
		}

		public void Logout()
		{
			Player = null;
		}

		public Task<PlayFabResult<GetAccountInfoResult>> GetAccountInfoAsync(GetAccountInfoRequest request, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// A null PlayFabId matches no account here and gives the not-found error, whereas
			// PlayFab's GetAccountInfo with no id returns the signed-in player's own account.
			var account = Find(request.PlayFabId);
			return Task.FromResult(account == null ?
				new PlayFabResult<GetAccountInfoResult> { Error = new PlayFabError { ErrorMessage = "Account not found" } } :
				new PlayFabResult<GetAccountInfoResult>
				{
					Result = new GetAccountInfoResult
					{
						AccountInfo = new UserAccountInfo { PlayFabId = account.PlayFabId, TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName } }
					}
				});
		}

		public Task<PlayFabResult<UpdateUserTitleDisplayNameResult>> UpdateUserTitleDisplayNameAsync(UpdateUserTitleDisplayNameRequest request, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			string error = null;
			if (Player == null)
			{
				error = "Must be logged in to call this method";
			}
			else if (string.IsNullOrEmpty(request.DisplayName) || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
			{
				error = "Invalid input parameters: DisplayName must be between 3 and 25 characters";
			}
			else
			{
				// This stub accepts any valid name, even one another account already uses, whereas
				// PlayFab rejects a display name already taken in the title.
				Player.DisplayName = request.DisplayName;
			}
			return Task.FromResult(error != null ?
				new PlayFabResult<UpdateUserTitleDisplayNameResult> { Error = new PlayFabError { ErrorMessage = error } } :
				new PlayFabResult<UpdateUserTitleDisplayNameResult> { Result = new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName } });
		}

		private PlayFabAccount Find(string playFabId)
		{
			foreach (var account in _accounts.Values)
			{
				if (account.PlayFabId == playFabId)
				{
					return account;
				}
			}
			return null;
		}
	}
}
