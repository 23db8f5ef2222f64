/*
 * Builds a square icon tile of side size: a background image stretched over the full square and
 * tinted with backgroundColor, with the icon centered on top at 65 percent of the side, so a size
 * of 100 gives a 65 by 65 icon. Both images share the same transition object, so they animate
 * together; only the icon can pulsate, and it sits at Layer 3 above the background's Layer 2.
 */
using MenuBuddy;
using Microsoft.Xna.Framework;

namespace LanguageGame
{
    public class IconWithBackground : RelativeLayout
    {
        public IconWithBackground(string backgroundImage, string iconImage, IScreen screen, ITransitionObject transition,
            bool pulsateIcon, float size, Color backgroundColor)
            : base()
        {
            this.Size = new Vector2(size, size);
            var background = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(backgroundImage))
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Layer = 2,
                Size = new Vector2(size, size),
                FillRect = true,
                TransitionObject = transition,
                FillColor = backgroundColor
            };
            this.AddItem(background);
            var icon = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(iconImage))
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Layer = 3,
                Size = new Vector2(size * 0.65f, size * 0.65f),
                FillRect = true,
                Highlightable = false,
                AlwaysPulsate = pulsateIcon,
                TransitionObject = transition,                
            };
            this.AddItem(icon);
        }
    }
}
