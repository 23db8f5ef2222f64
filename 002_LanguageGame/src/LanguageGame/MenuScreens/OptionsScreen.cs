/*
 * Options screen with a title and a Log Out button, centred in the title-safe area over a plank
 * background. Pressing Log Out opens a confirmation box. Selecting its OK option logs out through
 * the auth service fetched in LoadContent, clears every screen and loads the main menu stack
 * through LoadingScreen. The back button simply exits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using System;

namespace LanguageGame
{
    public class OptionsScreen : WidgetScreen
    {
        /// <summary>
        /// Set in LoadContent and called by MsgBox_OnSelect, so logging out requires LoadContent to
        /// have run.
        /// </summary>
        PlayFabBuddyLib.Auth.IPlayFabAuthService Auth { get; set; }

        public OptionsScreen(ContentManager content)
            : base("Options", content)
        {
            Transition.OnTime = 0.5f;
            Transition.OffTime = 0.5f;
            this.CoveredByOtherScreens = false;
            this.CoverOtherScreens = true;
        }

        public override async System.Threading.Tasks.Task LoadContent()
        {
            await base.LoadContent();

            // Set Services
            Auth = ScreenManager.Game.Services.GetService<PlayFabBuddyLib.Auth.IPlayFabAuthService>();

            // Set up the layouts
            var layoutStack = new StackLayout
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Top,
                Layer = 2,
            };

            layoutStack.AddItem(AddTitleText());
            // Leaves a 64-pixel gap between the title and the button.
            layoutStack.AddItem(new Shim(0f, 64f));
            var logOutButton = AddLogOutButton();
            layoutStack.AddItem(logOutButton);
            // The stack is centred vertically by moving its top up half its height from the
            // safe-area centre. This happens after the items are added because the height depends
            // on them.
            layoutStack.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Center.Y - (int)(layoutStack.Rect.Height * 0.5f));
            this.AddItem(layoutStack);

            // The background is 256 taller than the stack.
            var plankOneBackground = new PlankBackground(this, layoutStack.Rect.Height + 256, TransitionWipeType.Right, "PlankBackground");
            this.AddItem(plankOneBackground);

            this.AddCancelButton();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatchBegin();
            FadeBackground();
            ScreenManager.SpriteBatchEnd();

            base.Draw(gameTime);
        }

        public override bool OnBackButton()
        {
            ExitScreen();
            return true;
        }

        private ILayout AddTitleText()
        {
            return new TitleText("LabelPlankBlue", "Options", this, TransitionWipeType.Right);
        }

        private IButton AddLogOutButton()
        {
            var button = new PlankButton("GreenPlank", "Log Out", this, TransitionWipeType.Right, true, true)
            {
                ClickedSound = "MenuSelect",
            };
            // The click only asks for confirmation; the actual logout happens in MsgBox_OnSelect.
            button.OnClick += LogOutButton_OnClick;

            return button;
        }

        private async void LogOutButton_OnClick(object sender, ClickEventArgs e)
        {
            var msgBox = new MessageBoxScreen("Are you sure you want to log out?")
            {
                OkText = "Log Out",
                CancelText = "Cancel",
            };
            // Only the box's OK selection is handled here, so the other option does not log out.
            msgBox.OnSelect += MsgBox_OnSelect;

            await this.ScreenManager.AddScreen(msgBox);
        }

        private async void MsgBox_OnSelect(object sender, ClickEventArgs e)
        {
            // Logout comes first, so the main menu that follows is built after the session has
            // ended.
            Auth.Logout();
            // Clearing all screens, this one included, before loading leaves the main menu stack
            // as the only screens.
            this.ScreenManager.ClearScreens();
            var game = this.ScreenManager.Game as Game1;
            await LoadingScreen.Load(this.ScreenManager, game.GetMainMenuScreenStack());
        }
    }
}
