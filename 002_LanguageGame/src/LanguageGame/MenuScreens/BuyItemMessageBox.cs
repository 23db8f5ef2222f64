/*
 * Confirmation box offering to buy one item at a given cost. Its Yes handler, OnBuyYes, checks the
 * player's balance in the cost's currency type. It then plays a sound and either shows a refusal
 * or makes the purchase through the player repository. In both branches this box exits only when
 * the follow-up OK screen is selected. OnBuyYes uses the repositories and sounds that LoadContent
 * sets, so it depends on LoadContent having run.
 */
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System;
using System.Threading.Tasks;

namespace LanguageGame
{
    public class BuyItemMessageBox : MessageBoxScreen
    {
        protected BaseItem Item { get; set; }
        protected ItemCost ItemCost { get; set; }

        protected IPlayerRepository _playerRepo;
        protected IRewardsRepository _rewardsRepo;
        private SoundEffect Purchased { get; set; }
        private SoundEffect Nope { get; set; }

        public BuyItemMessageBox(BaseItem item, ItemCost itemCost, ContentManager content)
            : base($"Would you like to buy the {item.Name} for {itemCost.Cost} {itemCost.Currency}?", "", content)
        {
            this.Item = item;
            this.ItemCost = itemCost;
            OkText = "Yes";
            CancelText = "No";

            // Subscribing in the constructor routes the Yes button to the purchase flow for the
            // whole life of the box.
            OnSelect += this.OnBuyYes;
        }

        public override async Task LoadContent()
        {
            await base.LoadContent();

            // Load Services
            _playerRepo = this.ScreenManager.Game.Services.GetService<IPlayerRepository>();
            _rewardsRepo = this.ScreenManager.Game.Services.GetService<IRewardsRepository>();

            // Load Content
            this.Purchased = Content.Load<SoundEffect>("Sounds\\ItemUp");
            this.Nope = Content.Load<SoundEffect>("Sounds\\Nope");
        }

        public async void OnBuyYes(object obj, ClickEventArgs e)
        {
            // Can they afford it?
            if (!(await CanAffordItem()))
            {
                Nope.Play();
                // Show sorry message
                var messageScreen = new OkScreen("You can't afford it!");
                // Exiting from the follow-up screen's handler keeps this box open until the player
                // acknowledges the message.
                messageScreen.OnSelect += (obj2, e2) => { this.ExitScreen(); };
                await this.ScreenManager?.AddScreen(messageScreen);
            }
            else
            {
                Purchased.Play();
                // An empty or null string from BuyItem selects the default success text. Any other
                // string is shown as returned.
                string msg = await _playerRepo.BuyItem(Item.ItemType, ItemCost.Cost, ItemCost.CurrencyType);
                var messageScreen = new OkScreen(string.IsNullOrEmpty(msg) ? $"You got the {Item.Name}!" : msg);
                messageScreen.OnSelect += (obj2, e2) => { this.ExitScreen(); };
                await this.ScreenManager?.AddScreen(messageScreen);
            }
        }

        /// <summary>
        /// Gold costs are compared with the gold balance, and every other currency type with gems.
        /// Equality counts as affordable: a cost of 100 against 100 gold returns true.
        /// </summary>
        async Task<bool> CanAffordItem()
        {
            if (ItemCost.CurrencyType == CurrencyType.Gold)
            {
                return ItemCost.Cost <= await _playerRepo.Gold();
            }
            else
            {
                return ItemCost.Cost <= await _playerRepo.Gems();
            }
        }

        public override bool OnBackButton()
        {
            ExitScreen();
            return true;
        }
    }
}
