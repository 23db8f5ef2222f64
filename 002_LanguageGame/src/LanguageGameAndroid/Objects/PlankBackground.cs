/*
 * Stretches a background texture, named by the caller or defaulting to "PlankBackground", across
 * the full width of the title-safe area at the given height. It is anchored at that area's left
 * edge and vertical centre, on layer 0, with a caller-chosen wipe.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using ResolutionBuddy;

namespace LanguageGame
{
	public class PlankBackground : BackgroundImage
	{
		public PlankBackground(IScreen screen, int height, TransitionWipeType transition, string background="PlankBackground")
			: base(screen.Content.Load<Texture2D>(background))
		{

			Horizontal = HorizontalAlignment.Left;
			Vertical = VerticalAlignment.Center;
			TransitionObject = new WipeTransitionObject(transition);
			Size = new Vector2(Resolution.TitleSafeArea.Width, height);
			Position = new Point(Resolution.TitleSafeArea.Left, Resolution.TitleSafeArea.Center.Y);
			FillRect = true;
			Layer = 0;
		}
	}
}
