/*
 * Builds a title banner: an outlined white label centred over a background image, placed at the
 * horizontal centre of the screen and 50 pixels below the top of the title-safe area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using FontBuddyLib;
using FlashCards;
using ResolutionBuddy;

namespace LanguageGame
{
	public class TitleText : RelativeLayout
	{
		public TitleText(string backgroundImage, string title, IScreen screen, TransitionWipeType transition)
		{
			Position = new Point(Resolution.ScreenArea.Center.X, Resolution.TitleSafeArea.Top + 50);
			Horizontal = HorizontalAlignment.Center;
			Vertical = VerticalAlignment.Top;

			// add the title shim
			OutlineTextBuddy fontBuddy = new OutlineTextBuddy();
			fontBuddy.LoadContent(screen.Content, StyleSheet.MediumFontResource, true,
					StyleSheet.MediumFontSize);

			Label label = new Label(title, fontBuddy)
				{
					TextColor = Color.White,
					ShadowColor = new Color(.15f,.15f,.15f),
					TransitionObject = new WipeTransitionObject(transition),
					Highlightable = false,
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Center,
					Layer = 2
				};

			// The label is added first so its measured size can set the banner size; a 200 by 40
			// label gives a 220 by 58 banner.
			AddItem(label);

			// add the size of the background
			Size = new Vector2(label.Rect.Size.X * 1.1f, label.Rect.Size.Y * 1.45f);

			Image background = new Image(screen.Content.Load<Texture2D>(backgroundImage))
			{
				Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Center,
				Highlightable = false, PulsateOnHighlight = false
			};
			
			// The background is sized to the banner, then scaled by 1.4 and put on layer 1, below
			// the label's layer 2.
			background.Size = this.Rect.Size.ToVector2();
			background.FillRect = true;
			background.Layer = 1;
			background.Scale = 1.4f;
			background.TransitionObject = new WipeTransitionObject(transition);
			AddItem(background);
		}
	}
}
