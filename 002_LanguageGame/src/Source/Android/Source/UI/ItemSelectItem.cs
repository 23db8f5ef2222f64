/*
 * Builds one 580 by 172 row describing an inventory item. BaseItem.CreateItem turns itemType into
 * a BaseItem, which supplies the icon texture name, the item name and its description. The
 * InventoryItem supplies only the count of uses shown at the bottom. The row puts a 128-square
 * icon on the left and a 440-wide text block on the right, which together take 568 of the 580
 * width.
 */
using FontBuddyLib;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using PlayFabBuddy.Economy;

namespace LanguageGame
{
    public class ItemSelectItem: RelativeLayoutButton
    {
        private IScreen _screen;
        private BaseItem _baseItem;        
        public ItemSelectItem(ItemType itemType, InventoryItem item, IScreen screen, TransitionWipeType transition, IPlayerRepository playerRepo )
            : base()
        {
            _screen = screen;
            this.Size = new Microsoft.Xna.Framework.Vector2(580, 172);
            this.Horizontal = MenuBuddy.HorizontalAlignment.Center;
            this.Vertical = MenuBuddy.VerticalAlignment.Top;
            this.TransitionObject = new MenuBuddy.WipeTransitionObject(transition);
            this.Highlightable = false;


            // Display data comes from itemType, not from the InventoryItem, so the two arguments
            // are expected to describe the same item.
            _baseItem = BaseItem.CreateItem(itemType);
            Image icon = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(_baseItem.IconImage))
            {
                Layer = 2,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Center,
                FillRect = true,
                Size = new Vector2(128, 128)
            };
           

            this.AddItem(icon);


            var layout = new RelativeLayout()
            {
                Size = new Vector2(440, 125),
                Layer = 2,
                Horizontal = HorizontalAlignment.Right,
                Vertical = VerticalAlignment.Center,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false
            };

            // The item name is drawn with this PulsateBuddy font, which is loaded with the medium
            // style-sheet font before being assigned to the name label below.
            var pulsateBuddy = new PulsateBuddy()
            {
                PulsateSize = 0.5f,
                ShadowSize = 1,

            };

            pulsateBuddy.LoadContent(screen.Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
            
            // Name, description and uses are aligned to the top, center and bottom of the 125-tall
            // text block, at scales 0.65, 0.35 and 0.45.
            var nameLabel = new Label(_baseItem.Name, screen.Content, FontSize.Medium)
            {
                Layer = 2,
                Font = pulsateBuddy,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Scale = 0.65f
            };

            layout.AddItem(nameLabel);

            var desc = new Label(_baseItem.Description, screen.Content, FontSize.Medium)
            {
                Layer = 2,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Center,
                Scale = 0.35f
            };
            // ShrinkToFit(440) matches the text block's width, so long descriptions stay inside
            // it; the uses line gets the same limit.
            desc.ShrinkToFit(440);
            layout.AddItem(desc);

            // For an item with NumUses of 3 this reads "You have: 3".
            var numUsesLabel = new Label(string.Format("You have: {0}", item.NumUses), screen.Content, FontSize.Medium)
            {
                Layer = 2,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Bottom,
                Scale = 0.45f
            };
            numUsesLabel.ShrinkToFit(440);
            layout.AddItem(numUsesLabel);

            this.AddItem(layout);
        }
    }
}
