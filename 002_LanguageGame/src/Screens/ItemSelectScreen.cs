/*
 * Lets a combatant pick an item from the player's inventory and reports the choice, or null on
 * cancel, through ItemSelected. Each inventory entry with uses left becomes a button inside a
 * scrolling stack, and the list can be limited to attack items. The screen grabber is switched off
 * while this screen is shown and back on when it unloads. The combat scene behind it is faded
 * while drawing.
 */
using AudioBuddy;
using ClutchPlayBuddy;
using FontBuddyLib;
using HadoukInput;
using InputHelper;
using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using PlayFabBuddy.Economy;
using MenuBuddy;
using FilenameBuddy;
using ResolutionBuddy;
using System;
using System.Threading.Tasks;
using MonogameScreenTools;
using RandomExtensions;
using GameDonkeyLib;

namespace LanguageGame
{
    public class ItemSelectScreen : SelectionScreen
    {
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        IPlayerRepository _playerRepo;
        IScreenGrabber ScreenGrabber;
        /// <summary>
        /// Set to false in the constructor; when true, ShouldAddItem drops the healing, mana and
        /// resurrection items.
        /// </summary>
        protected bool OnlyAttackItems { get; set; }
        string Message { get; set; }

        public ItemSelectScreen(Combatant player, CombatScreen combatScreen, ContentManager content, string message = "Select an item") : base("Item Select Screen", player, combatScreen, content)
        {
            Message = message;
            OnlyAttackItems = false;
        }

        public override async Task LoadContent()
        {
            await base.LoadContent();

            ScreenGrabber = ScreenManager.Game.Services.GetService<IScreenGrabber>();
            ScreenGrabber.Enabled = false;

            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            // Add a title
            AddTitle(Message);

            // Add a stack layout of items to select from
            StackLayout stack = new StackLayout()
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Top,
                Layer = 2f,
            };
            stack.AddItem(new Shim(0, 16));

            // Add a scroll stack, it will restrict how much of the layout is visible
            ScrollLayout scrollStack = new ScrollLayout()
            {
                Size = new Vector2(Resolution.TitleSafeArea.Width, Resolution.TitleSafeArea.Height * 0.68f),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                ShowHorizontalScrollBars = false,
            };

            // Add a second stack layout, this will hold the items 
            StackLayout stackLayout = new StackLayout(StackAlignment.Top)
            {
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center,
                Position = new Point((int)(scrollStack.Size.X / 2f), 0),
            };

            // Only items with at least one use are listed. Each item Id must match an ItemType
            // name exactly, because Enum.Parse throws on any other string.
            foreach(InventoryItem item in _playerRepo.Inventory())
            {
                if(item.NumUses > 0)
                {
                    ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), item.Id);

                    if (ShouldAddItem(itemType))
                    {
                        ItemSelectItem button = new ItemSelectItem(itemType, item, this, TransitionWipeType.SlideRight, _playerRepo);

                        stackLayout.AddItem(button);
                        
                        // A click does nothing when there are no subscribers; otherwise
                        // subscribers receive the item type first and then the screen exits.
                        button.OnClick += (object obj, ClickEventArgs e) =>
                        {
                            if (ItemSelected != null)
                            {
                                ItemSelected(this, new ItemSelectedEventArgs(itemType));
                                ExitScreen();
                            }
                        };
                    }
                }
            }

            // Add the stack to the scroll stack
            scrollStack.AddItem(stackLayout);

            // Add the scroll stack to the main stack
            stack.AddItem(scrollStack);

            // Add a little vertical padding under the stack of selections
            stack.AddItem(new Shim(0, 30));

            // Centers the stack vertically using its height at this point, before the 160-unit
            // shim is added below, so that padding does not shift the centering. For example, a
            // safe-area center y of 360 and a height of 500 puts the top at 110.
            stack.Position = new Point(Resolution.TitleSafeArea.Center.X, Resolution.TitleSafeArea.Center.Y - (int)(stack.Rect.Height * 0.5f));

            // Add the main stack to the screen
            AddItem(stack);

            // Add more padding after
            stack.AddItem(new Shim(0, 160));

            // Add the cancel button
            AddCancelButton().OnClick += CancelButton_OnClick;
        }

        bool ShouldAddItem(ItemType item)
        {
            if(OnlyAttackItems)
            {
                switch(item)
                {
                    case ItemType.ManaPotion:
                    case ItemType.ResurrectionScroll:
                    case ItemType.FullResurrectScroll:
                    case ItemType.HealthPotion:
                    case ItemType.HealingRainScroll:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A null item type tells subscribers the selection was cancelled.
        /// </summary>
        private void CancelButton_OnClick(object sender, ClickEventArgs e)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(null));
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            ScreenGrabber.Enabled = true;
        }

        /// <summary>
        /// The fade is drawn in its own deferred batch before the widgets, so only the scene behind
        /// is dimmed.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatchBegin(SpriteSortMode.Deferred);
            FadeBackground();
            ScreenManager.SpriteBatchEnd();
            
            base.Draw(gameTime);
        }

        /// <summary>
        /// The back button closes the screen, then sends the same null selection as the cancel
        /// button and returns true.
        /// </summary>
        public override bool OnBackButton()
        {
            this.ExitScreen();
            // Simulate the cancel button click
            CancelButton_OnClick(this, new ClickEventArgs());
            return true;
        }
    }
}
