/*
 * Title screen with the logo and a "Begin!" button. The button starts the login service, the
 * screen closes itself once login succeeds, and an error screen is shown if authentication throws.
 */
using System;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ResolutionBuddy;
using Microsoft.Xna.Framework.Graphics;
using PlayFab.ClientModels;
using System.Threading.Tasks;
using PlayFabBuddyLib.Auth;
using Elvizo.Analytics;

namespace LanguageGame
{
    /// <summary>
    /// The main menu screen.
    /// </summary>
    public class MainMenuBackgroundScreen : BaseMainMenuScreen
    {
        /// <summary>
        /// Read from the game's services in LoadContent, so OnPlay needs LoadContent to have run
        /// first.
        /// </summary>
        IPlayFabAuthService Auth { get; set; }

        #region Initialization

        public MainMenuBackgroundScreen()
            : base("MainMenuBackground")
        {
            // Overrides the base class setting, so this screen is not covered by others.
            CoveredByOtherScreens = false;
            CoverOtherScreens = true;
        }

        public async override Task LoadContent()
        {
            await base.LoadContent();

            Auth = ScreenManager.Game.Services.GetService<IPlayFabAuthService>();

            var analytics = ScreenManager.Game.Services.GetService<IAnalytics>();
            if (analytics != null)
            {
                await analytics.Screen(ScreenName);
            }

            AddTitle();
            
            var logo = AddMainMenuParty();

            var button = AddPlayButton("Begin!");
            button.Horizontal = HorizontalAlignment.Center;
            button.Vertical = VerticalAlignment.Center;
            // Vertically centred on the logo's bottom edge, so the button overlaps the logo.
            button.Position = new Point(Resolution.TitleSafeArea.Center.X, logo.Rect.Bottom);
            button.OnClick += OnPlay;
            AddItem(button);
        }


        public async void OnPlay(object obj, ClickEventArgs e)
        {
            // Removing the handler before adding it keeps a single subscription even when the
            // button is pressed more than once.
            Auth.OnLoginSuccess -= Auth_OnLoginSuccess;
            Auth.OnLoginSuccess += Auth_OnLoginSuccess;
            try
            {
                await Auth.Authenticate();
            }
            catch (Exception exp)
            {
                // failure
                await ScreenManager.AddScreen(new ErrorScreen(exp));
            }
        }

        private void Auth_OnLoginSuccess(LoginResult success)
        {
            // Unsubscribes so that a later login does not exit this screen again.
            Auth.OnLoginSuccess -= Auth_OnLoginSuccess;
            this.ExitScreen();
        }


        #endregion
    }
}
