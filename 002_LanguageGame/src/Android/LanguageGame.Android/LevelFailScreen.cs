/*
 * Builds the screen shown after a level is lost. It stacks a defeat banner over a lesson plan
 * button, then spacers and a retry button. It also adds a party image, a plank background sized to
 * that stack, and a cancel button, and starts failure music. Retry shows an interstitial ad and
 * reloads combat for the same level. Cancel shows an ad and opens the quest screen for the
 * player's current quest. The order of the layout steps matters: the stack is positioned from its
 * height before its last spacer is added, and the planks are sized afterwards.
 */
using LanguageGame.Data;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using InputHelper;
using System.Threading.Tasks;
using ResolutionBuddy;
using Microsoft.Xna.Framework.Audio;
using AudioBuddy;
using FilenameBuddy;
using FontBuddyLib;
using AdMobBuddy;
using FlashCards;

namespace LanguageGame
{
    /// <summary>
    /// Level, PlayerRepo, GameRepo, AdManager and Content come from BaseLevelEndScreen; the third
    /// constructor argument is passed to the base as this screen's name.
    /// </summary>
    public class LevelFailScreen : BaseLevelEndScreen
    {
        public LevelFailScreen(Data.Level level, ContentManager content)
            : base(level, content, "LevelFailScreen")
        {
        }

        /// <summary>
        /// Allows the screen to load content not related to scaling or languages.
        /// It is only called once per program session.
        /// </summary>
        public async override Task LoadContent()
        {
            await base.LoadContent();

            // keep track of the player's best score on this level
            PlayerRepo.LevelScore(Level);

            // Table to fade into
            StackLayout table = new StackLayout()
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Top,
                Alignment = StackAlignment.Left,
                Layer = 2,
            };

            // A 12 pixel gap above the banner and lesson plan block.
            table.AddItem(new Shim(0, 12));

            // table layout for party
            RelativeLayout tableLayout = new RelativeLayout()
            {
                Size = new Vector2(600, 295),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
            };

            // defeated banner
            var defeat = AddDefeated();
            // Layer 5 puts the banner above the lesson plan (layer 4) where they overlap; they are
            // pinned to the top and bottom of the 600x295 layout.
            defeat.Layer = 5;
            defeat.Vertical = VerticalAlignment.Top;
            tableLayout.AddItem(defeat);

            // lesson plan below the banner
            var lessonPlan = AddLessonPlan();
            lessonPlan.Layer = 4;
            lessonPlan.Vertical = VerticalAlignment.Bottom;
            tableLayout.AddItem(lessonPlan);

            table.AddItem(tableLayout);

            // These three spacers (64 + 300 + 64) leave room for the party image, which is added
            // to the screen rather than to this stack.
            table.AddItem(new Shim(0, 64));

            // big space for the niceties
            table.AddItem(new Shim(0, 300));

            // bottom button
            table.AddItem(new Shim(0, 64));

            // Add the party
            AddDefeatedParty();


            // add the return button
            table.AddItem(AddBattleButton());

            // Centers the stack vertically: its top sits half its height above the safe area's
            // center. For example, a center Y of 540 and a height of 1000 put the top at 40.
            table.Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Center.Y - (int)(table.Rect.Height * 0.5f));
            AddItem(table);

            // Added after positioning, so this spacer lengthens the stack downward without moving
            // it. It is still counted in the height handed to the plank background below.
            table.AddItem(new Shim(0, 200));

            // plank background
            var planks = new PlankBackground(this, table.Rect.Height, TransitionWipeType.FlyIn, "PlankBackground");
            AddItem(planks);


            // add exit link
            var backButton = this.AddCancelButton();
            // The cancel button leads to OnExit, so leaving also shows an ad and goes to the quest
            // screen.
            backButton.OnClick += OnExit;


            // Fire up the music            
            AudioManager.PushMusic(new Filename("Music\\failure.mp3"), true, 1f);
        }

        /// <summary>
        /// Will add a text element
        /// </summary>
        public IScreenItem AddLevelNumber()
        {
            return new TitleText("LabelPlankGreen", $"Defeated", this, TransitionWipeType.FlyIn)
            {
                Layer = 2,
            };
        }

        public IScreenItem AddLessonPlan()
        {
            var returnValue = new LessonPlanButton("LabelPlankGreen", Level, this, 1);

            return returnValue;
        }

        // Adds the defeated widget
        public IScreenItem AddDefeated()
        {
            var returnValue = new RelativeLayout()
            {
                Size = new Vector2(625, 164),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center
            };


            // The plank image is 640x180 inside a 625x164 layout, so it is centered and slightly
            // larger than its container.
            var plankImage = new Image(this.Content.Load<Texture2D>("OrangePlank"))
            {
                Size = new Vector2(640, 180),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                FillRect = true,
                Highlightable = false,
                PulsateOnHighlight = false,
                Layer = 1,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
            };

            returnValue.AddItem(plankImage);

            var outlineText = new OutlineTextBuddy();
            // The label font is 16 points larger than the medium style size.
            outlineText.LoadContent(this.Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize + 16);

            var label = new Label("Defeated", outlineText)
            {
                Highlightable = false,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Layer = 2,
            };
            returnValue.AddItem(label);

            return returnValue;
        }

        public IScreenItem AddBattleButton()
        {
            var returnValue = new PlankButton("GreenPlank", "Retry", this, TransitionWipeType.FlyIn, true, true);
            returnValue.OnClick += OnRetry;
            return returnValue;
        }

        /// <summary>
        /// Add the defeated party image to this screen
        /// </summary>
        void AddDefeatedParty()
        {
            // Placed 128 pixels below the screen center, independent of the stack's layout; its
            // 700x700 size fills the gap reserved by the spacers.
            var defeatedParty = new Image(Content.Load<Texture2D>("DefeatedParty"))
            {
                TransitionObject = new WipeTransitionObject(TransitionWipeType.FlyIn),
                Position = new Point(ResolutionBuddy.Resolution.ScreenArea.Center.X, ResolutionBuddy.Resolution.ScreenArea.Center.Y + 128),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                Size = new Vector2(700),
                FillRect = true
            };
            AddItem(defeatedParty);
        }

        /// <summary>
        /// Retry button will show an ad, then reload the combat screen for this level.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public async void OnRetry(object obj, ClickEventArgs e)
        {
            // Show an interstitial ad
            AdManager.DisplayInterstitialAd();

            // The ad call is not awaited, so loading the combat screen starts immediately. The
            // cast gives null unless the running game is a Game1.
            await (ScreenManager.Game as Game1).LoadCombatScreen(Level);
        }

        /// <summary>
        /// Method to exit the screen
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public async void OnExit(object obj, ClickEventArgs e)
        {
            AdManager.DisplayInterstitialAd();

            // The quest index is read asynchronously from the player repository and resolved to a
            // Quest through the game repository. The quest screen then opens with no special
            // interaction, -1 and null.
            var currentQuestIndex = await PlayerRepo.CurrentQuestIndex();

            Quest currentQuest = GameRepo.QuestByIndex(currentQuestIndex);

            await (ScreenManager.Game as Game1).LoadQuestScreen(currentQuest, QuestScreenInteraction.None, -1, null);
        }
    }
}
