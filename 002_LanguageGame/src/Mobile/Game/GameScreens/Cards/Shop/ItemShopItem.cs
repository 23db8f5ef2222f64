/*
 * Builds one row of the item shop from a store entry: a paper background, the item's icon, name
 * and description, the player's current stock, and the price with its currency icon.
 * LoadContentAsync fills the row and must finish before the row is used, since the stock label is
 * only created after the inventory query returns. The row listens to the player repository's
 * item-added event to keep the stock line current, and UnloadContent removes that listener.
 * Clicking the row opens a message box for buying the item at the shown cost.
 */
using FontBuddyLib;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PlayFabBuddy.Economy;
using StateMachineBuddy;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace LanguageGame
{
    public class ItemShopItem : RelativeLayoutButton
    {
        public ItemShopItem()
        {
        }

        /// <summary>
        /// Set by LoadContentAsync and read later by the click handler, the item-added handler and
        /// UnloadContent.
        /// </summary>
        IScreen _screen;
        BaseItem _baseItem;
        ItemCost _itemCost;
        ILabel _currentAmountLabel;
        IPlayerRepository _playerRepo;

        public async Task LoadContentAsync(StoreItem storeItem, IScreen screen, TransitionWipeType transition, IPlayerRepository playerRepo)
        {
            _screen = screen;
            _playerRepo = playerRepo;

            // The background image below is 600 wide, wider than this 580 button. The text column
            // on the right is 440 wide, the same width every label is shrunk to.
            Size = new Vector2(580, 172);
            Horizontal = HorizontalAlignment.Center;
            Vertical = VerticalAlignment.Top;

            TransitionObject = new WipeTransitionObject(transition);
            Highlightable = false;

            // Main background for button
            AddItem(
                new Image(screen.Content.Load<Texture2D>("Paper"))
                {
                    TransitionObject = new WipeTransitionObject(transition),
                    Size = new Vector2(600, 164),
                    Horizontal = HorizontalAlignment.Center,
                    Vertical = VerticalAlignment.Center,
                    FillRect = true,
                    Highlightable = false,
                    PulsateOnHighlight = false,
                    Layer = 1
                }
            );

            // Item icon
            ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), storeItem.ItemId);
            // The store entry's ItemId must be the name of an ItemType, or Enum.Parse above throws
            // ArgumentException; the parsed type then supplies the icon, name and description.
            _baseItem = BaseItem.CreateItem(itemType);
            AddItem(
                new Image(screen.Content.Load<Texture2D>(_baseItem.IconImage))
                {
                    TransitionObject = new WipeTransitionObject(transition),
                    Highlightable = false,
                    Horizontal = HorizontalAlignment.Left,
                    Vertical = VerticalAlignment.Center,
                    FillRect = true,
                    Size = new Vector2(128, 128),
                    Layer = 2
                }
            );

            // Text layout
            var textLayout = new RelativeLayout()
            {
                Size = new Vector2(440, 125),
                Horizontal = HorizontalAlignment.Right,
                Vertical = VerticalAlignment.Center,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Layer = 2
            };

            // Item name
            var fontBuddy = new PulsateBuddy()
            {
                PulsateSize = 0.5f,
                ShadowSize = 1,
            };
            // The name uses a pulsating font drawn at 0.7 scale, while the description, stock and
            // cost lines use 40 percent of the medium font size.
            fontBuddy.LoadContent(screen.Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
            var itemName = new Label(_baseItem.Name, screen.Content, FontSize.Normal, null)
            {
                Font = fontBuddy,
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Scale = 0.7f,
                Layer = 2,
                TextColor = new Color(0.2f, 0.2f, 0.2f),
                ShadowColor = Color.White
            };
            textLayout.AddItem(itemName);

            // Item description
            var itemDescription = new Label(_baseItem.Description, screen.Content, FontSize.Normal, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize * 0.4f))
            {
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Center,
                Layer = 2,
                TextColor = new Color(0.2f, 0.2f, 0.2f),  // Dark gray
                ShadowColor = Color.White
            };
            // Shrinking to 440 keeps the text inside the right-hand column.
            itemDescription.ShrinkToFit(440);
            textLayout.AddItem(itemDescription);

            // You have: XX // Retrieve from future Task
            int currentItemAmount = await playerRepo.InventoryItemStock(itemType);
            // Built only after the stock query has returned, so this line and everything added
            // after it wait on the repository.
            _currentAmountLabel = new Label($"You have: {currentItemAmount}", screen.Content, FontSize.Normal, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize * 0.4f))
            {
                TransitionObject = new WipeTransitionObject(transition),
                Highlightable = false,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Bottom,
                Layer = 2,
                TextColor = new Color(0.2f, 0.2f, 0.2f),  // Dark gray
                ShadowColor = Color.White
            };
            _currentAmountLabel.ShrinkToFit(440);

            // Load after getting Task result
            textLayout.AddItem(_currentAmountLabel);

            // Add cost layout
            AddCost(storeItem, textLayout, screen, transition);

            // Complete the main layout
            AddItem(textLayout);

            // Add button click event
            OnClick += this.BuyItem;

            // Removing the handler before adding it keeps a single subscription if
            // LoadContentAsync runs more than once on this row.
            playerRepo.OnItemAdded -= _playerRepo_OnItemAdded;
            playerRepo.OnItemAdded += _playerRepo_OnItemAdded;
        }

        /// <summary>
        /// Ignores items of other types and asks the repository for the new total instead of
        /// reading it from the event. It then re-fits the label because the number may be longer.
        /// The method is async void, so the label changes only when the query finishes.
        /// </summary>
        private async void _playerRepo_OnItemAdded(object sender, ItemAddedEventArgs e)
        {
            if(_baseItem.ItemType == e.ItemType)
            {
                _currentAmountLabel.Text = $"You have: {await _playerRepo.InventoryItemStock(_baseItem.ItemType)}";
                _currentAmountLabel.ShrinkToFit(440);
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            // Unsubscribing stops the repository from calling back into a row that has been
            // unloaded.
            _playerRepo.OnItemAdded -= _playerRepo_OnItemAdded;
        }

        /// <summary>
        /// Lays out the price right-aligned at the bottom of the text column: a 40 by 40 currency
        /// icon, an 8 pixel gap, then the cost text, on layer 4 above the labels. It also keeps the
        /// ItemCost that BuyItem later passes on.
        /// </summary>
        private void AddCost(StoreItem storeItem, ILayout textLayout, IScreen screen, TransitionWipeType transition)
        {
            var costLayout = new StackLayout(StackAlignment.Right)
            {
                Vertical = VerticalAlignment.Bottom,
                Horizontal = HorizontalAlignment.Right,
                Layer = 4
            };

            // Create a virtual cost based on actual cost
            _itemCost = new ItemCost() { Item = storeItem.ItemId, Currency = storeItem.Currency, Cost = storeItem.Cost };
            var currencyTexture = GetCurrencyTexture(_itemCost.CurrencyType);
            costLayout.AddItem(
                new Image(screen.Content.Load<Texture2D>(currencyTexture))
                {
                    TransitionObject = new WipeTransitionObject(TransitionWipeType.Fade),
                    Size = new Vector2(40f, 40f),
                    Layer = 4,
                    Vertical = VerticalAlignment.Center,
                    Horizontal = HorizontalAlignment.Center,
                    FillRect = true,
                    Highlightable = false
                }
            );

            costLayout.AddItem(new Shim(8, 0));

            costLayout.AddItem(
                new PaddedLayout(0, 0, 12, 0, new Label(_itemCost.Cost.ToString(), screen.Content, FontSize.Normal, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize * 0.4f))
                {
                    TransitionObject = new WipeTransitionObject(transition),
                    Highlightable = false,
                    Horizontal = HorizontalAlignment.Center,
                    Vertical = VerticalAlignment.Center,
                    Layer = 2,
                    TextColor = new Color(0.2f, 0.2f, 0.2f),  // Dark gray
                    ShadowColor = Color.White
                })
                { Vertical = VerticalAlignment.Center, Horizontal = HorizontalAlignment.Center }
            );

            textLayout.AddItem(
                new PaddedLayout(0, 16, 0, 0, costLayout) { Horizontal = HorizontalAlignment.Right, Vertical = VerticalAlignment.Bottom, TransitionObject = new WipeTransitionObject(transition) }

            );
        }

        /// <summary>
        /// Gold maps to the gold coin image; every other currency falls back to the gem image.
        /// </summary>
        private string GetCurrencyTexture(CurrencyType currency)
        {
            if(currency == CurrencyType.Gold)
            {
                return "SingleGold";
            }

            // else
            return "SingleGem";
        }

        /// <summary>
        /// Opens a BuyItemMessageBox as a new screen for this item and the cost stored by AddCost.
        /// </summary>
        private void BuyItem(object obj, ClickEventArgs e)
        {
            var msg = new BuyItemMessageBox(_baseItem, _itemCost, _screen.Content);
            _screen.ScreenManager.AddScreen(msg);
        }
    }
}
