/*
 * Shows a five-day daily reward track. LoadContent asks the rewards repository several things:
 * whether a reward is available (given Constants.Yesterday), which day index today maps to, the
 * reward for that index, and a state for each day. It then builds a vertical stack holding a
 * title, two rows of two day tiles, a fifth tile and a collect/close button, with a plank
 * background behind it. Tapping an available tile or the collect button opens a
 * RewardedDailyVideoMessageBox for the stored reward, and that box is handed OnExit to close this
 * screen. Each tile shows an image and an amount plaque, plus a lock, a check mark or a click area
 * depending on its state.
 */
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Elvizo.Analytics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LanguageGame
{
    public class DailyBonusScreen : WidgetScreen
    {
        private IRewardsRepository _dailyRewardRepo;
        private IPlayerRepository _playerRepo;
        /// <summary>
        /// Zero-based day index. The title adds one, so index 2 shows "Day 3/5".
        /// </summary>
        private int dailyRewardIndex;
        /// <summary>
        /// Kept from LoadContent so OnClickCollect can pass its amount and currency type to the
        /// message box.
        /// </summary>
        private DailyRewardItem reward;
        public DailyBonusScreen(ContentManager content)
            : base("DailyBonus", content)
        {
            Transition.OnTime = 0.5f;
            Transition.OffTime = 0.5f;
            this.CoveredByOtherScreens = false;
            this.CoverOtherScreens = true;
        }

        public override async System.Threading.Tasks.Task LoadContent()
        {
            await base.LoadContent();

            // Set Services
            _dailyRewardRepo = ScreenManager.Game.Services.GetService<IRewardsRepository>();
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();
            var analytics = ScreenManager.Game.Services.GetService<IAnalytics>();
            // The null-conditional call lets the screen load even when no analytics service is
            // registered.
            analytics?.Screen(this.ScreenName);

            var isDailyRewardAvailable = _dailyRewardRepo.IsDailyRewardAvailable(Constants.Yesterday);

            dailyRewardIndex = _dailyRewardRepo.DailyRewardIndex(DateTime.Today.Date);

            reward = _dailyRewardRepo.DailyRewardItem(dailyRewardIndex);

            // AddDay0 to AddDay4 index this list at 0 through 4, so it must hold at least five
            // entries. A shorter list throws ArgumentOutOfRangeException.
            var rewardStates = _dailyRewardRepo.DailyRewardStates(isDailyRewardAvailable, dailyRewardIndex);

            // Set up the layouts
            var layoutStack = new StackLayout
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Top,
                Layer = 2,
            };

            ILayout titleText = AddTitleText();
            layoutStack.AddItem(titleText);

            // First Row
            ILayout day0 = AddDay0(rewardStates);
            ILayout day1 = AddDay1(rewardStates);
            // Inside a row exactly as wide as both tiles, left and right alignment place them side
            // by side. Two 256-wide tiles give a 512-wide row.
            day0.Horizontal = HorizontalAlignment.Left;
            day1.Horizontal = HorizontalAlignment.Right;

            var firstRow = new RelativeLayout
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Size = new Vector2(day0.Rect.Width + day1.Rect.Width, day0.Rect.Height),
            };
            firstRow.AddItem(day0);
            firstRow.AddItem(day1);

            layoutStack.AddItem(firstRow);

            // Second Row
            ILayout day2 = AddDay2(rewardStates);
            ILayout day3 = AddDay3(rewardStates);
            day2.Horizontal = HorizontalAlignment.Left;
            day3.Horizontal = HorizontalAlignment.Right;

            var secondRow = new RelativeLayout
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Size = new Vector2(day2.Rect.Width + day3.Rect.Width, day2.Rect.Height),
            };
            secondRow.AddItem(day2);
            secondRow.AddItem(day3);

            layoutStack.AddItem(secondRow);

            // Third Row
            ILayout day4 = AddDay4(rewardStates);
            // The fifth tile sits alone in the stack, centred by its own alignment.
            layoutStack.AddItem(day4);

            // Adds a 4-pixel vertical gap above the button.
            layoutStack.AddItem(new Shim(0f, 4f));

            IButton collectButton = AddCollectButton(isDailyRewardAvailable);
            layoutStack.AddItem(collectButton);

            // The position is set after every item is added because it depends on the stack's
            // final height. Y is the safe-area centre minus half that height, which centres the
            // top-aligned stack. With a centre of 360 and a height of 600, the top lands at 60.
            layoutStack.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Center.Y - (int)(layoutStack.Rect.Height * 0.5f));
            this.AddItem(layoutStack);

            // The background is 128 taller than the stack so it frames the content.
            var plankOneBackground = new PlankBackground(this, layoutStack.Rect.Height + 128, TransitionWipeType.Right, "PlankBackground");
            this.AddItem(plankOneBackground);

            this.AddCancelButton();
        }

        public async void OnClickCollect(object obj, ClickEventArgs e)
        {
            // OnExit is passed in so the message box can close this screen as well.
            var messageScreen = new RewardedDailyVideoMessageBox(reward.Amount, reward.CurrencyType, OnExit, Content);
            await this.ScreenManager?.AddScreen(messageScreen);
        }

        public void OnExit(object obj, ClickEventArgs e)
        {
            this.ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatchBegin();

            FadeBackground();

            ScreenManager.SpriteBatchEnd();

            base.Draw(gameTime);
        }

        public override bool OnBackButton()
        {
            ExitScreen();
            return true;
        }

        private ILayout AddTitleText()
        {
            // Shown as a 1-based day out of the five tiles.
            return new TitleText("LabelPlankBlue", $"Day {dailyRewardIndex + 1}/5", this, TransitionWipeType.Right);
        }

        private ILayout AddDay0(List<DailyRewardItemState> rewardStates)
        {
            return CreateDay("GoldSmall", rewardStates[0]);
        }

        private ILayout AddDay1(List<DailyRewardItemState> rewardStates)
        {
            return CreateDay("GoldMedium", rewardStates[1]);
        }

        private ILayout AddDay2(List<DailyRewardItemState> rewardStates)
        {
            return CreateDay("GoldLarge", rewardStates[2]);
        }

        private ILayout AddDay3(List<DailyRewardItemState> rewardStates)
        {
            return CreateDay("GoldHuge", rewardStates[3]);
        }

        private ILayout AddDay4(List<DailyRewardItemState> rewardStates)
        {
            return CreateDay("SmallGems", rewardStates[4]);
        }

        /// <summary>
        /// Builds one tile. DayIndex 4 gets a 256x210 tile with a 300x300 image; every other index
        /// gets 256x225 with 256x256. Every branch of the switch creates the same right-wipe
        /// transition. That single object is shared by the image, plaque and overlay so they
        /// animate together.
        /// </summary>
        private ILayout CreateDay(string image, DailyRewardItemState rewardState)
        {
            var layout = new RelativeLayout
            {
                Size = rewardState.RewardItem.DayIndex == 4 ? new Vector2(256f, 210f) : new Vector2(256f, 225f),
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center,
            };

            ITransitionObject transition = null;
            switch (rewardState.RewardItem.DayIndex)
            {
                case 0:
                    transition = new WipeTransitionObject(TransitionWipeType.Right);
                    break;
                case 1:
                    transition = new WipeTransitionObject(TransitionWipeType.Right);
                    break;
                case 2:
                    transition = new WipeTransitionObject(TransitionWipeType.Right);
                    break;
                case 3:
                    transition = new WipeTransitionObject(TransitionWipeType.Right);
                    break;
                default:
                    transition = new WipeTransitionObject(TransitionWipeType.Right);
                    break;
            }

            var imageSize = rewardState.RewardItem.DayIndex == 4 ? new Vector2(300f, 300f) : new Vector2(256f, 256f);

            var rewardImage = new Image(Content.Load<Texture2D>(image))
            {
                Size = imageSize,
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center,
                FillRect = true,
                AlwaysPulsate = rewardState.State == RewardState.Available,
                Highlightable = false,
                Layer = 1,
                TransitionObject = transition,
            };
            layout.AddItem(rewardImage);

            layout.AddItem(CreateRewardAmount(rewardState, transition));

            // Locked tiles get a lock, collected tiles a check mark, and available tiles an
            // invisible button. Any other state gets no overlay.
            if (rewardState.State == RewardState.Locked)
            {
                // Show lock icon
                var lockImage = new Image(Content.Load<Texture2D>("LockShadow"))
                {
                    TransitionObject = transition,
                    Scale = 1.2f,
                    Highlightable = false,
                };

                var padded = new PaddedLayout(0, 0, 24, 0, lockImage)
                {
                    Layer = 5,
                    Horizontal = HorizontalAlignment.Center,
                    Vertical = VerticalAlignment.Top,
                };
                layout.AddItem(padded);
            }
            else if (rewardState.State == RewardState.Collected)
            {
                // Show collected icon
                var collected = new Image(Content.Load<Texture2D>("GreenCheck"))
                {
                    Layer = 5,
                    Horizontal = HorizontalAlignment.Center,
                    Vertical = VerticalAlignment.Top,
                    TransitionObject = transition,
                    Scale = 1.2f,
                };
                layout.AddItem(collected);
            }
            else if (rewardState.State == RewardState.Available)
            {
                // Make it clickable
                var layoutButton = new RelativeLayoutButton
                {
                    Size = rewardImage.Rect.Size.ToVector2(),
                    Vertical = VerticalAlignment.Center,
                    Horizontal = HorizontalAlignment.Center,
                };

                // Clicking the tile does the same as the collect button.
                layoutButton.OnClick += OnClickCollect;

                layout.AddItem(layoutButton);
            }

            return layout;
        }

        /// <summary>
        /// A 128x96 plaque anchored to the tile's bottom. The background image is on layer 3 and
        /// the amount on layer 4, so the number draws over the plaque.
        /// </summary>
        private ILayout CreateRewardAmount(DailyRewardItemState rewardState, ITransitionObject transition)
        {
            var layout = new RelativeLayout()
            {
                Layer = 2,
                Vertical = VerticalAlignment.Bottom,
                Horizontal = HorizontalAlignment.Center,
                Size = new Vector2(128, 96),
            };

            var background = new Image(Content.Load<Texture2D>("PlaqueBlueSmall"))
            {
                Vertical = VerticalAlignment.Center,
                Horizontal = HorizontalAlignment.Center,
                Highlightable = false,
                PulsateOnHighlight = false,
                TransitionObject = transition,
                Layer = 3,
                Scale = 0.9f,
            };
            layout.AddItem(background);

            var amount = new RewardAmount(this, rewardState.RewardItem, transition) { Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Center, Layer = 4 };
            layout.AddItem(amount);

            return layout;
        }

        /// <summary>
        /// The text and handler follow availability. With a reward available the button collects,
        /// and otherwise clicking it only closes this screen.
        /// </summary>
        private IButton AddCollectButton(bool rewardAvailable)
        {
            var button = new PlankButton("GreenPlank", rewardAvailable ? "Collect Reward!" : "Check Back Tomorrow", this, TransitionWipeType.Right, rewardAvailable, true)
            {
                ClickedSound = "MenuSelect",
            };

            if (rewardAvailable)
            {
                button.OnClick += OnClickCollect;
            }
            else
            {
                button.OnClick += OnExit;
            }

            return button;
        }
    }
}
