/*
 * Shows one quest as a scrolling map: a dot per level, an enemy on each level not yet beaten, and
 * a knight who walks between dots. The player opens a level by clicking its dot. LoadContent
 * builds the lights, reads the repositories, creates the dots and enemies, then the knight, which
 * must come after because it reads LevelDots. It then starts InteractionTimer according to the
 * Interaction passed in. Update runs a step machine: whenever the timer has run out and the
 * knight's transition is done, it advances Interaction one step, for example NextLevel,
 * KillMonster, DoneKillingMonster, StartNextLevel, and then opens the follow-up screen. CheckClick
 * ignores input while the timer runs.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using ClutchPlayBuddy;
using FontBuddyLib;
using InputHelper;
using MenuBuddy;
using Elvizo;
using RandomExtensions;
using RenderBuddy;
using ResolutionBuddy;
using StateMachineBuddy;
using ToastBuddyLib;
using AudioBuddy;
using FilenameBuddy;

namespace LanguageGame
{
    /// <summary>
    /// This screen shows the levels of a quest and lets the user choose which level to play.
    /// </summary>
    public class QuestScreen : WidgetScreen
    {
        /// <summary>
        /// Fetched from the game services in LoadContent and unset until then.
        /// </summary>
        private Data.IRewardsRepository _dailyRewardRepo;
        private Data.IPlayerRepository _playerRepo;
        Data.IGameRepository _gameRepo;

        /// <summary>
        /// Current step of the scripted sequence that Update switches on; None means idle.
        /// </summary>
        QuestScreenInteraction Interaction { get; set; }

        Data.Quest Quest { get; set; }

        /// <summary>
        /// Gates both the step transitions in Update and every click through CheckClick.
        /// </summary>
        private GameTimer.CountdownTimer InteractionTimer { get; set; }

        private IRenderer Renderer { get; set; }

        KnightCharacterWidget KnightWidget { get; set; }

        /// <summary>
        /// Enemy that the kill sequences make die; set in AddEnemies only for the current level
        /// during a level-complete interaction, and it can stay null, so Update checks it.
        /// </summary>
        EnemyCharacterWidget CurrentEnemyWidget { get; set; }

        /// <summary>
        /// 1-based level index of the dot the knight stands on, read as LevelDots[index - 1]; -1
        /// means LoadContent takes it from the player repository.
        /// </summary>
        int CurrentKnightLevelIndex { get; set; }
        
        /// <summary>
        /// Filled in the same order as the quest's levels, and indexed as LevelDots[levelIndex -
        /// 1], so list order must match the 1-based level indices.
        /// </summary>
        List<LevelDotButton> LevelDots { get; set; }

        /// <summary>
        /// True for the three interactions that open with a kill sequence; it keeps the just-beaten
        /// level's enemy on screen and stops the knight's entry walk in LoadKnight.
        /// </summary>
        bool IsLevelCompleteInteraction
        {
            get
            {
                switch (Interaction)
                {
                    case QuestScreenInteraction.NextLevel:
                    case QuestScreenInteraction.NextQuest:
                    case QuestScreenInteraction.GameComplete:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public QuestScreen(Data.Quest quest, QuestScreenInteraction interaction, int currentLevelIndex = -1)
            : base("Quest", null)
        {
            Quest = quest;
            CoveredByOtherScreens = false;
            CoverOtherScreens = true;
            Interaction = interaction;
            InteractionTimer = new GameTimer.CountdownTimer();
            CurrentKnightLevelIndex = currentLevelIndex;
        }

        public override async Task LoadContent()
        {
            await base.LoadContent();

            Renderer = new Renderer(ScreenManager.Game, Content);
            Renderer.AmbientColor = Quest.AmbientLightColor;
            Renderer.ClearLights();
            Renderer.AddDirectionalLight(new Vector3(0.5f, -1.0f, 0.6f), new Color(1.0f, 1.0f, 0.75f));
            Renderer.AddDirectionalLight(new Vector3(-0.5f, -1.0f, -0.1f), new Color(1.0f, 0.7f, 0.0f));
            Renderer.AddDirectionalLight(new Vector3(0.0f, 1.0f, 0.1f), new Color(0.2f, 0.0f, 0.3f));
            Renderer.LoadContent(ScreenManager.Game.GraphicsDevice);

            _dailyRewardRepo = ScreenManager.Game.Services.GetService<Data.IRewardsRepository>();
            _playerRepo = ScreenManager.Game.Services.GetService<Data.IPlayerRepository>();
            _gameRepo = ScreenManager.Game.Services.GetService<Data.IGameRepository>();

            // When no analytics service is registered, ?. yields null and ?? substitutes a
            // completed task, so the await does not throw.
            await (ScreenManager.Game.Services.GetService<Elvizo.Analytics.IAnalytics>()?.Screen(ScreenName, null) ?? Task.CompletedTask);

            int currentLevel = await _playerRepo.CurrentLevelIndex();
            if (-1 >= CurrentKnightLevelIndex)
            {
                CurrentKnightLevelIndex = currentLevel;
            }

            var levels = _gameRepo.Levels(Quest.Id.Value);
            // Choosing a quest always starts at level 1, and so does an index past the last level:
            // with 6 levels, index 7 becomes 1 while 6 is kept.
            if (Interaction == QuestScreenInteraction.SelectQuest || CurrentKnightLevelIndex > levels.Count)
            {
                CurrentKnightLevelIndex = 1;
            }

            // Layer 4 with OnClick bound to Cancel_OnClick, which loads the main menu.
            var cancelButton = AddCancelButton(72);
            cancelButton.Layer = 4;
            cancelButton.OnClick += Cancel_OnClick;

            var scrollLayout = AddScrollWindow();

            var backgroundImage = AddBackgroundImage();
            scrollLayout.AddItem(backgroundImage);

            // Converts the player's progress into this quest's terms at six levels per quest. On
            // quest 3, level 2, viewing quest 1 gives 2 + (3 - 1) * 6 = 14, so every dot is
            // clickable. On quest 1, level 3, viewing quest 2 gives 3 - 6 = -3, so none is
            // clickable.
            await AddEnemies(currentLevel + (await _playerRepo.CurrentQuestIndex() - Quest.Index) * 6, scrollLayout, levels);
            // LoadKnight must follow AddEnemies because it indexes LevelDots with
            // CurrentKnightLevelIndex.
            scrollLayout.AddItem(LoadKnight());
            AddItem(scrollLayout);

            // The Quests button appears only after the first quest, and not while the
            // quest-completion sequence plays.
            if (await _playerRepo.CurrentQuestIndex() > 1 && Interaction != QuestScreenInteraction.NextQuest)
            {
                AddItem(AddSelectQuestButton());
            }

            // Sets the first delay before Update acts. CompletedOldLevel has no case in Update, so
            // when its timer ends clicks are simply re-enabled. SelectQuest, and any other value
            // without a case here, starts no timer.
            switch (Interaction)
            {
                case QuestScreenInteraction.StartQuest:
                    InteractionTimer.Start(KnightWidget.TransitionObject.OnTime(this) + 0.5f);
                    break;
                case QuestScreenInteraction.NextLevel:
                case QuestScreenInteraction.NextQuest:
                case QuestScreenInteraction.GameComplete:
                    InteractionTimer.Start(2.5f);
                    break;
                case QuestScreenInteraction.CompletedOldLevel:
                    // Starts and ends at the same dot, so the path is empty and the walk value is
                    // the 0.65 minimum.
                    LevelSelected(LevelDots[CurrentKnightLevelIndex - 1], CurrentKnightLevelIndex);
                    InteractionTimer.Start(KnightWidget.TransitionObject.OnTime(this) + 0.1f);
                    break;
                case QuestScreenInteraction.FinishGame:
                    InteractionTimer.Start(1.0f);
                    break;
            }

            AudioManager.PlayMusic(new Filename(@"Music\quest.mp3"), true, 1.0f);
        }

        async void Cancel_OnClick(object sender, ClickEventArgs e)
        {
            await (ScreenManager.Game as Game1).LoadMainMenu();
        }

        /// <summary>
        /// Routes the hardware back button to the same main-menu navigation as the cancel button.
        /// </summary>
        public override bool OnBackButton()
        {
            Cancel_OnClick(this, new ClickEventArgs());
            return true;
        }

        /// <summary>
        /// Creates one dot per level in list order and adds an enemy for each level still to beat.
        /// The layer passed to each enemy drops by 100 per level: 2000, 1900, 1800 and so on.
        /// </summary>
        async Task AddEnemies(int currentLevel, ILayout scrollLayout, List<Data.Level> levels)
        {
            int layer = 2000;
            LevelDots = new List<LevelDotButton>();
            foreach (var level in levels)
            {
                LevelDotButton levelDot = new LevelDotButton();
                await levelDot.LoadContentAsync(Quest, level, _playerRepo, _gameRepo, this);
                LevelDots.Add(levelDot);
                scrollLayout.AddItem(levelDot);

                // Only levels at or below the player's progress respond to clicks. Each lambda
                // captures that iteration's level and levelDot.
                if (currentLevel >= level.Index)
                {
                    levelDot.OnClick += (obj, e) =>
                   {
                       // Clicking the dot the knight already stands on starts no timer, so the
                       // next Update that finds the timer expired opens the level at once. Any
                       // other dot is reached first by a walk.
                       Interaction = QuestScreenInteraction.SelectedLevel;
                       if (level.Index != CurrentKnightLevelIndex)
                       {
                           LevelSelected(levelDot, CurrentKnightLevelIndex);
                           InteractionTimer.Start(KnightWidget.TransitionObject.OnTime(this) + 0.4f);
                       }
                   };
                }

                // Beaten levels show no enemy, except the current level during a level-complete
                // interaction, so its enemy can be killed on screen.
                if (!levelDot.HasLevelBeenCompleted || ( levelDot.IsCurrentLevel && IsLevelCompleteInteraction))
                {
                    // Regular enemies use scale 0.4. Bosses use 0.65. The final-boss test runs
                    // first, so a level flagged as both gets the 0.85 final-boss layout.
                    float scale = 0.4f;
                    int xOffset = -26;
                    int yOffset = 80;
                    var isFinalBoss = false;
                    if (levelDot.IsFinalBossLevel)
                    {
                        scale = 0.85f;
                        xOffset = -246;
                        yOffset = 122;
                        isFinalBoss = true;
                    }
                    else if (levelDot.IsBossLevel)
                    {
                        scale = 0.65f;
                        xOffset = -24;
                        yOffset = 128;
                    }
                    // xOffset is passed as LoadEnemy's offset, which is added to the dot centre's
                    // Y. yOffset becomes the widget's positionOffset.
                    var monster = LoadEnemy(levelDot, layer,
                                                    xOffset, scale, yOffset, isFinalBoss);
                    if (monster != null)
                    {
                        scrollLayout.AddItem(monster);
                    }
                    if(levelDot.IsCurrentLevel && IsLevelCompleteInteraction)
                    {
                        CurrentEnemyWidget = monster;
                    }
                    

                }
                layer -= 100;
            }
        }

        /// <summary>
        /// Steps advance only while this screen has focus, so a sequence waits while a screen
        /// opened on top holds focus. Each case either switches Interaction to None or restarts the
        /// timer, so each step fires once.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (HasFocus)
            {
                InteractionTimer.Update(gameTime);
                if (!InteractionTimer.HasTimeRemaining && 
                    KnightWidget != null && 
                    KnightWidget.TransitionObject.Done(this))
                {
                    switch (Interaction)
                    {
                        // Opens the level the knight stands on, using the index LevelSelected
                        // updated before the walk.
                        case QuestScreenInteraction.SelectedLevel:
                            var level = _gameRepo.LevelByIndex(Quest.Id.Value, CurrentKnightLevelIndex);

                            ScreenManager.AddScreen(new LevelStartScreen(level, Content));
                            Interaction = QuestScreenInteraction.None;
                            
                            break;
                        // Level-complete chain: the knight attacks, then the enemy dies, then the
                        // knight walks on, and finally StartNextLevel opens the new level; each
                        // step waits 1.5 s or for the walk.
                        case QuestScreenInteraction.NextLevel:
                            Interaction = QuestScreenInteraction.KillMonster;
                            KnightWidget.KillEnemy();
                            InteractionTimer.Start(1.5f);
                            break;
                        case QuestScreenInteraction.KillMonster:
                            Interaction = QuestScreenInteraction.DoneKillingMonster;
                            if (CurrentEnemyWidget != null)
                            {
                                CurrentEnemyWidget.Die();
                            }
                            InteractionTimer.Start(1.5f);
                            break;
                        case QuestScreenInteraction.DoneKillingMonster:
                            // LevelDots is zero-based, so LevelDots[CurrentKnightLevelIndex] is
                            // the next level's dot; a knight on level 3 walks to level 4.
                            LevelSelected(LevelDots[CurrentKnightLevelIndex], CurrentKnightLevelIndex);
                            Interaction = QuestScreenInteraction.StartNextLevel;
                            InteractionTimer.Start(KnightWidget.TransitionObject.OnTime(this) + 0.2f);
                            break;
                        // Quest-complete chain: the boss dies, the knight celebrates, and
                        // FinishQuest shows the quest-end screen.
                        case QuestScreenInteraction.NextQuest:
                            Interaction = QuestScreenInteraction.KillBoss;
                            KnightWidget.KillBoss();
                            InteractionTimer.Start(1.5f);
                            break;
                        case QuestScreenInteraction.KillBoss:
                            Interaction = QuestScreenInteraction.DoneKillingBoss;
                            if (CurrentEnemyWidget != null)
                            {
                                CurrentEnemyWidget.Die();
                            }
                            InteractionTimer.Start(1.5f);
                            break;   
                        case QuestScreenInteraction.DoneKillingBoss:
                            KnightWidget.Celebrate();
                            Interaction = QuestScreenInteraction.FinishQuest;
                            InteractionTimer.Start(1.0f);
                            break;
                        case QuestScreenInteraction.StartNextLevel:
                            // Opens the level that the player repository reports as current, not
                            // the knight's index. RunSync blocks this Update until the repository
                            // task finishes.
                            var currentLevel = AsyncHelper.RunSync(() => 
                            {
                                return _playerRepo.CurrentLevelIndex();
                            });
                            var nextLevel = _gameRepo.LevelByIndex(Quest.Id.Value, currentLevel);
                            ScreenManager.AddScreen(new LevelStartScreen(nextLevel, Content));
                            Interaction = QuestScreenInteraction.None;
                            AskForRating();
                            break;
                        case QuestScreenInteraction.StartQuest:
                            ScreenManager.AddScreen(new QuestStartScreen(Quest.Name, Quest.QuestStartText, "Begin!", false, Content));
                            Interaction = QuestScreenInteraction.None;
                            break;
                        case QuestScreenInteraction.FinishQuest:
                            AudioManager.PlayMusic(new Filename(@"Music\success.mp3"), false, 1.0f);
                            // The end screen offers "Next Quest!" and is set as covered by other
                            // screens before it is added.
                            var screen = new QuestStartScreen(Quest.Name, Quest.QuestEndText, "Next Quest!", true, Content)
                                {
                                    CoveredByOtherScreens = true
                                };
                            ScreenManager.AddScreen(screen);
                            Interaction = QuestScreenInteraction.None;
                            AskForRating();
                            break;
                        // Same chain as NextQuest with the final boss, ending in FinishGame, whose
                        // OK returns to the main menu.
                        case QuestScreenInteraction.GameComplete:
                            Interaction = QuestScreenInteraction.KillFinalBoss;
                            KnightWidget.KillBoss();
                            InteractionTimer.Start(1.5f);
                            break;
                        case QuestScreenInteraction.KillFinalBoss:
                            Interaction = QuestScreenInteraction.DoneKillingFinalBoss;
                            if (CurrentEnemyWidget != null)
                            {
                                CurrentEnemyWidget.Die();
                            }
                            InteractionTimer.Start(1.5f);
                            break;
                        case QuestScreenInteraction.DoneKillingFinalBoss:
                            KnightWidget.Celebrate();
                            Interaction = QuestScreenInteraction.FinishGame;
                            InteractionTimer.Start(1.0f);
                            break;
                        case QuestScreenInteraction.FinishGame:
                            AudioManager.PlayMusic(new Filename(@"Music\success.mp3"), false, 1.0f);
                            var okScreen = new OkScreen(Quest.QuestEndText, Content);
                            okScreen.OnSelect += OnFinishGame_Ok;
                            ScreenManager.AddScreen(okScreen);
                            Interaction = QuestScreenInteraction.None;
                            AskForRating();
                            break;
                    }
                }
            }
        }

        async void OnFinishGame_Ok(object sender, ClickEventArgs e)
        {
            await (ScreenManager.Game as Game1).LoadMainMenu();
        }

        /// <summary>
        /// Every click is refused while a sequence delay runs, so input cannot cut an animation
        /// short.
        /// </summary>
        public override bool CheckClick(ClickEventArgs click)
        {
            if (InteractionTimer.HasTimeRemaining)
            {
                return false;
            }
            return base.CheckClick(click);
        }

        /// <summary>
        /// Builds a path of dot centres from levelIndex toward the target, leaving out the target
        /// itself. It then puts the knight's Position on the target and starts the walk. From -1 to
        /// 3: path is the point below the screen, then the centres of levels 1 and 2; dist = 2; the
        /// walk value is max(0.65, 1.3) = 1.3.
        /// </summary>
        private void LevelSelected(LevelDotButton levelDot, int levelIndex)
        {
            var path = new List<Vector2>();
            int index = levelIndex;
            if (levelIndex == -1)
            {
                // -1 means entering from off screen: a point 64 px below the bottom centre, after
                // which the path runs from level 1.
                path.Add(new Vector2(Resolution.ScreenArea.Center.X, Resolution.ScreenArea.Bottom + 64));
                index = 1;
            }

            var dist = Math.Abs(index - levelDot.Level.Index);
            if (index < levelDot.Level.Index)
            {
                for (; index < levelDot.Level.Index; index++)
                {
                    path.Add(LevelDots[index - 1].Center);
                }
            }
            else if (index > levelDot.Level.Index)
            {
                for (; index > levelDot.Level.Index; index--)
                {
                    path.Add(LevelDots[index - 1].Center);
                }
            }            
            // Updated before the walk starts, so click handlers and Update already see the
            // destination.
            CurrentKnightLevelIndex = levelDot.Level.Index;
            KnightWidget.Position = levelDot.Center.ToPoint();
            // Grows by 0.65 per level crossed, with 0.65 as the floor for a zero-length move.
            float walkSpeed = Math.Max(0.65f, dist * 0.65f);
            KnightWidget.Walk(path, walkSpeed);
        }

        private void AskForRating()
        {
            (ScreenManager.Game as Game1).AskForRating();
        }

        /// <summary>
        /// Screen-sized layout that holds the background, dots, enemies and knight.
        /// </summary>
        protected ILayout AddScrollWindow()
        {
            var layout = new AbsoluteLayout()
            {
                Horizontal = HorizontalAlignment.Centered,
                Vertical = VerticalAlignment.Centered,
                Size = Resolution.ScreenArea.Size.ToVector2(),
                Position = Resolution.ScreenArea.Center,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.RadialOutToIn)
            };
            return layout;
        }

        private IScreenItem AddBackgroundImage()
        {
            // Loaded by the quest's background file path without its extension. Layer -1 with
            // highlighting off.
            var backgroundImage = new Image(Content.Load<Texture2D>(Quest.BackgroundImageFilename.GetRelPathFileNoExt()))
            {
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Layer = -1,
                Highlightable = false,
                PulsateOnHighlight = false,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.RadialOutToIn)
            };
            return backgroundImage;
        }

        /// <summary>
        /// Needs LevelDots filled and CurrentKnightLevelIndex between 1 and the level count. Unless
        /// a level-complete sequence is running, the knight walks in from off screen to its dot;
        /// during those sequences it waits on the beaten level's dot until DoneKillingMonster.
        /// </summary>
        private IScreenItem LoadKnight()
        {
            var levelDot = LevelDots[CurrentKnightLevelIndex - 1];
            var garments = new List<Filename>();
            Filename model = new Filename(@"Monsters\Knight\Knight_Model.xml");
            Filename animations = new Filename(@"Monsters\Knight\Knight_Animations.xml");
            using (var monsterContent = new ContentManager(ScreenManager.Game.Services, "Content"))
            {
                var knight = new KnightCharacterWidget(this, Renderer, model, animations, garments, "Standing", "Walk", false, monsterContent, 0.45f, 128)
                {
                    Horizontal = HorizontalAlignment.Left,
                    Vertical = VerticalAlignment.Bottom,
                    TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftIn),
                    Position = levelDot.Center.ToPoint(),
                    Size = new Vector2(0, 0),
                    Layer = 3000
                };
                KnightWidget = knight;
            }
            if (!IsLevelCompleteInteraction)
            {
                LevelSelected(levelDot, -1);
            }
            return KnightWidget;
        }

        /// <summary>
        /// Builds the widget for the level's first monster from the game repository, reading its
        /// model, animations and garments from the monster's XML resource file. Returns null when
        /// the monster has no resource name.
        /// </summary>
        private EnemyCharacterWidget LoadEnemy(LevelDotButton currentLevelDot, int layer, int offset = 32, float scale = 0.65f,
                                               int positionOffset = 128, bool isFinalBoss = false)
        {
            EnemyCharacterWidget monster = null;
            var levelMonster = _gameRepo.FirstMonster(currentLevelDot.Level.Id.Value);
            if (!string.IsNullOrEmpty(levelMonster.MonsterResource))
            {
                using (var monsterContent = new ContentManager(ScreenManager.Game.Services, "Content"))
                {
                    var position = new Vector2(currentLevelDot.Center.X, currentLevelDot.Center.Y + offset);
                    var player = new GameDonkeyLib.PlayerObjectModel(levelMonster.MonsterResourceFilename);
                    player.ReadXmlFile(monsterContent);

                    monster = new EnemyCharacterWidget(this, Renderer, player.Model, player.Animations, player.Garments, "Standing", "Walking", true, monsterContent, scale, positionOffset, isFinalBoss)
                    {
                        Horizontal = HorizontalAlignment.Left,
                        Vertical = VerticalAlignment.Bottom,
                        TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftIn),
                        Position = position.ToPoint(),
                        Size = new Vector2(0, 0),
                        Layer = layer,
                    };
                }
            }
            return monster;
        }

        /// <summary>
        /// Top-left button inside the title-safe area, made of a pulsing quests icon and a "Quests"
        /// label.
        /// </summary>
        private IScreenItem AddSelectQuestButton()
        {
            var button = new RelativeLayoutButton()
            {
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Top,
                Position = new Point(Resolution.TitleSafeArea.Left, Resolution.TitleSafeArea.Top + 16),
                TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftIn),
                Size = new Vector2(211, 48)
            };

            var icon = new Image(Content.Load<Texture2D>("QuestsIcon"))
            {
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Centered,
                FillRect = true,
                Highlightable = false,
                PulsateOnHighlight = false,
                AlwaysPulsate = true,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftIn),
                Size = new Vector2(40)
            };

            button.AddItem(icon);

            var font = new PulsateBuddy
            {
                ShadowSize = 1,
                PulsateSpeed = 2,
                PulsateSize = 0.25f
            };
            // Uses the stylesheet's medium font, shown at half scale by the label below.
            font.LoadContent(Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);

            var questsLabel = new PaddedLayout(0, 0, 10, 0, new Label("Quests", font, null)
            {
                Scale = 0.5f,
                Horizontal = HorizontalAlignment.Centered,
                Vertical = VerticalAlignment.Centered,
            })
            {
                Horizontal = HorizontalAlignment.Right,
                Vertical = VerticalAlignment.Centered,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftIn)
            };
            button.AddItem(questsLabel);

            button.OnClick += OnClickSelectQuest;

            return button;
        }

        /// <summary>
        /// Opens the quest selection screen and then adds the header.
        /// </summary>
        private async void OnClickSelectQuest(object sender, ClickEventArgs e)
        {
            await ScreenManager.AddScreen(new QuestSelectScreen(Content, false));
            await ScreenManager.AddHeader();
        }
    }
}
