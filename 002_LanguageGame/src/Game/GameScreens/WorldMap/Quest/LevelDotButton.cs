/*
 * Builds a world-map button for one level of a quest, choosing a plain or completed dot image and
 * a row of up to three stars from the player's saved progress. LoadContentAsync must run before
 * the button is used. It reads the player's current level and quest, converts them into a level
 * index comparable with this quest's levels, and animates any stars earned since the previous
 * visit. It then stores the current score as the previous one so the animation is not repeated.
 */
using GameTimer;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Threading.Tasks;

namespace LanguageGame
{
    public class LevelDotButton : RelativeLayoutButton
    {
        public LanguageGame.Data.Level Level { get; set; }
        public bool IsCurrentLevel { get; set; }
        public bool HasLevelBeenCompleted { get; set; }
        public bool IsBossLevel { get; set; }
        public bool IsFinalBossLevel { get; set; }

        /// <summary>
        /// Point 64 pixels above the top of the dot, centred horizontally on it; dotImage is set
        /// only by LoadContentAsync.
        /// </summary>
        public Vector2 Center { get { return new Vector2(dotImage.Rect.Center.X, dotImage.Rect.Top - 64); } }

        IScreen _screen;
        Quest _quest;
        IImage dotImage;
        IPlayerRepository _playerRepo;

        public LevelDotButton() { }

        public async Task LoadContentAsync(Quest quest, Data.Level level, IPlayerRepository playerRepo, IGameRepository gameRepo, IScreen screen)
        {
            _quest = quest;
            Level = level;
            _screen = screen;

            ClickedSound = "MenuSelect";

            _playerRepo = playerRepo;

            IsBossLevel = gameRepo.IsBossLevel(level);
            IsFinalBossLevel = gameRepo.IsFinalBossLevel(level);

            int lvlIndex = await _playerRepo.CurrentLevelIndex();
            int qstIndex = await _playerRepo.CurrentQuestIndex();
            // Shifts the player's level index by six for each quest of difference. For example,
            // current level 3 in quest 2 viewed from quest 1 gives 9, so every level here counts
            // as passed. A later quest gives a negative index, so nothing is passed.
            lvlIndex += (qstIndex - quest.Index) * 6;

            int curScore = await _playerRepo.LevelScore(Level);
            int prevScore = await _playerRepo.PrevLevelScore(Level);

            this.Horizontal = HorizontalAlignment.Left;
            this.Vertical = VerticalAlignment.Top;
            this.Position = Level.PositionPoint;
            this.Layer = Level.Index;
            this.TransitionObject = new WipeTransitionObject(TransitionWipeType.OpenFromCenter);

            // Load main image
            dotImage = new Image(_screen.Content.Load<Texture2D>(
                Level.Index > lvlIndex ? _quest.LevelDotImageNoExt : _quest.LevelDotCompletedImageNoExt
                ))
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center
            };
            Size = dotImage.Rect.Size.ToVector2();
            AddItem(dotImage);

            // With lvlIndex 4, level 3 is current, levels 0 to 3 are completed, and levels 0 to 4
            // get stars.
            IsCurrentLevel = (lvlIndex - 1) == Level.Index;
            HasLevelBeenCompleted = lvlIndex > Level.Index;

            if (lvlIndex >= Level.Index)
            {
                AddStars(prevScore, curScore, screen);
            }

            // Storing curScore as the previous score makes later loads see equal scores, so
            // AddStars animates no new stars.
            if (prevScore != curScore)
            {
                // update previous values on quest level
                _playerRepo.UpdateLevelPrevScore(Level, curScore);
            }
        }

        /// <summary>
        /// Adds three stars filled according to prevNumStars, then overlays filled stars, created
        /// with the third argument true, for each star gained up to curNumStars. For example, prev
        /// 1 and cur 3 animates stars 2 and 3. A current score at or below the previous one adds no
        /// overlay.
        /// </summary>
        private void AddStars(int prevNumStars, int curNumStars, IScreen screen)
        {
            var emptyStarImg = screen.Content.Load<Texture2D>("RewardStarEmpty");
            var yellowStarImg = screen.Content.Load<Texture2D>("RewardStarFilled");

            var starList = new RelativeLayout()
            {
                Size = new Vector2(this.Size.X, 0)
            };

            starList.AddItem(new LevelDotStar(1, prevNumStars >= 1, false, screen, prevNumStars >= 1 ? yellowStarImg : emptyStarImg));
            starList.AddItem(new LevelDotStar(2, prevNumStars >= 2, false, screen, prevNumStars >= 2 ? yellowStarImg : emptyStarImg));
            starList.AddItem(new LevelDotStar(3, prevNumStars >= 3, false, screen, prevNumStars >= 3 ? yellowStarImg : emptyStarImg));

            base.AddItem(new PaddedLayout(0, 0, 32, 0, starList) { Horizontal = HorizontalAlignment.Left, Vertical = VerticalAlignment.Center });

            if (prevNumStars < curNumStars)
            {
                // add animations
                if (prevNumStars < 1 && curNumStars >= 1)
                {
                    var star = new LevelDotStar(1, curNumStars >= 1, true, screen, yellowStarImg);
                    starList.AddItem(star);
                }
                if (prevNumStars < 2 && curNumStars >= 2)
                {
                    starList.AddItem(new LevelDotStar(2, curNumStars >= 2, true, screen, yellowStarImg));
                }
                if (prevNumStars < 3 && curNumStars >= 3)
                {
                    starList.AddItem(new LevelDotStar(3, curNumStars >= 3, true, screen, yellowStarImg));
                }
            }
        }
    }
}
