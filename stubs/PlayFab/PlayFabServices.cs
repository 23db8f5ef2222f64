// Stand-in for PlayFabBuddyLib's services (sign-in, user data, statistics, economy) over the in-memory PlayFab stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PlayFab.ClientModels;

namespace PlayFabBuddyLib.Auth
{
	public delegate void LoginSuccessEvent(LoginResult success);

	public interface IPlayFabAuthService
	{
		string PlayFabId { get; }

		bool IsLoggedIn { get; }

		event LoginSuccessEvent OnLoginSuccess;

		Task Authenticate();

		void Logout();
	}

	/// <summary>
	/// Signs in with this device's id: it always succeeds.
	/// </summary>
	public class PlayFabAuthService : IPlayFabAuthService
	{
		private readonly PlayFabClient _client;

		public PlayFabAuthService(PlayFabClient client, string deviceId = null)
		{
			_client = client;
			DeviceId = deviceId ?? Environment.MachineName;
		}

		public string DeviceId { get; }

		public string PlayFabId { get; private set; }

		public bool IsLoggedIn => PlayFabId != null;

		public event LoginSuccessEvent OnLoginSuccess;

		public async Task Authenticate()
		{
			var result = await _client.LoginWithDeviceId(DeviceId);
			PlayFabId = result.PlayFabId;
			OnLoginSuccess?.Invoke(result);
		}

		public void Logout()
		{
			PlayFabId = null;
			_client.Logout();
		}
	}
}

namespace PlayFabBuddyLib.UserData
{
	public interface IPlayFabUserDataService
	{
		Task<Dictionary<string, string>> GetUserData(List<string> keys, bool refresh);

		Task SetUserData(Dictionary<string, string> data);
	}

	/// <summary>
	/// The signed-in player's key/value data.
	/// </summary>
	public class PlayFabUserDataService : IPlayFabUserDataService
	{
		private readonly PlayFabClient _client;

		public PlayFabUserDataService(PlayFabClient client)
		{
			_client = client;
		}

		public Task<Dictionary<string, string>> GetUserData(List<string> keys, bool refresh)
		{
			var data = _client.Player?.Data ?? new Dictionary<string, string>();
			return Task.FromResult(keys.Where(data.ContainsKey).ToDictionary(key => key, key => data[key]));
		}

		public Task SetUserData(Dictionary<string, string> data)
		{
			foreach (var pair in data)
			{
				_client.Player.Data[pair.Key] = pair.Value;
			}
			return Task.CompletedTask;
		}
	}
}

namespace PlayFabBuddyLib.Leaderboards
{
	public interface IPlayFabLeaderboardService
	{
		Task SetStat(string stat, int value);

		Task<int> GetHighScore(string stat);
	}

	/// <summary>
	/// The signed-in player's statistics; each value sent is added to the statistic.
	/// </summary>
	public class PlayFabLeaderboardService : IPlayFabLeaderboardService
	{
		private readonly PlayFabClient _client;

		public PlayFabLeaderboardService(PlayFabClient client)
		{
			_client = client;
		}

		public Task SetStat(string stat, int value)
		{
			_client.Player.Statistics.TryGetValue(stat, out var current);
			_client.Player.Statistics[stat] = current + value;
			return Task.CompletedTask;
		}

		public Task<int> GetHighScore(string stat)
		{
			var value = 0;
			_client.Player?.Statistics.TryGetValue(stat, out value);
			return Task.FromResult(value);
		}
	}
}

namespace PlayFabBuddy.Economy
{
	public class InventoryItem
	{
		public string Id { get; set; }

		public int? NumUses { get; set; }
	}

	public class StoreItem
	{
		public string ItemId { get; set; }

		public string Currency { get; set; }

		public int Cost { get; set; }
	}

	public interface IPlayFabEconomyService
	{
		Dictionary<string, InventoryItem> Inventory { get; }

		Dictionary<string, int> Wallet { get; }

		Task GetInventory();

		Task<List<StoreItem>> GetStoreItems();

		Task<string> PurchaseItem(string itemId, int cost, string currencyCode);

		Task ConsumeItem(string itemId, int count);

		Task AddVirtualCurrency(string currencyCode, int amount);
	}

	/// <summary>
	/// The signed-in player's wallet (GP = gold, GM = gems) and inventory, and the title's store.
	/// </summary>
	public class PlayFabEconomyService : IPlayFabEconomyService
	{
		private readonly PlayFabBuddyLib.PlayFabClient _client;

		public PlayFabEconomyService(PlayFabBuddyLib.PlayFabClient client)
		{
			_client = client;
		}

		public Dictionary<string, InventoryItem> Inventory { get; } = new Dictionary<string, InventoryItem>();

		public Dictionary<string, int> Wallet { get; } = new Dictionary<string, int>();

		public Task GetInventory()
		{
			Inventory.Clear();
			Wallet.Clear();
			if (_client.Player != null)
			{
				foreach (var item in _client.Player.Inventory)
				{
					Inventory[item.Key] = new InventoryItem { Id = item.Key, NumUses = item.Value };
				}
				foreach (var currency in _client.Player.Wallet)
				{
					Wallet[currency.Key] = currency.Value;
				}
			}
			return Task.CompletedTask;
		}

		public Task<List<StoreItem>> GetStoreItems()
		{
			return Task.FromResult(_client.Store.ToList());
		}

		public async Task<string> PurchaseItem(string itemId, int cost, string currencyCode)
		{
			var player = _client.Player;
			if (player == null)
			{
				return "Must be logged in to call this method";
			}
			if (!player.Wallet.TryGetValue(currencyCode, out var balance) || balance < cost)
			{
				return "Insufficient funds";
			}
			player.Wallet[currencyCode] = balance - cost;
			player.Inventory.TryGetValue(itemId, out var uses);
			player.Inventory[itemId] = uses + 1;
			await GetInventory();
			return string.Empty;
		}

		public async Task ConsumeItem(string itemId, int count)
		{
			if (_client.Player.Inventory.TryGetValue(itemId, out var uses))
			{
				_client.Player.Inventory[itemId] = Math.Max(0, uses - count);
			}
			await GetInventory();
		}

		public async Task AddVirtualCurrency(string currencyCode, int amount)
		{
			_client.Player.Wallet.TryGetValue(currencyCode, out var balance);
			_client.Player.Wallet[currencyCode] = balance + amount;
			await GetInventory();
		}
	}
}
