/*
 * Header strip 96 pixels tall along the top of the title-safe area, spanning its full width. It
 * holds gold, gems and stars header items. Each item is awaited while it loads and then added, so
 * they enter the layout in that order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System;
using System.Threading.Tasks;

namespace LanguageGame
{
    public class HeaderScreen : MenuBuddy.WidgetScreen
    {
        /// <summary>
        /// The content manager defaults to null when none is passed.
        /// </summary>
        public HeaderScreen(ContentManager content = null) : base("Header Screen", content)
        {
            Transition.OnTime = 1.5f;
            Transition.OffTime = 1f;
        }

        public override async Task LoadContent()
        {
            await base.LoadContent();

            var layout = new MenuBuddy.RelativeLayout
            {
                Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Left, ResolutionBuddy.Resolution.TitleSafeArea.Top),
                Size = new Vector2(ResolutionBuddy.Resolution.TitleSafeArea.Width, 96),
                Horizontal = MenuBuddy.HorizontalAlignment.Left,
                Vertical = MenuBuddy.VerticalAlignment.Center,
            };

            // Each item loads against this screen with its own type before the layout takes it.
            var gold = new HeaderItem();
            await gold.LoadContentAsync(this, HeaderItemType.Gold);
            layout.AddItem(gold);

            var gems = new HeaderItem();
            await gems.LoadContentAsync(this, HeaderItemType.Gems);
            layout.AddItem(gems);

            var stars = new HeaderItem();
            await stars.LoadContentAsync(this, HeaderItemType.Stars);
            layout.AddItem(stars);

            AddItem(layout);
        }
    }
}
