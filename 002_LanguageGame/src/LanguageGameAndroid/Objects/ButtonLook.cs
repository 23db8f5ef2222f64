/*
 * Gives a RelativeLayoutButton the shared look through an extension method: a centred background
 * image of the given size and a centred label in the given colour, both using the same wipe
 * transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;

namespace LanguageGame
{
	/// <summary>
	/// The look the menu's buttons share: a background image filling the button, and a label on it.
	/// </summary>
	public static class ButtonLook
	{
		public static void AddBackgroundAndLabel(this RelativeLayoutButton button, IScreen screen, string backgroundImage, Vector2 backgroundSize, string text, TransitionWipeType transition, Color textColor)
		{
			button.AddItem(new Image(screen.Content.Load<Texture2D>(backgroundImage))
			{
				Size = backgroundSize,
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TransitionObject = new WipeTransitionObject(transition),
				FillRect = true,
				Highlightable = false,
				PulsateOnHighlight = false,
				Layer = 1
			});
			// The label is on layer 2 above the image's layer 1, and neither child highlights or
			// pulsates on its own.
			button.AddItem(new Label(text, screen.Content)
			{
				TransitionObject = new WipeTransitionObject(transition),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TextColor = textColor,
				Highlightable = false,
				Layer = 2
			});
		}
	}
}
