/*
 * Builds one fixed-size dictionary row for a flash card: a paper background image with a centered
 * text block on top, the card's translation above and its word below. Every piece gets its own
 * WipeTransitionObject made from the same wipe type, so the row animates in and out as one unit,
 * and nothing in it is highlightable.
 */
using FlashCards;
using MenuBuddy;
using Microsoft.Xna.Framework;

namespace LanguageGame
{
    public class DictionaryItem : RelativeLayoutButton
    {
        public DictionaryItem(FlashCard card, IScreen screen, TransitionWipeType transition) : base()
        {
            this.Size = new Vector2(580, 140);
            this.Horizontal = HorizontalAlignment.Center;
            this.Vertical = VerticalAlignment.Top;
            this.TransitionObject = new WipeTransitionObject(transition);
            this.Highlightable = false;

            // The paper is 600 wide, 20 more than the 580-wide row, and centered, so it extends 10
            // past each side; FillRect stretches the texture to that size.
            var image = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Paper"))
            {
                Size = new Vector2(600, 120),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                TransitionObject = new WipeTransitionObject(transition),
                FillRect = true,
                Highlightable = false,
                PulsateOnHighlight = false,
                Layer = 1
            };
            this.AddItem(image);

            // The text layout has Layer 2, above the paper's Layer 1. It is 20 shorter than the
            // paper, so the top- and bottom-aligned labels sit inside the paper's area.
            var layout = new RelativeLayout()
            {
                Size = new Vector2(580, 100),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Layer = 2
            };

            // Font size is MediumFontSize scaled by 0.8 and truncated by the int cast; a size of
            // 40 gives 32 here and 20 for the word label below.
            var translationLabel = new Label(card.Translation, screen.Content, FontSize.Medium, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize * 0.8f))
            {
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Center,                
                Vertical = VerticalAlignment.Top,
                Layer = 2,
                TextColor = new Color(new Vector3(0.2f, 0.2f, 0.2f)),
                ShadowColor= Color.White
            };
            layout.AddItem(translationLabel);

            var wordLabel = new Label(card.Word, screen.Content, FontSize.Medium, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize*0.5f))
            {                
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Bottom,
                Layer = 2,
                TextColor = new Color(new Vector3(0.2f, 0.2f, 0.2f)),
                ShadowColor = Color.White
            };
            // The word uses the smaller font and is held to 440 across by ShrinkToFit, so long
            // entries stay inside the row.
            wordLabel.ShrinkToFit(440);
            layout.AddItem(wordLabel);

            this.AddItem(layout);

        }
    }
}
