/*
 * Asks whether to watch a video for double the reward; the prompt shows twice the item amount, so
 * 50 becomes 100. Yes opens the video loading screen, which collects the reward, while No collects
 * the plain reward directly. The two async hooks are virtual so subclasses can add steps around
 * them.
 */
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using System.Threading.Tasks;
using ResolutionBuddy;
using AudioBuddy;
using Microsoft.Xna.Framework.Content;

namespace LanguageGame
{
	public class RewardedVideoMessageBox : MessageBoxScreen
	{
		protected IPlayerRepository _playerRepo;

		private RewardedVideoItem _videoItem;

		public RewardedVideoMessageBox(RewardedVideoItem videoItem, ContentManager content)
			:base(
				 $"Would you like to watch a video and double the reward to {videoItem.Amount * 2} {videoItem.RewardType.ToString()}?",
				 "", content)
		{
			_videoItem = videoItem;

			OkText = "Yes";
			CancelText = "No";

			OnSelect += OnVideoYes;
			OnCancel += OnVideoNo;
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();

			_playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();
		}

		/// <summary>
		/// Any exception from the yes path is shown on an ErrorScreen instead of escaping the async
		/// void handler.
		/// </summary>
		public async void OnVideoYes(object obj, ClickEventArgs e)
		{
			try
			{
				await OnVideoYesAsync();
			}
			catch (System.Exception ex)
			{
				await ScreenManager.AddScreen(new ErrorScreen(ex));
			}
		}

		protected virtual async Task OnVideoYesAsync()
		{
			var screen = new RewardedVideoLoadingScreen(_videoItem, Content);
			await ScreenManager.AddScreen(screen);
		}

		public async void OnVideoNo(object obj, ClickEventArgs e)
		{
			await OnVideoNoAsync();
		}

		protected virtual async Task OnVideoNoAsync()
		{
			await _videoItem.CollectReward(_playerRepo, false, ScreenManager);
		}

		/// <summary>
		/// Runs the No path without awaiting it, then exits this box.
		/// </summary>
		public override bool OnBackButton()
		{
			OnVideoNo(this, new ClickEventArgs());
			this.ExitScreen();

			return true;
		}
	}
}
