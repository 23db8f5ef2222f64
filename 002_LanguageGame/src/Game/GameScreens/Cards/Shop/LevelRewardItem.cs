/*
 * Shows one of up to three level rewards as a card. When the reward has just been earned, the card
 * waits a staggered delay, fades out a lock overlay, plays a treasure sound and pops up a reward
 * amount on the screen. The constructor compares the previous and current scores to choose between
 * this animated path, a plain already-earned card and a locked card, and starts the countdown only
 * on the animated path. Update advances that countdown while the screen has focus, fires the
 * reveal once and keeps the lock and reward transitions ticking.
 */
using GameTimer;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using StateMachineBuddy;

namespace LanguageGame
{
    public class LevelRewardItem : RelativeLayout
    {
        private const float delay = 1.4f;
        private const float delayDelta = 0.4f;

        /// <summary>
        /// Started only for a newly earned reward; Update treats an unpaused, expired timer as the
        /// signal to reveal, so every other path leaves it stopped.
        /// </summary>
        private CountdownTimer DisplayDelay { get; set; }
        private float DelayTime { get; set; }
        /// <summary>
        /// Replaced in Update by a transition that starts Off, which is handed to the lock image so
        /// the lock fades away during the reveal.
        /// </summary>
        private IScreenTransition lockTransition { get; set; }
        private LevelRewardItemState LevelReward { get; set; }
        private IImage LockImage { get; set; }
        private RewardAmount RewardAmount { get; set; }
        private IScreenTransition RewardTransition { get; set; }
        private SoundEffect TreasureSound { get; set; }

        public LevelRewardItem(LevelRewardItemState levelReward, int rewardIndex, int prevScore, int curScore, IScreen screen)
        {
            LevelReward = levelReward;
            lockTransition = new ScreenTransition();
            RewardTransition = new ScreenTransition();
            DisplayDelay = new CountdownTimer();
            DisplayDelay.Stop();

            // Reward indexes start at zero, so reward n needs a score of n+1. For example,
            // rewardIndex 1 with prevScore 1 and curScore 2 is unlocked and, because it was not
            // unlocked before, is displayed now.
            bool isUnlocked = curScore >= (rewardIndex + 1);
            bool displayNow = isUnlocked && prevScore < (rewardIndex + 1);

            Size = new Vector2(246, 215);

            string soundfile = string.Empty;
            // Places the three rewards left, center and right and staggers their reveal at 1, 1.4
            // and 1.8 seconds. The center card gets the highest layer so it overlaps its
            // neighbours. An index outside 0 to 2 keeps the defaults and an empty sound name.
            switch (rewardIndex)
            {
                case 0:
                    Horizontal = HorizontalAlignment.Left;
                    Layer = 5;
                    DelayTime = 1f;
                    soundfile = @"Sounds\Treasure1";
                    break;
                case 1:
                    Horizontal = HorizontalAlignment.Center;
                    Layer = 7;
                    DelayTime = LevelRewardItem.delay;
                    soundfile = @"Sounds\Treasure2";
                    break;
                case 2:
                    Horizontal = HorizontalAlignment.Right;
                    Layer = 6;
                    DelayTime = 1.8f;
                    soundfile = @"Sounds\Treasure3";
                    break;
            }

            Vertical = VerticalAlignment.Bottom;
            Highlightable = false;

            var reward = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(LevelReward.RewardItem.ImageResource))
            {
                Size = Size,
                FillRect = true,
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Layer = Layer,
                Highlightable = false
            };
            // Only the reward being revealed now is drawn at full brightness; rewards earned on
            // earlier plays are dimmed to grey.
            reward.FillColor = displayNow ? Color.White : new Color(0.62f, 0.62f, 0.62f);
            reward.TransitionObject = new WipeTransitionObject(TransitionWipeType.Fade);

            if (isUnlocked)
            {
                TreasureSound = screen.Content.Load<SoundEffect>(soundfile);

                if (displayNow)
                {
                    // Called after the switch has set Layer, because the lock is layered five
                    // above the card.
                    AddLockImage(screen);

                    DisplayDelay.Start(DelayTime);
                }
                else
                {
                    // Rewards earned on an earlier play open from the center, with no delay and no
                    // sound, instead of fading in.
                    reward.TransitionObject = new WipeTransitionObject(TransitionWipeType.OpenFromCenter);
                    DisplayDelay.Stop();
                }

                AddItem(reward);
            }
            else
            {
                AddLockImage(screen);

                DisplayDelay.Stop();
            }
        }

        private void AddLockImage(IScreen screen)
        {
            LockImage = new Image(screen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("LockShadow"))
            {
                TransitionObject = new WipeTransitionObject(TransitionWipeType.Fade),
                Scale = 1.3f,
                Highlightable = false
            };

            var lockLayout = new PaddedLayout(0, 0, 24, 0, LockImage)
            {
                Layer = (this.Layer + 5),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center
            };

            AddItem(lockLayout);
        }

        public override void Update(IScreen screen, GameClock gameTime)
        {
            // The countdown only advances while the screen has focus, so a screen placed on top
            // pauses the reveal.
            if (screen.HasFocus)
            {
                DisplayDelay.Update(gameTime);
                // The Stop call at the end of this block pauses the timer, so the reveal runs only
                // once.
                if (!DisplayDelay.Paused && !DisplayDelay.HasTimeRemaining)
                {
                    TreasureSound.Play();

                    lockTransition = new ScreenTransition() { State = TransitionState.Off, OnTime = 1.0f, OffTime = 0.5f };
                    lockTransition.Restart(false);
                    LockImage.TransitionObject.ScreenTransition = lockTransition;

                    DisplayDelay.Stop();

                    RewardTransition = new ScreenTransition() { State = TransitionState.On, OnTime = 0.5f, OffTime = 0.5f };
                    RewardTransition.Restart(false);

                    // The reward amount moves out from the card's center and sits 128 pixels below
                    // it; it is added only when the screen can hold widgets.
                    var transPoint = new PointTransitionObject(this.Rect.Center.ToVector2(), RewardTransition);
                    this.RewardAmount = new RewardAmount(screen, LevelReward.RewardItem, transPoint, 1.5f) { Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Center };
                    this.RewardAmount.Position = new Point(this.Rect.Center.X, this.Rect.Center.Y + 128);

                    var scr = screen as IWidgetScreen;
                    if (scr != null)
                    {
                        scr.AddItem(this.RewardAmount);
                    }
                }

                if (screen.TransitionState == TransitionState.Off)
                {
                    // Once the screen has transitioned off, the card switches to an
                    // open-from-center wipe.
                    this.TransitionObject = new WipeTransitionObject(TransitionWipeType.OpenFromCenter);
                }
            }

            base.Update(screen, gameTime);

            if (screen.HasFocus)
            {
                // Both transitions are advanced after base.Update and only while the screen is
                // focused; before a reveal they are the idle transitions created in the
                // constructor.
                lockTransition.Update(gameTime, false);
                RewardTransition.Update(gameTime, true);
            }
        }
    }
}
