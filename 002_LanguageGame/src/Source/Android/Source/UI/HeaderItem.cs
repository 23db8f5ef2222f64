/*
 * Displays one of three header counters (gold, gems or stars) as an icon followed by a number read
 * from the player repository. LoadContentAsync does all the setup: it fetches the repository from
 * the game's services, places the counter left, center or right by type, subscribes to the
 * matching repository event and awaits the starting amount. After that the event handlers only
 * change the NumberBuddy's Number. UnloadContent removes the subscription chosen by the same type,
 * so LoadContentAsync has to run first, since it sets both the repository and the type.
 */
using System;
using System.Threading.Tasks;
using FontBuddyLib;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LanguageGame.Data;

namespace LanguageGame
{
    public class HeaderItem : RelativeLayout
    {
        private NumberBuddy _num;
        private IPlayerRepository _playerRepo;
        private HeaderItemType _itemType;

        public HeaderItem() : base()
        {

        }

        public async Task LoadContentAsync(IScreen screen, HeaderItemType itemType)
        {
            _playerRepo = screen.ScreenManager.Game.Services.GetService<IPlayerRepository>();
            // _itemType must be set before SignUpForEvent, GetIconTexture and GetAmount, which all
            // switch on it.
            _itemType = itemType;
            // Each counter takes a third of the title-safe width, so the three positions split the
            // header evenly; a 1080-wide safe area gives 360 each, at a fixed height of 96.
            this.Size = new Vector2(ResolutionBuddy.Resolution.TitleSafeArea.Width / 3, 96);
            switch (itemType)
            {
                case HeaderItemType.Gold:
                    this.Horizontal = HorizontalAlignment.Left;
                    break;
                case HeaderItemType.Gems:
                    this.Horizontal = HorizontalAlignment.Center;
                    break;
                case HeaderItemType.Stars:
                    this.Horizontal = HorizontalAlignment.Right;
                    break;
            }
            this.Vertical = VerticalAlignment.Top;
            SignUpForEvent();
            var rewardTextLayout = new StackLayout(StackAlignment.Horizontal)
            {
                Vertical = VerticalAlignment.Top,
                Horizontal = HorizontalAlignment.Center,
                Layer = 4
            };
            var iconTextureResourceName = GetIconTexture();
            rewardTextLayout.AddItem(new Image(screen.Content.Load<Texture2D>(iconTextureResourceName))
            {
                Highlightable = false,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.DownRightReveal),
                FillRect = true,
                Size = new Vector2(56, 56),
                Layer = 4,
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center,
            });
            // An 8-wide shim spaces the icon from the number.
            rewardTextLayout.AddItem(new Shim(8, 0));
            var amount = await GetAmount();
            this._num = new NumberBuddy(amount);
            this._num.LoadContent(screen.Content,
                StyleSheet.MediumFontResource,
                true,
                StyleSheet.MediumFontSize);
            // The label has no text of its own. The NumberBuddy is passed as its font, and the
            // update handlers below only set _num.Number, so this label is what shows new values.
            var label = new Label(string.Empty, this._num, null)
            {
                Highlightable = false,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.DownRightReveal),
                Vertical = VerticalAlignment.Center,
                Scale = 0.6f,
                Layer = 4,
            };
            rewardTextLayout.AddItem(new PaddedLayout(0, 0, 12, 0, label)
            {
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center
            });
            this.AddItem(rewardTextLayout);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            UnsignUpForEvent();
        }

        private string GetIconTexture()
        {
            switch (_itemType)
            {
                case HeaderItemType.Gold:
                    return "SingleGold";

                case HeaderItemType.Gems:
                    return "SingleGem";

                // The default covers Stars and any other HeaderItemType value; GetAmount's default
                // does the same with TotalStars.
                default:
                    return "RewardStarFilled";
            }
        }

        private Task<int> GetAmount()
        {
            switch (_itemType)
            {
                case HeaderItemType.Gold:
                    return this._playerRepo.Gold();

                case HeaderItemType.Gems:
                    return this._playerRepo.Gems();

                default:
                    return this._playerRepo.TotalStars();
            }
        }

        private void SignUpForEvent()
        {
            switch (_itemType)
            {
                case HeaderItemType.Gold:
                    // Gold and gems both listen to OnCurrencyAdded; each handler reads its own
                    // field from the same WalletEventArgs.
                    this._playerRepo.OnCurrencyAdded += UpdateGoldAmount;
                    break;

                case HeaderItemType.Gems:
                    this._playerRepo.OnCurrencyAdded += UpdateGemAmount;
                    break;

                case HeaderItemType.Stars:
                    this._playerRepo.OnStarsAdded += UpdateStarsAmount;
                    break;
            }
        }

        private void UpdateGoldAmount(object sender, WalletEventArgs e)
        {
            _num.Number = e.Gold;
        }

        private void UpdateGemAmount(object sender, WalletEventArgs e)
        {
            _num.Number = e.Gems;
        }

        private void UpdateStarsAmount(object sender, StarEventArgs e)
        {
            _num.Number = e.Stars;
        }

        /// <summary>
        /// This must mirror SignUpForEvent exactly. Removing a different handler than the one added
        /// would leave the original subscribed, and the repository's event would keep holding this
        /// item.
        /// </summary>
        private void UnsignUpForEvent()
        {
            switch (_itemType)
            {
                case HeaderItemType.Gold:
                    this._playerRepo.OnCurrencyAdded -= UpdateGoldAmount;
                    break;

                case HeaderItemType.Gems:
                    this._playerRepo.OnCurrencyAdded -= UpdateGemAmount;
                    break;

                case HeaderItemType.Stars:
                    this._playerRepo.OnStarsAdded -= UpdateStarsAmount;
                    break;
            }
        }
    }
}
