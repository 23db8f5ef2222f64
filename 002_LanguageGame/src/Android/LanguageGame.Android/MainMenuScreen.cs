using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using MenuBuddy.Store;
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Input;
using InputHelper;
using FilenameBuddy;
using AdMobBuddy;
using PlayFabBuddyLib.UserData;
using ResolutionBuddy;
using FlashCards;
using AudioBuddy;
using PlayFabBuddyLib.Auth;
using FontBuddyLib;
using RenderBuddy;
using ToastBuddyLib;

namespace LanguageGame
{
    /// <summary>
    /// Main menu screen. The shop and options buttons appear only after login, and the daily bonus
    /// once the first-time movie has been shown.
    /// </summary>
    public class MainMenuScreen : BaseMainMenuScreen
    {
        #region Properties

        // Backend services
        IPlayerRepository _playerRepo;
        IPlayFabAuthService _auth;
        IGameRepository _gameRepo;
        IToastBuddy _toast;
        IRewardsRepository _rewards;

        ILabel currentLanguageLabel;
        ILayout bottomLayout;
        IButton bonusButton;
        IButton shopButton;
        ILayout topLayout;
        IButton optionsButton;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MainMenuScreen()
            : base("MainMenu")
        {
            CoveredByOtherScreens = true;   // player can't see the level behind
        }

        /// <summary>
        /// Allows the screen to load content not related to scaling or languages.
        /// It is only called once per program session.
        ///
        /// This should normally just be const wide art   
        /// Anything that depends on the screen shape or player language 
        /// should be done in WidgetScreen.LoadContent()
        /// </summary>
        public async override Task LoadContent()
        {
            await base.LoadContent();

            // Get backend services
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();
            _gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
            _toast = ScreenManager.Game.Services.GetService<IToastBuddy>();
            _auth = ScreenManager.Game.Services.GetService<IPlayFabAuthService>();
            _rewards = ScreenManager.Game.Services.GetService<IRewardsRepository>();

            // A missing analytics service makes this await a no-op through the ?? fallback.
            await (ScreenManager.Game.Services.GetService<Elvizo.Analytics.IAnalytics>()?.Screen(ScreenName) ?? Task.CompletedTask);


            // Add Title
            var title = AddTitle();


            // The language button is placed from title.Rect.Bottom, so the title must already be
            // laid out.
            AddLanguageButton(title);

            // Bottom menu layout
            bottomLayout = new RelativeLayout()
            {
                Size = new Vector2(ResolutionBuddy.Resolution.TitleSafeArea.Width, 150),
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Bottom,
                Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Left, ResolutionBuddy.Resolution.TitleSafeArea.Bottom),
                Layer = 3,
            };
            // bottomLayout must be assigned and added before the Create calls below, because they
            // add their buttons into it. The shop goes bottom-left and the bonus bottom-right.
            AddItem(bottomLayout);
            await CreateItemShopButton();
            await CreateDailyBonusButton();


            // top menu layout
            topLayout = new RelativeLayout()
            {
                Size = new Vector2(ResolutionBuddy.Resolution.ScreenArea.Width, 150),
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Position = new Point(ResolutionBuddy.Resolution.ScreenArea.Left, ResolutionBuddy.Resolution.ScreenArea.Top),
                Layer = 3,
            };
            AddItem(topLayout);
            // The options button is added into topLayout, so that layout has to exist first.
            await CreateOptionsButton();


            // add menu party
            AddMainMenuParty();

            // add Play button
            var playButton = AddPlayButton("Play");
            playButton.Horizontal = HorizontalAlignment.Center;
            playButton.Vertical = VerticalAlignment.Bottom;
            // The Play button's bottom edge sits on the top of bottomLayout, so it depends on that
            // layout's rectangle.
            playButton.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, bottomLayout.Rect.Top);
            playButton.OnClick += OnPlay;
            AddItem(playButton);


            // music
            AudioManager.PlayMusic(new Filename("Music\\main.mp3"), true, 1);


            // player has logged in
            _auth.OnLoginSuccess += _auth_OnLoginSuccess;
        }

        /// <summary>
        /// Runs on each successful login. Every Create call is guarded by a null check on its
        /// button, so repeated logins never add a button twice. It relies on the label and both
        /// layouts, which are created in LoadContent before this handler is subscribed.
        /// </summary>
        private async void _auth_OnLoginSuccess(PlayFab.ClientModels.LoginResult success)
        {
            // 1st time log in
            if (_playerRepo.CurrentLanguage() != null)
            {
                currentLanguageLabel.Text = _gameRepo.Language(_playerRepo.CurrentLanguage().CurrentLanguageId).LanguageName;
            }
            await CreateDailyBonusButton();
            await CreateItemShopButton();
            await CreateOptionsButton();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // The handler is removed here to match the subscription at the end of LoadContent. The
            // call after it marks the first-time movie as shown, which is the condition the daily
            // bonus and options buttons need on the next load.
            _auth.OnLoginSuccess -= _auth_OnLoginSuccess;

            // in case we didn't get the first time movie shown the flag will remain true
            _playerRepo.IsFirstTimeMovieShown(true);
        }

        public override void Dispose()
        {
            base.Dispose();
        }


        /// <summary>
        /// MEthod to add the language button
        /// </summary>
        /// <param name="title"></param>
        void AddLanguageButton(IWidget title)
        {
            var languageButton = new RelativeLayoutButton()
            {
                Size = new Vector2(502 , 125),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
                Layer = 4,
                Position = new Point(ResolutionBuddy.Resolution.ScreenArea.Center.X, title.Rect.Bottom),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
            };


            // The background copies the button's 502x125 size, so the button's Size must be set
            // first.
            var background = new Image(Content.Load<Texture2D>("GreenPlank"))
            {
                Size = languageButton.Rect.Size.ToVector2(),
                Highlightable = false,  // DisableGlow   release 1.1
                PulsateOnHighlight = false, // DisableGlow   release 1.1
                FillRect = true,
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
            };


            languageButton.AddItem(background);

            var pulsateFont = new PulsateBuddy()
            {
                ShadowSize = 1,
            };
            pulsateFont.LoadContent(this.Content, MenuBuddy.StyleSheet.MediumFontResource, true, MenuBuddy.StyleSheet.MediumFontSize);

            // "Spanish" is shown only when the player has no current language. Otherwise it is
            // replaced by that language's name.
            string currentLanguage = "Spanish";
            if ( _playerRepo.CurrentLanguage() != null)
            {
                currentLanguage = _gameRepo.Language(_playerRepo.CurrentLanguage().CurrentLanguageId).LanguageName;
            }

            currentLanguageLabel = new Label(currentLanguage, pulsateFont)
            {
                TextColor = Color.White,
                ShadowColor = new Color(0.15f, 0.15f, 0.15f),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Highlightable = false, // DisableGlow   release 1.1
                Layer = 4,
            };
            languageButton.AddItem(currentLanguageLabel );

            languageButton.OnClick += LanguageButton_OnClick;

            AddItem(languageButton);
        }

        /// <summary>
        /// Method to create the item shop button. We must do this AFTER we have logged in
        /// becauase the Shop is unknown until we can talk to PlayFab
        /// </summary>
        async Task CreateItemShopButton()
        {
            // && short-circuits, so HasMoney is queried only when logged in and no shop button
            // exists yet.
            if (  _auth.IsLoggedIn
               && shopButton == null
               && await _playerRepo.HasMoney())
            {
                shopButton = AddItemShopButton();
                shopButton.Horizontal = HorizontalAlignment.Left;
                shopButton.Vertical = VerticalAlignment.Bottom;
                bottomLayout.AddItem(shopButton);
            }
        }

        /// <summary>
        /// Method to create the options button. We must do this AFTER we have logged in
        /// becauase the auth service is unknown until we can talk to PlayFab
        /// </summary>
        async Task CreateOptionsButton()
        {
            // The options button needs both a login and the first-time movie to have been shown.
            if (  _auth.IsLoggedIn 
               && optionsButton == null
               && await _playerRepo.IsFirstTimeMovieShown())
            {
                optionsButton = AddOptionsButton();
                optionsButton.Horizontal = HorizontalAlignment.Right;
                optionsButton.Vertical = VerticalAlignment.Top;
                topLayout.AddItem(optionsButton);
            }
        }

        /// <summary>
        /// Method to create the daily rewards button once the first time movie has been shown
        /// </summary>
        async Task CreateDailyBonusButton()
        {
            // Unlike the shop and options buttons, this one doesn't need a login. It can appear as
            // soon as the screen loads.
            if (bonusButton == null
               &&  await _playerRepo.IsFirstTimeMovieShown())
            {
                bonusButton = AddDailyBonusButton();
                bonusButton.Horizontal = HorizontalAlignment.Right;
                bonusButton.Vertical = VerticalAlignment.Bottom;
                bottomLayout.AddItem(bonusButton);
            }           
        }

        /// <summary>
        /// Creates the daily reward button
        /// </summary>
        /// <returns></returns>
        IButton AddDailyBonusButton()
        {
            DailyRewardButton returnValue = new DailyRewardButton(this, _playerRepo, _rewards)
            {
                Layer = 2,
            };
            return returnValue;
        }

        /// <summary>
        /// Creates the item shop button
        /// </summary>
        /// <returns></returns>
        IButton AddItemShopButton()
        {

            ItemShopButton returnValue = new ItemShopButton(this)
            {
                Layer = 2,
            };



            return returnValue;
        }

        /// <summary>
        /// Creates the options button
        /// </summary>
        /// <returns></returns>
        IButton AddOptionsButton()
        {
            OptionsButton returnValue = new OptionsButton(this)
            {
                Layer = 2,
            };

            return returnValue;
        }

        /// <summary>
        /// Play button will load the quest screen for the current quest.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public async void OnPlay(object obj, ClickEventArgs e)
        {
            var game1 = ScreenManager.Game as Game1;

            var currentQuestIndex = await _playerRepo.CurrentQuestIndex();
            Quest currentQuest = _gameRepo.QuestByIndex(currentQuestIndex);

            QuestScreenInteraction interaction = QuestScreenInteraction.None;

            // The quest screen is opened with the StartQuest interaction only when the player is
            // at the first level of the quest.
            if (await _playerRepo.IsFirstLevelOfQuest())
            {
                interaction = QuestScreenInteraction.StartQuest;
            }

            await game1.LoadQuestScreen(currentQuest, interaction, -1, null);
        }

        /// <summary>
        /// Go to the language selection screen
        /// </summary>
        async void LanguageButton_OnClick(object sender, ClickEventArgs e)
        {
            // The header is added after the language screen has been pushed.
            var langScreen = new LanguageSelectScreen(base.Content);
            await ScreenManager.AddScreen(langScreen);
            await ScreenManager.AddHeader();
        }
    }
}
