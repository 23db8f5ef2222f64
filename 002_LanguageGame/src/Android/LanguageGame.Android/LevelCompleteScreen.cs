/*
 * Builds the victory screen for a won level. LoadContent reads the player's earlier best score,
 * lays out a title, three stars and one item per reward state worked out from that best and this
 * score, credits each Available reward at once, and stores this score if it beats the best.
 * Continue moves the player on only when this was their current level, then reloads the quest
 * screen with an interaction saying what happened.
 */
using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using Microsoft.Xna.Framework.Content;
using InputHelper;
using System.Threading.Tasks;

namespace LanguageGame
{
    /// <summary>
    /// Shown when a level is won: the stars earned, the rewards they unlock, and on to the quest map.
    /// </summary>
    public class LevelCompleteScreen : BaseLevelEndScreen
    {
        /// <summary>
        /// The score of this win, compared with the stored best both to pick stars and rewards and
        /// to decide whether the best is replaced.
        /// </summary>
        int Score { get; set; }

        public LevelCompleteScreen(Data.Level level, int score, ContentManager content)
            : base(level, content, "LevelCompleteScreen")
        {
            Score = score;
        }

        public async override Task LoadContent()
        {
            await base.LoadContent();

            var rewardsRepo = ScreenManager.Game.Services.GetService<IRewardsRepository>();
            // The earlier best has to be read before UpdateLevelScore at the end of this method,
            // or the stars and rewards would compare the new score with itself.
            var prevScore = await PlayerRepo.LevelScore(Level);

            StackLayout table = new StackLayout()
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Left,
                Layer = 2,
            };

            table.AddItem(new Shim(0, 12));
            table.AddItem(new TitleText("LabelPlankGreen", "Victory!", this, TransitionWipeType.FlyIn));

            // the stars of this win
            var stars = new RelativeLayout()
            {
                Size = new Vector2(600, 250),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
            };
            var emptyStar = Content.Load<Texture2D>("RewardStarEmpty");
            var filledStar = Content.Load<Texture2D>("RewardStarFilled");
            for (int i = 1; i <= 3; i++)
            {
                stars.AddItem(new LevelCompleteStar(i, prevScore, Score, emptyStar, filledStar, this));
            }
            table.AddItem(stars);

            // the rewards, added to the wallet as they are unlocked
            var rewards = new RelativeLayout()
            {
                Size = new Vector2(740, 215),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
            };
            var rewardStates = rewardsRepo.LevelRewardStates(prevScore, Score, GameRepo.IsBossLevel(Level), GameRepo.IsFinalBossLevel(Level));
            for (int i = 0; i < rewardStates.Count; i++)
            {
                rewards.AddItem(new LevelRewardItem(rewardStates[i], i, prevScore, Score, this));
                // Only Available rewards are credited, and this happens while loading, before any
                // button is pressed; the last argument is the flag RewardedVideoItem passes as
                // doubled, so amounts go in unchanged.
                if (rewardStates[i].State == RewardState.Available)
                {
                    await PlayerRepo.AddCurrency(rewardStates[i].RewardItem.Amount, rewardStates[i].RewardItem.CurrencyType, $"Level {Level.Name}", false);
                }
            }
            table.AddItem(rewards);

            table.AddItem(new Shim(0, 96));

            var continueButton = new PlankButton("GreenPlank", "Continue", this, TransitionWipeType.FlyIn, true, true);
            continueButton.OnClick += OnContinue;
            table.AddItem(continueButton);

            // Set only after every item is added, since Rect.Height depends on them: the top goes
            // half the height above the safe area's centre, so a centre at y 360 and a height of
            // 600 put the top at y 60.
            table.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Center.Y - (int)(table.Rect.Height * 0.5f));
            AddItem(table);

            // The background takes its height from the finished table, so it must come after the
            // table is complete.
            AddItem(new PlankBackground(this, table.Rect.Height, TransitionWipeType.FlyIn, "PlankBackground"));

            // keep the best score
            if (Score > prevScore)
            {
                // An equal or lower score leaves the stored best alone.
                await PlayerRepo.UpdateLevelScore(Level, prevScore, Score);
            }
        }

        /// <summary>
        /// Move the player on, then back to the quest map.
        /// </summary>
        public async void OnContinue(object obj, ClickEventArgs e)
        {
            AdManager.DisplayInterstitialAd();

            var quest = GameRepo.Quest(Level.QuestId);
            var interaction = QuestScreenInteraction.NextLevel;
            // A win on a level that is not the player's current quest and level is a replay and
            // advances nothing. Otherwise the next level decides: at game end the level still
            // increments and GameComplete is shown, at a quest's end the quest increments, and in
            // any other case the level increments with NextLevel.
            if (quest.Index != await PlayerRepo.CurrentQuestIndex() || Level.Index != await PlayerRepo.CurrentLevelIndex())
            {
                interaction = QuestScreenInteraction.CompletedOldLevel;
            }
            else if (await PlayerRepo.IsNextLevelGameOver())
            {
                await PlayerRepo.IncrementLevel();
                interaction = QuestScreenInteraction.GameComplete;
            }
            else if (await PlayerRepo.IsNextLevelNextQuest())
            {
                await PlayerRepo.IncrementQuest();
                interaction = QuestScreenInteraction.NextQuest;
            }
            else
            {
                await PlayerRepo.IncrementLevel();
            }

            // The won level's quest is shown even after IncrementQuest, and ScreenManager.Game
            // must be a Game1 here, or the call fails on null.
            await (ScreenManager.Game as Game1).LoadQuestScreen(quest, interaction, Level.Index);
        }
    }
}
