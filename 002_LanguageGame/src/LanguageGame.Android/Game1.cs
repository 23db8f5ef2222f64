/*
 * Hosts the game. The constructor builds the game and rewards repositories and a PlayFab client
 * whose store gets one entry per ItemType. It also builds the auth, economy and analytics services
 * and the player repository that joins them, and registers each in Services for screens to fetch.
 * Initialize sets up resolution, fonts, the screen manager and the toast component. LoadContent
 * shows the main menu, and each Load method clears the screen stack before loading a new one
 * through LoadingScreen.
 */
using System;
using System.Threading.Tasks;
using ClutchPlayBuddy;
using Elvizo.Analytics;
using FacebookLoginLib.Android;
using LanguageGame.Analytics;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonogameScreenTools;
using PlayFabBuddy.Economy;
using PlayFabBuddyLib;
using PlayFabBuddyLib.Auth;
using PlayFabBuddyLib.Leaderboards;
using PlayFabBuddyLib.UserData;
using ResolutionBuddy;
using ToastBuddyLib;

namespace LanguageGame
{
	/// <summary>
	/// The game: creates the game's services and the screen manager, and opens the main menu.
	/// </summary>
	public class Game1 : Game
	{
		#region Properties

		/// <summary>
		/// Called when the screen manager reports a back press that no screen handled; it may be
		/// null.
		/// </summary>
		private readonly Action _onFinish;

		private readonly FacebookService _facebookService;

		public GraphicsDeviceManager Graphics { get; private set; }

		public ScreenManager ScreenManager { get; private set; }

		public GameAnalytics Analytics { get; private set; }

		private IGameRepository GameRepository { get; set; }

		private IPlayFabAuthService Auth { get; set; }

		#endregion //Properties

		#region Initialization

		public Game1(Action onFinish, FacebookService facebookService)
		{
			_onFinish = onFinish;
			_facebookService = facebookService;

			Graphics = new GraphicsDeviceManager(this)
			{
				PreferredBackBufferWidth = 1280,
				PreferredBackBufferHeight = 720,
			};
			Content.RootDirectory = "Content";
			IsMouseVisible = true;

			// the game's data
			GameRepository = new GameRepository(LanguageGame.Data.GameRepository.DefaultDatabaseFile, true);
			var rewardsRepository = new RewardsRepository(LanguageGame.Data.RewardsRepository.DefaultDatabaseFile, true);
			rewardsRepository.Init();

			// the game's server, with the title's store: potions for gold, scrolls for gems
			var playFab = new PlayFabClient();
			// Each ItemType becomes a store item named after it: a name ending in Potion costs 100
			// GP and any other name costs 10 GM, so HealthPotion is 100 GP and IceScroll is 10 GM.
			// GP and GM are the two currencies a PlayFabAccount's wallet starts with.
			foreach (var item in Enum.GetValues<ItemType>())
			{
				var isPotion = item.ToString().EndsWith("Potion");
				playFab.Store.Add(new StoreItem { ItemId = item.ToString(), Currency = isPotion ? "GP" : "GM", Cost = isPotion ? 100 : 10 });
			}
			Auth = new PlayFabAuthService(playFab);
			var economy = new PlayFabEconomyService(playFab);

			Analytics = new GameAnalytics(message => Console.WriteLine($"Segment: {message}"));
			// A new Guid on every start, so the anonymous id is not kept from one run to the next.
			Analytics.Initialize("SEGMENT_WRITE_KEY", Guid.NewGuid().ToString(), null);

			// The leaderboard, user data, auth and economy services all wrap the same
			// PlayFabClient, so they share its one signed-in Player; the two repositories are set
			// as properties after construction.
			var playerRepository = new PlayFabPlayerRepository(new PlayFabLeaderboardService(playFab), new PlayFabUserDataService(playFab), Auth, economy, Analytics)
			{
				GameRepository = GameRepository,
				RewardsRepository = rewardsRepository,
			};

			// Screens fetch these by interface through Game.Services.GetService, as
			// LevelCompleteScreen and ItemShopScreen do; MonoGame's container keeps one service
			// per type and throws if the same type is added twice.
			Services.AddService<IGameRepository>(GameRepository);
			Services.AddService<IRewardsRepository>(rewardsRepository);
			Services.AddService<IPlayFabAuthService>(Auth);
			Services.AddService<IPlayerRepository>(playerRepository);
			Services.AddService<IPlayFabEconomyService>(economy);
			Services.AddService<IAnalytics>(Analytics);
			Services.AddService<IClutchPlayListener>(new ClutchPlayListener());
			Services.AddService<IScreenGrabber>(new ScreenGrabber());
		}

		protected override void Initialize()
		{
			Resolution.Init(Graphics);

			StyleSheet.LargeFontResource = @"Fonts\DejaVuSans.ttf";
			StyleSheet.MediumFontResource = @"Fonts\DejaVuSans.ttf";

			ScreenManager = new ScreenManager(this);
			// The back press ends the game through the host's callback only when no screen handled
			// it.
			ScreenManager.BackButtonUnhandled += (obj, e) => _onFinish?.Invoke();
			// Both components are added before base.Initialize, which initialises the game's
			// components and then calls LoadContent, so the screen manager exists by the time the
			// main menu loads.
			Components.Add(ScreenManager);

			var toast = new ToastBuddy(this);
			Components.Add(toast);
			Services.AddService<IToastBuddy>(toast);

			base.Initialize();
		}

		protected override void LoadContent()
		{
			base.LoadContent();
			LoadingScreen.Load(ScreenManager, GetMainMenuScreenStack());
		}

		protected override void Draw(GameTime gameTime)
		{
			GraphicsDevice.Clear(Color.Black);
			base.Draw(gameTime);
		}

		#endregion //Initialization

		#region Methods

		/// <summary>
		/// The main menu, bottom to top: the menu under the Begin! screen.
		/// </summary>
		public IScreen[] GetMainMenuScreenStack()
		{
			return new IScreen[] { new MainMenuScreen(), new MainMenuBackgroundScreen() };
		}

		public async Task LoadMainMenu()
		{
			ScreenManager.ClearScreens();
			// A logged-in player gets the main menu alone; anyone else also gets
			// MainMenuBackgroundScreen on top, as at start-up.
			await LoadingScreen.Load(ScreenManager, Auth.IsLoggedIn ? new IScreen[] { new MainMenuScreen() } : GetMainMenuScreenStack());
		}

		public async Task LoadQuestScreen(Quest quest, QuestScreenInteraction interaction, int currentLevelIndex = -1, IScreen[] screens = null)
		{
			ScreenManager.ClearScreens();
			// Every screen is cleared first, so the quest screen loads on its own;
			// currentLevelIndex stays -1 unless a caller passes one.
			await LoadingScreen.Load(ScreenManager, new QuestScreen(quest, interaction, currentLevelIndex));
		}

		public async Task LoadCombatScreen(Level level)
		{
			var quest = GameRepository.Quest(level.QuestId);
			ScreenManager.ClearScreens();
			await LoadingScreen.Load(ScreenManager, new CombatScreen(level, quest));
			// The level start is reported to analytics under the level's name, and only after its
			// screen has loaded.
			await Analytics.BeginLevel(level.Name);
		}

		/// <summary>
		/// On the phone this asks the player to rate the game in the app store; there is no app store here.
		/// </summary>
		public void AskForRating()
		{
		}

		#endregion //Methods
	}

	public static class ScreenManagerExtensions
	{
		/// <summary>
		/// Adds the header (gold, gems and stars) unless it is already shown.
		/// </summary>
		public static async Task AddHeader(this ScreenManager screenManager)
		{
			if (screenManager.FindScreens<HeaderScreen>().Count == 0)
			{
				await screenManager.AddScreen(new HeaderScreen());
			}
		}
	}
}
