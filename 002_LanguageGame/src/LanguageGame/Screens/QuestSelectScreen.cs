/*
 * Shows a modal quest-selection popup that lists quests as QuestSelectItem rows. When AllQuests is
 * false, the player's current quest index splits the game's quests into available ones, passed
 * true, and unavailable ones, passed false. When AllQuests is true, every quest is passed true.
 * The list sits directly in a centred stack under the title, over a plank background sized from
 * that stack, and the cancel and back buttons exit the screen.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using LanguageGame.Data;
using MenuBuddy;
using InputHelper;
using ResolutionBuddy;
using Elvizo.Analytics;

namespace LanguageGame
{
	public class QuestSelectScreen : WidgetScreen
	{
        private IPlayerRepository                   _playerRepo;
        private IGameRepository                     _gameRepo;

        /// <summary>
        /// Set at construction and read only in AddQuests during LoadContent, so changing it later
        /// does not rebuild the list.
        /// </summary>
        public bool                                 AllQuests { get; set; }
        
        #region Initialization

		public QuestSelectScreen(ContentManager content,
                                 bool allQuests = false)
			: base("QuestSelectScreen", content)
		{
            AllQuests = allQuests;
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;
			Modal = true;
		}

		public async override Task LoadContent()
		{
			await base.LoadContent();

            _gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
            _playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            var analytics = ScreenManager.Game.Services.GetService<IAnalytics>();
            // Skipped when no analytics service is registered, and the call is not awaited.
            analytics?.Screen(ScreenName);

			var verticalStack = new StackLayout
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
				Alignment = StackAlignment.Left,

				Layer = 2f
			};

			var titleLayout = AddTitleText();
			titleLayout.Layer = 2f;
			verticalStack.AddItem(titleLayout);

			// add the spacing
			verticalStack.AddItem(new Shim(0, 16));

            // X is the title-safe centre, so with centred alignment the quest column sits
            // mid-screen.
            var itemStack = new StackLayout(StackAlignment.Left)
			{
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				Position = new Point(Resolution.TitleSafeArea.Center.X, 0)
			};

            // Awaited because the player's quest index is read asynchronously; the repositories
            // must be set before this point.
            await AddQuests(itemStack);
			verticalStack.AddItem(itemStack);

            // some more spacing for the button layout
			verticalStack.AddItem(new Shim(0, 30));

            // The height is taken before the trailing 160 px shim is added, so centring ignores
            // the shim while the background includes it.
            verticalStack.Position = new Point(Resolution.TitleSafeArea.Center.X, (Resolution.TitleSafeArea.Center.Y) - (int)(verticalStack.Rect.Height * 0.5f));
            AddItem(verticalStack);

			verticalStack.AddItem(new Shim(0, 160));

            var plankBackground = new PlankBackground(this, verticalStack.Rect.Height, TransitionWipeType.RightToLeft, "PlainPlankBackground");
            AddItem(plankBackground);

            AddCancelButton().Layer = 20f;
		}

        private async Task AddQuests(StackLayout itemStack)
		{

            // Available quests are added before unavailable ones, so the rows passed true come
            // first.
            if (!AllQuests)
            {
                var questIndex = await _playerRepo.CurrentQuestIndex();
                foreach (var quest in _gameRepo.AvailableQuests(questIndex))
                {
                    var item = new QuestSelectItem(quest, this, TransitionWipeType.RightToLeft, true);
                    itemStack.AddItem(item);
                }
                foreach (var quest in _gameRepo.UnavailableQuests(questIndex))
                {
                    var item = new QuestSelectItem(quest, this, TransitionWipeType.RightToLeft, false);
                    itemStack.AddItem(item);
                }
            }
            else
            {
                // Lists every quest regardless of the player's progress.
                foreach (var quest in _gameRepo.AllQuests())
                {
                    var item = new QuestSelectItem(quest, this, TransitionWipeType.RightToLeft, true);
                    itemStack.AddItem(item);
                }
            }
		}
		#endregion

		#region Update & Draw
		/// <summary>
		/// The fade is drawn before base.Draw, so it stays behind this screen's widgets.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			// start the screen
			ScreenManager.SpriteBatchBegin();

			// Fade the popup alpha during transitions.
			FadeBackground();

			// end the screen
			ScreenManager.SpriteBatchEnd();

			base.Draw(gameTime);
		}
		#endregion
        private MenuBuddy.ILayout AddTitleText()
        {
            var title = new TitleText("LabelPlankBlue",
                                     "Select Quest",
                                     this,
                                     TransitionWipeType.RightToLeft);
            return title;
        }

		public override bool OnBackButton()
		{
			ExitScreen();
			return true;
		}
    }
}
