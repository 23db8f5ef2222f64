/*
 * Covers the screen with a loading label and a cancel button while a rewarded video ad plays,
 * pausing audio until the screen unloads. The ad manager's reward event only records the outcome
 * in two flags. Update picks it up on the next active frame, collects the reward with the video's
 * success, and exits. Cancelling collects at once using whatever outcome has arrived, which is
 * false if none has.
 */
using AdMobBuddy;
using AudioBuddy;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using System.Threading.Tasks;

namespace LanguageGame
{
	public class RewardedVideoLoadingScreen : WidgetScreen
	{
		private IAdManager _adManager;
		private RewardedVideoItem _videoItem;
		protected IPlayerRepository _playerRepo;
		/// <summary>
		/// Set by OnVideoComplete and consumed by Update, keeping reward collection on the game
		/// loop.
		/// </summary>
		private bool hasResult = false;
		private bool videoCompleted = false;

		public RewardedVideoLoadingScreen(RewardedVideoItem videoItem, ContentManager content)
			: base("RewardedVideoScreen", content)
		{
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;

			Transition.OnTime = 0.2f;

			_videoItem = videoItem;
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();

			_adManager = ScreenManager.Game.Services.GetService<IAdManager>();
			_playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

			this.AddItem(
				new Label("Loading video...", this.Content, FontSize.Small)
				{
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Bottom,
					Position = Resolution.TitleSafeArea.Center,
					TextColor = Color.White,
					Scale = 0.5f,
					Highlightable = false
				});

			this.AddCancelButton().OnClick += CancelButton_OnClick;

			AudioManager.Pause(true);

			// Removing before adding keeps the handler attached only once if LoadContent runs
			// again.
			_adManager.OnVideoReward -= OnVideoComplete;
			_adManager.OnVideoReward += OnVideoComplete;
			_adManager.DisplayRewardedVideoAd();
		}

		private async void CancelButton_OnClick(object sender, ClickEventArgs e)
		{
			await CollectRewardAndExit();
		}

		public override void UnloadContent()
		{
			base.UnloadContent();

			_adManager.OnVideoReward -= OnVideoComplete;
			AudioManager.Pause(false);
		}

		public void OnVideoComplete(object obj, RewardedVideoEventArgs e)
		{
			// Unsubscribes on the first result so later reward events do not reach this screen.
			_adManager.OnVideoReward -= OnVideoComplete;

			videoCompleted = e.Success;

			hasResult = true;
		}

		public override async void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

			// hasResult is cleared before awaiting so later frames do not collect the reward a
			// second time while the await is pending.
			if(IsActive && !IsExiting && hasResult)
			{
				hasResult = false;
				await CollectRewardAndExit();
			}
		}

		private async Task CollectRewardAndExit()
		{
			await _videoItem.CollectReward(_playerRepo, videoCompleted, ScreenManager);

			ExitScreen();
		}

		public override void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatchBegin(SpriteSortMode.Deferred);
			FadeBackground();
			ScreenManager.SpriteBatchEnd();

			// draw the all the screen items
			base.Draw(gameTime);
		}
	}
}
