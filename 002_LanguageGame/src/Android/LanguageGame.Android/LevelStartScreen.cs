using FontBuddyLib;
using InputHelper;
using LanguageGame.Data;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Elvizo.Analytics;
using ResolutionBuddy;
using System;
using System.Threading.Tasks;

namespace LanguageGame
{
    /// <summary>
    /// A screen shown before starting a level.
    /// </summary>
    public class LevelStartScreen : WidgetScreen
    {
        //
        // Attributes
        //

        // Level to start
        Data.Level _level;

        // Game repo
        IGameRepository _gameRepo;

        // player repo
        IPlayerRepository _playerRepo;

        //
        // Methods
        //

        /// <summary>
        /// Constructor
        /// </summary>
        public LevelStartScreen(Data.Level level, ContentManager content)
            : base("LevelStartScreen", content)
        {
            _level = level;
            // With Modal and CoverOtherScreens set, only this screen takes input while it is open.
            CoveredByOtherScreens = false;  // player can't see the level behind
            CoverOtherScreens = true;       // player can't do other crap
            Modal = true;
        }

        /// <summary>
        /// Called on start of effect
        /// </summary>
        public async override Task LoadContent()
        {
            await base.LoadContent();

            // Get services needed to determine if user can save
            _gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
            // Both repositories stay null until LoadContent runs. AddBattleButton and
            // AddLevelNumber read them, so those must not be called earlier.
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            // If no analytics service is registered, ?. yields null and ?? turns it into a
            // completed task, so the await does nothing.
            await (ScreenManager.Game.Services.GetService<IAnalytics>()?.Screen(ScreenName) ?? Task.CompletedTask);

            // This is the star rating for this level only. AddBattleButton uses the player's total
            // instead.
            var numStars = await _playerRepo.LevelScore(_level);

            // Main table
            StackLayout verticalStack = new StackLayout()
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Left,
                Layer = 2,
            };

            // Add the lesson plan to the table
            var lessonPlan = AddLessonPlan();
            lessonPlan.Layer = 4;
            verticalStack.AddItem(lessonPlan);


            // add the stars            
            verticalStack.AddItem(new Shim(0, 30));
            verticalStack.AddItem(AddStars(numStars));
            verticalStack.AddItem(new Shim(0, 140));


            verticalStack.AddItem(await AddBattleButton());


            // bottom padding
            verticalStack.AddItem(new Shim(0, 30));

            // Position
            verticalStack.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Center.Y - (int)(verticalStack.Rect.Height * 0.5f));
            AddItem(verticalStack);

            verticalStack.AddItem(new Shim(0, 160));

            // planks
            var planks = new PlankBackground(this, verticalStack.Rect.Height, TransitionWipeType.FlyIn, "PlankBackground");
            AddItem(planks);


            // Done button
            AddCancelButton();
        }

        /// <summary>
        /// Will draw over the level
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // The fade is drawn in its own sprite batch before base.Draw, so the widgets are drawn
            // on top of it.
            ScreenManager.SpriteBatchBegin(SpriteSortMode.Deferred);
            // Fade Background
            FadeBackground();
            ScreenManager.SpriteBatchEnd();
            base.Draw(gameTime);
        }


        /// <summary>
        /// Will add a text element
        /// </summary>
        public IScreenItem AddLevelNumber()
        {

            // _level.Id must have a value here. Nullable .Value throws when it is null.
            return new TitleText("LabelPlankGreen", _gameRepo.GetLevelText(_level.Id.Value), this, TransitionWipeType.FlyIn)
            {
                Layer = 2,
            };
        }



        /// <summary>
        /// Adds the lesson plan / enemy spam button
        /// </summary>
        /// <returns></returns>
        public IScreenItem AddLessonPlan()
        {
            var returnValue = new LessonPlanButton("OrangePlank", _level, this, 1.26f);
            return returnValue;
        }

        /// <summary>
        /// Method to add the star rating
        /// </summary>
        /// <param name="numStars"></param>
        /// <returns></returns>
        public IScreenItem AddStars(int numStars)
        {
            const float SmallSize = 190;
            const float BigSize = 250;

            Texture2D unlit = Content.Load<Texture2D>("RewardStarEmpty");
            Texture2D lit = Content.Load<Texture2D>("RewardStarFilled");

            // Each star is lit once numStars reaches its position. For example, 0 leaves all unlit
            // and 2 lights the left and middle stars.
            Image star1 = new Image((numStars >= 1) ? lit : unlit)
            {
                Size = new Vector2(SmallSize),
                FillRect = true,
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Bottom,
                Layer = 5,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
                Highlightable = false,
            };

            // The middle star is larger (250 against 190) and has the highest layer, so it draws
            // over its neighbours.
            Image star2 = new Image((numStars >= 2) ? lit : unlit)
            {
                Size = new Vector2(BigSize),
                FillRect = true,
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Bottom,
                Layer = 7,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
            };

            Image star3 = new Image((numStars >= 3) ? lit : unlit)
            {
                Size = new Vector2(SmallSize),
                FillRect = true,
                Horizontal = HorizontalAlignment.Right,
                Vertical = VerticalAlignment.Bottom,
                Layer = 6,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
            };

            RelativeLayout returnValue = new RelativeLayout()
            {
                Horizontal = HorizontalAlignment.Left,
                Vertical = VerticalAlignment.Center,
                Size = new Vector2(ResolutionBuddy.Resolution.TitleSafeArea.Width * 0.83f, star2.Rect.Height),
            };
            returnValue.AddItem(star1);
            returnValue.AddItem(star2);
            returnValue.AddItem(star3);

            return returnValue;
        }

        /// <summary>
        /// Add battle button. Boss levels need enough stars before the battle can start.
        /// </summary>
        public async Task<IScreenItem> AddBattleButton()
        {
            bool isBossLevel = _gameRepo.IsBossLevel(_level);

            var numStars = await _playerRepo.TotalStars();

            // Only boss levels are gated, and the gate uses stars earned across all levels. For
            // example, with GateAmount 30 and 24 stars the button reads "You need 6 more stars"
            // and just closes this screen.
            bool notEnoughForBoss = isBossLevel && numStars < _level.GateAmount;

            PlankButton returnValue = new PlankButton("GreenPlank", notEnoughForBoss ? $"You need {_level.GateAmount - numStars} more stars" : $"Battle!", this, TransitionWipeType.FlyIn, true, true);

            returnValue.IsQuiet = true;

            if (notEnoughForBoss)
            {
                returnValue.OnClick += OnExit;
            }
            else
            {
                returnValue.OnClick += OnClickBattle;
            }

            return returnValue;
        }

        /// <summary>
        /// Battle button will load the combat screen for this level.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public async void OnClickBattle(object obj, ClickEventArgs e)
        {
            await (ScreenManager.Game as Game1).LoadCombatScreen(_level);
        }

        /// <summary>
        /// When close call this
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public void OnExit(object obj, ClickEventArgs e)
        {
            ExitScreen();
        }

        /// <summary>
        /// When the back button is pressed, close this screen
        /// </summary>
        public override bool OnBackButton()
        {
            ExitScreen();
            return true;
        }

    }
}
