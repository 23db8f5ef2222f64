/*
 * Shows a modal plank-styled panel with a title, the message word-wrapped into centered lines, and
 * one button. LoadContent builds the widget stack and resolves both repositories from the game
 * services, so it must run before any exit. The button and the back key both go through OnExit.
 * When NextQuestOnExit is set, OnExit asks the player repository for the current quest index,
 * fetches that quest from the game repository and hands it to the game to open; otherwise the
 * screen simply exits.
 */
using FlashCards;
using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using System;
using System.Threading.Tasks;
using MenuBuddy;
using AudioBuddy;
using InputHelper;
using FontBuddyLib;

namespace LanguageGame
{
    public class QuestStartScreen : WidgetScreen
    {
        /// <summary>
        /// Both repositories stay null until LoadContent resolves them; OnExit uses them only when
        /// NextQuestOnExit is true.
        /// </summary>
        private IGameRepository _gameRepo;
        private IPlayerRepository _playerRepo;
        private string TitleText { get; set; }
        private string Message { get; set; }
        private string ButtonText { get; set; }
        /// <summary>
        /// Chooses OnExit's branch: true loads the next quest without calling ExitScreen here,
        /// false just exits.
        /// </summary>
        private bool NextQuestOnExit { get; set; }

        public QuestStartScreen(string titleText, string message, string buttonText, bool nextQuestOnExit, ContentManager content) : base("QuestStartScreen", content)
        {
            TitleText = titleText;
            Message = message;
            ButtonText = buttonText;

            // Flag that there is no need for the game to transition
            // off when another screen comes in on top of it.
            CoveredByOtherScreens = false;
            CoverOtherScreens = true;

            // Flag that the menu is Modal, this means that it will accept button presses
            Modal = true;

            NextQuestOnExit = nextQuestOnExit;

            Transition.OnTime = 0.4f;
            Transition.OffTime = 0.3f;
        }

        public override async Task LoadContent()
        {
            await base.LoadContent();

            _gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            // a layout to contain the elements of the menu
            StackLayout layout = new StackLayout();
            layout.Horizontal = HorizontalAlignment.Center;
            layout.Vertical = VerticalAlignment.Top;
            layout.Alignment = StackAlignment.Left;
            layout.Layer = 2;

            layout.AddItem(new Shim(0, 20));
            // A fixed 600 by 130 box keeps the title centered regardless of its own size.
            RelativeLayout relativeLayout = new RelativeLayout
            {
                Size = new Vector2(600, 130),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center
            };
            // Layer 5 set here replaces the Layer 2 assigned inside AddQuestName.
            var titleText = AddQuestName();
            titleText.Layer = 5;
            titleText.Vertical = VerticalAlignment.Top;
            relativeLayout.AddItem(titleText);

            layout.AddItem(relativeLayout);
            layout.AddItem(new Shim(0, 32));
            AddQuestDescription(layout);
            layout.AddItem(new Shim(0, 64));
            var continueButton = AddContinueButton();

            layout.AddItem(continueButton);
            // Centers the stack vertically by moving its top up by half its current height; for
            // example, a 400-pixel stack with a safe-area center at 360 starts at 160. The
            // 200-pixel shim added later is not counted, so it does not shift this position.
            layout.Position = new Point(Resolution.TitleSafeArea.Center.X, Resolution.TitleSafeArea.Center.Y - (int)(layout.Rect.Height * 0.5f));

            // add the layout to the screen
            AddItem(layout);

            // background drawing is added after the menu layout is created
            // this is to make the screen only as large as the layout needs
            layout.AddItem(new Shim(0, 200));
            // The background is sized from the height that now includes the trailing 200-pixel
            // shim.
            PlankBackground planks = new PlankBackground(this, layout.Rect.Height, TransitionWipeType.RightToLeft, "PlankBackground");
            AddItem(planks);
        }

        /// <summary>
        /// draws the screen
        /// </summary>
        /// <param name="gameTime">game time</param>
        public override void Draw(GameTime gameTime)
        {
            // The fade is drawn in its own sprite batch before base.Draw so it sits underneath the
            // widgets.
            ScreenManager.SpriteBatchBegin(SpriteSortMode.Deferred);
            FadeBackground();
            ScreenManager.SpriteBatchEnd();

            // draw the all the screen items
            base.Draw(gameTime);
        }

        /// <summary>
        /// Only builds the title widget; the caller adds it to a layout.
        /// </summary>
        public IScreenItem AddQuestName()
        {
            return new TitleText("LabelPlankGreen", TitleText, this, TransitionWipeType.RightToLeft) { Layer = 2 };
        }

        public void AddQuestDescription(ILayout layout)
        {
            string text = Message;
            FontBuddyPlus fontBuddyPlus = new FontBuddyPlus();
            fontBuddyPlus.LoadContent(Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
            // Measures with the medium font and wraps at 90 percent of the title-safe width, for
            // example 900 pixels for a 1000-pixel-wide safe area. Each resulting line becomes its
            // own label.
            var strings = fontBuddyPlus.BreakTextIntoList(text, (int)(Resolution.TitleSafeArea.Width * .90f));

            foreach (string line in strings)
            {
                var label = new Label(line, Content, FontSize.Small)
                {
                    Vertical = VerticalAlignment.Top,
                    Horizontal = HorizontalAlignment.Center,
                    TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
                    Highlightable = false,
                    TextColor = StyleSheet.MessageBoxTextColor,
                    ShadowColor = new Color(242, 248, 255, 0)
                };
                // Each row box is 600 wide and as tall as its label, so rows stack without gaps.
                var relativeLayout = new RelativeLayout
                {
                    Size = new Vector2(600, label.Rect.Height),
                    Horizontal = HorizontalAlignment.Center,
                    Vertical = VerticalAlignment.Top
                };
                relativeLayout.AddItem(label);
                layout.AddItem(relativeLayout);
            }
		}

        public IButton AddContinueButton()
        {
            PlankButton button = new PlankButton("BluePlank", ButtonText, this, TransitionWipeType.RightToLeft, true, true);
            button.OnClick += OnExit;
            return button;
        }

        public async void OnExit(object obj, ClickEventArgs e)
        {
            if (NextQuestOnExit)
            {
                // The game must be a Game1; otherwise the as cast gives null and the
                // LoadQuestScreen call throws.
                var game = ScreenManager.Game as Game1;

                int nextQuestIndex = await _playerRepo.CurrentQuestIndex();
                var nextQuest = _gameRepo.QuestByIndex(nextQuestIndex);
                await game.LoadQuestScreen(nextQuest, QuestScreenInteraction.StartQuest);
            }
            else
            {
                ExitScreen();
            }
        }

        public override bool OnBackButton()
        {
            // The back key takes the same path as the continue button.
            OnExit(this, new ClickEventArgs());
            return true;
        }
    }
}
