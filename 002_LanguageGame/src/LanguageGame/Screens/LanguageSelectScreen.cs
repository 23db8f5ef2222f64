using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using LanguageGame.Data;
using MenuBuddy;
using InputHelper;
using ResolutionBuddy;
using Elvizo.Analytics;

namespace LanguageGame
{
	public class LanguageSelectScreen : WidgetScreen
	{
        private IPlayerRepository                   _playerRepo;
        private IGameRepository                     _gameRepo;
        
        #region Initialization

		public LanguageSelectScreen(ContentManager content)
			: base("LanguageSelectScreen", content)
		{
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;
			Modal = true;
		}

		public async override Task LoadContent()
		{
			await base.LoadContent();

            _gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            var analytics = ScreenManager.Game.Services.GetService<IAnalytics>();
            // The conditional call skips analytics when no IAnalytics service is registered, and
            // its returned task is not awaited.
            analytics?.Screen(ScreenName);

			var mainStack = new StackLayout
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
				Alignment = StackAlignment.Left,

				Layer = 2f
			};

			var titleLayout = AddTitleText();
			titleLayout.Layer = 2f;
			mainStack.AddItem(titleLayout);

			// add the spacing
			mainStack.AddItem(new Shim(0, 16));

			// The scroll area is the title-safe width by 68% of its height, so a 1000 px tall area
			// gives 680 px.
			var languageScroller = new ScrollLayout
			{
				Size = new Vector2(Resolution.TitleSafeArea.Width,
					            Resolution.TitleSafeArea.Height * 0.68f),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				// Add a fun transition.
				TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
			};

			var itemStack = new StackLayout(StackAlignment.Left)
			{
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				Position = new Point((int)(languageScroller.Size.X / 2.0f), 0)
			};

			// The repositories must already be fetched above, because AddLanguages reads
			// _gameRepo.
			AddLanguages(itemStack);

            languageScroller.AddItem(itemStack);

			mainStack.AddItem(languageScroller);

            // some more spacing for the button layout
			mainStack.AddItem(new Shim(0, 30));

            // Centring uses the stack's height before the 160 px shim below is added, while the
            // background gets the height that includes it.
            mainStack.Position = new Point(Resolution.TitleSafeArea.Center.X, (Resolution.TitleSafeArea.Center.Y) - (int)(mainStack.Rect.Height * 0.5f));
            AddItem(mainStack);

			mainStack.AddItem(new Shim(0, 160));

            var plankBackground = new PlankBackground(this, mainStack.Rect.Height, TransitionWipeType.RightToLeft, "PlainPlankBackground");
            AddItem(plankBackground);

            AddCancelButton().Layer = 20f;

            var button = AddCheckLaterButton();
            // Centre-bottom of the background with bottom alignment, so the button's lower edge
            // sits on the background's lower edge; layer 21 puts it over the cancel button's layer
            // 20.
            button.Position = new Point(plankBackground.Rect.Center.X, plankBackground.Rect.Bottom);
            button.Horizontal = HorizontalAlignment.Center;
            button.Vertical = VerticalAlignment.Bottom;
            button.Layer = 21f;
            AddItem(button);
		}
        private void AddLanguages(StackLayout itemStack)
		{
            // Only Spanish is listed, and the game repository looks it up by name.
            var item = new LanguageSelectItem(_gameRepo.Language("Spanish"), this, TransitionWipeType.RightToLeft, _playerRepo);
            itemStack.AddItem(item);
            // Clicking the language also closes the screen, in addition to whatever the item
            // itself does.
            item.OnClick += OnExit;
		}

        private IButton AddCheckLaterButton()
        {
            // Create our ok button
            var button = new PlankButton("GreenPlank", "Check back later!",
                                                   this,
                                                   TransitionWipeType.FastRightToLeft,
                                                   true, // pulsate
                                                   true);

            button.ClickedSound = "MenuSelect";
            button.OnClick += OnExit;

            return button;
        }
        public void OnExit(object obj, ClickEventArgs e)
        {
            this.ExitScreen();
        }
		#endregion

        #region Update & Draw
        /// <summary>
        /// The fade is drawn in its own batch before base.Draw, so it stays behind the widgets.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // start the screen
            ScreenManager.SpriteBatchBegin();

            // Fade the popup alpha during transitions.
            FadeBackground();

            // end the screen
            ScreenManager.SpriteBatchEnd();

            base.Draw(gameTime);
        }
        #endregion
        private MenuBuddy.ILayout AddTitleText()
        {
            var title = new TitleText("LabelPlankBlue",
                                     "I want to learn",
                                     this,
                                     TransitionWipeType.RightToLeft);
            return title;
        }

		public override bool OnBackButton()
		{
			ExitScreen();
			return true;
		}
    }
}
