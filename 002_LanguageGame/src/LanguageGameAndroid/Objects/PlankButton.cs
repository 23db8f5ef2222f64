/*
 * Builds a fixed-size button from a background image with a centred text label on top, both wiping
 * in with the same transition type. The label is fitted to 85% of the button width and can be
 * given a pulsating font.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using FontBuddyLib;

namespace LanguageGame
{
	public class PlankButton : RelativeLayoutButton
	{
		public PlankButton(string backgroundImage, string text, IScreen screen, TransitionWipeType transition, bool pulsate, bool shrink)
		{
			Size = new Vector2(600,137);
			Horizontal = HorizontalAlignment.Center;
			Vertical = VerticalAlignment.Top;
			TransitionObject = new WipeTransitionObject(transition);

			// The image is 164 tall against the button's 137, so it extends past the button's
			// rectangle.
			Image background = new Image(screen.Content.Load<Texture2D>(backgroundImage))
			{
				Size = new Vector2(600, 164),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center, FillRect = true,
				Highlightable=false, PulsateOnHighlight=false, Layer=1,
				TransitionObject = new WipeTransitionObject(transition)
			};
			AddItem(background);

			Label label = new Label(text, screen.Content)
			{
				TransitionObject = new WipeTransitionObject(transition),
				Highlightable = false,
				Horizontal = HorizontalAlignment.Center,Vertical = VerticalAlignment.Center,
				Layer = 2
			};

			// With the 600-wide button the fit width is (int)(600 * .85) = 510; shrink selects
			// ShrinkToFit, otherwise ScaleToFit is used.
			if (shrink)
			{
				label.ShrinkToFit((int)(Rect.Width * .85f));
			}
			else
			{
				label.ScaleToFit((int)(Rect.Width * .85f));
			}
			
			if (pulsate)
			{
				label.Font = new PulsateBuddy()
				 {
					 PulsateSize = .5f,
					 ShadowSize = 1f
				 };
				label.Font.LoadContent(screen.Content, StyleSheet.MediumFontResource, true,
					StyleSheet.MediumFontSize);
			}
			AddItem(label);
		}
	}
}
