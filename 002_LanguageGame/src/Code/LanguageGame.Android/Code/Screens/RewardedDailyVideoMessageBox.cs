/*
 * Offers the daily reward, labelled Daily Reward, with the option to double it by watching a
 * video. Whichever answer is given, the claim is recorded in the rewards repository with the
 * current local time before the base behavior runs, so declining still records the claim. The
 * repository is resolved in LoadContent, which must run before either answer.
 */
using AudioBuddy;
using InputHelper;
using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using System.Threading.Tasks;

namespace LanguageGame
{
	public class RewardedDailyVideoMessageBox : RewardedVideoMessageBox
	{
		protected IRewardsRepository _rewardsRepository;

		public RewardedDailyVideoMessageBox(int amount, CurrencyType currency, System.EventHandler<ClickEventArgs> response, ContentManager content)
			: base(new RewardedVideoItem(amount, currency, response, "Daily Reward"), content)
		{
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();

			_rewardsRepository = ScreenManager.Game.Services.GetService<IRewardsRepository>();
		}

		protected override async Task OnVideoYesAsync()
		{
			_rewardsRepository.ClaimDailyReward(System.DateTime.Now);
			await base.OnVideoYesAsync();
		}

		protected override async Task OnVideoNoAsync()
		{
			_rewardsRepository.ClaimDailyReward(System.DateTime.Now);
			await base.OnVideoNoAsync();
		}
	}
}
