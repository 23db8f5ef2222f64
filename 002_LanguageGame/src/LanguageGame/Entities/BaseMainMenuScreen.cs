/*
 * Shared base for main-menu screens, with helpers that add the two-line game title, the large
 * party image and a plank-styled play button. Each helper builds its widgets with a wipe
 * transition and returns the last one, so the caller can place more items relative to it. The
 * title and image helpers add their widgets to the screen themselves, but the play button is only
 * returned and must be added by the caller. The helpers load fonts and textures through the
 * screen's Content, so derived screens call them from LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using FontBuddyLib;

using AnimationLib;

using MenuBuddy;
using InputHelper;
using CameraBuddy;
using ResolutionBuddy;

namespace LanguageGame
{
    /// <summary>
    /// The main menu screen.
    /// </summary>
    public abstract class BaseMainMenuScreen : WidgetScreen, IMainMenu
    {
        /// <summary>
        /// Passes no content manager to WidgetScreen and marks the screen as one that other screens
        /// cover.
        /// </summary>
        protected BaseMainMenuScreen(string screenName) : base(screenName, null)
        {
            CoveredByOtherScreens = true;
        }

        protected IWidget AddTitle()
        {
            var fontBig = new OutlineTextBuddy();
            // The font size is the large style size scaled by 1.1 and truncated, so 72 becomes 79.
            fontBig.LoadContent(Content, StyleSheet.LargeFontResource, true, (int)(StyleSheet.LargeFontSize * 1.1f));

            var titleL = new Label("Language", fontBig)
            {
                TextColor = Color.White,
                ShadowColor = new Color(0.15f, 0.15f, 0.15f),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
            };
            titleL.Position = new Point(Resolution.ScreenArea.Center.X, Resolution.TitleSafeArea.Top + 16);
            titleL.Horizontal = HorizontalAlignment.Center;
            titleL.Vertical = VerticalAlignment.Top;
            titleL.Highlightable = false;
            titleL.Layer = 4f;

            AddItem(titleL);

            var titleW = new Label("Warriors", fontBig)
            {
                TextColor = Color.White,
                ShadowColor = new Color(0.15f, 0.15f, 0.15f),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
            };
            // The second word is placed 24 px below the first label's bottom, so the first label
            // must already be positioned for its Rect to be right.
            titleW.Position = new Point(Resolution.ScreenArea.Center.X, titleL.Rect.Bottom + 24);
            titleW.Horizontal = HorizontalAlignment.Center;
            titleW.Vertical = VerticalAlignment.Top;
            titleW.Highlightable = false;
            titleW.Layer = 4f;
            AddItem(titleW);

            // The lower label is returned so callers can lay out below the whole title.
            return titleW;

        }

        protected IWidget AddMainMenuParty()
        {
            var logoImage = new Image(Content.Load<Texture2D>("MainMenuParty"))
            {
                TransitionObject = new WipeTransitionObject(TransitionWipeType.TopToBottom),
            };

            // Centred 32 px above the screen centre and forced to 750 x 750 with FillRect.
            logoImage.Position = new Point(ResolutionBuddy.Resolution.ScreenArea.Center.X, ResolutionBuddy.Resolution.ScreenArea.Center.Y - 32);
            logoImage.Horizontal = HorizontalAlignment.Center;
            logoImage.Vertical = VerticalAlignment.Center;
            logoImage.Size = new Vector2(750);
            logoImage.FillRect = true;

            AddItem(logoImage);

            return logoImage;
        }

        /// <summary>
        /// Returns the button without adding it, so the caller sets its position and click handler
        /// and then calls AddItem.
        /// </summary>
        protected IButton AddPlayButton(string text)
        {
            var buttonPlay = new RelativeLayoutButton()
            {
                Size = new Vector2(650, 172),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FastRightToLeft),
                Layer = 1f,
                IsQuiet = true
            };

            // The image size is read from the button's Rect after its Size was set to 650 x 172,
            // so the plank fills the whole button.
            buttonPlay.AddItem(new Image(Content.Load<Texture2D>("BluePlank"))
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Size = buttonPlay.Rect.Size.ToVector2(),
                Highlightable = false,
                PulsateOnHighlight = false,
                FillRect = true
            });

            var playFont = new PulsateBuddy()
            {
                ShadowSize = 1.0f
            };
            playFont.LoadContent(Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);

            // The label is wrapped in a zero-padding layout so it can be centred inside the button
            // and scaled by 1.3.
            var pad = new PaddedLayout(0, 0, 0, 0, new Label(text, playFont)
            {
                Highlightable = false,
                Layer = 1f,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FastRightToLeft)
            })
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Scale = 1.3f
            };

            buttonPlay.AddItem(pad);

            return buttonPlay;
        }
    }
}
