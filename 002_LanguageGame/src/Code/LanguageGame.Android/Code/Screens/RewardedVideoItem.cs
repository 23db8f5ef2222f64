using System;
using System.Threading.Tasks;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;

namespace LanguageGame
{
	/// <summary>
	/// A reward of currency that watching a video doubles.
	/// </summary>
	public class RewardedVideoItem
	{
		private readonly EventHandler<ClickEventArgs> _response;
		private readonly string _description;

		public int Amount { get; private set; }

		public CurrencyType RewardType { get; private set; }

		public RewardedVideoItem(int amount, CurrencyType rewardType, EventHandler<ClickEventArgs> response, string description)
		{
			Amount = amount;
			RewardType = rewardType;
			_response = response;
			_description = description;
		}

		/// <summary>
		/// Adds the reward to the player's wallet, doubled when the video was watched, then hands on to the response.
		/// </summary>
		public async Task CollectReward(IPlayerRepository playerRepo, bool doubled, ScreenManager screenManager)
		{
			await playerRepo.AddCurrency(doubled ? Amount * 2 : Amount, RewardType, _description, doubled);
			_response?.Invoke(this, new ClickEventArgs());
		}
	}
}
