/*
 * Builds a modal dictionary popup for one level. On load it gets the game and player repositories
 * from the game's services, asks DeckManager for that level's deck, and lists one DictionaryItem
 * per card inside a vertical scroll area. The list sits in a centred stack between a title plank
 * and an OK button, over a plank background sized from the stack. The OK button, the cancel button
 * and the back button all simply exit the screen. Draw fades whatever is behind before drawing the
 * widgets.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using LanguageGame.Data;
using MenuBuddy;
using InputHelper;
using ResolutionBuddy;
using FlashCards;

namespace LanguageGame
{
	public class DictionaryScreen : WidgetScreen
	{
		#region Fields

		/// <summary>
		/// Level whose cards are shown; set once in the constructor and read only when the deck is
		/// built in LoadContent.
		/// </summary>
		Level _level;
		IGameRepository _gameRepo;
		IPlayerRepository _playerRepo;
		#endregion

		/// <summary>
		/// Filled in LoadContent, so it is null until the screen has loaded.
		/// </summary>
		public Deck Deck { get; private set; }

		#region Initialization

		public DictionaryScreen(Level level, ContentManager content) : base("DictionaryScreen", content)
		{
			_level = level;
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;
			Modal = true;
		}

        public async override Task LoadContent()
		{
			await base.LoadContent();

			_gameRepo = ScreenManager.Game.Services.GetService<IGameRepository>();
			_playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();

            // A separate content manager rooted at "Content" is used only while the deck is set
            // up, and it is disposed at the end of the using block.
            using (ContentManager content = new ContentManager(ScreenManager.Game.Services, "Content"))
            {
                Deck = DeckManager.SetupQuestions(content, _playerRepo, _gameRepo, _level);
            }

			var mainStack = new StackLayout
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
				Alignment = StackAlignment.Left,

				Layer = 2f
			};

			var titleLayout = AddTitleText();
			titleLayout.Layer = 2f;
			mainStack.AddItem(titleLayout);

			// add the spacing
			mainStack.AddItem(new Shim(0, 16));

			// The scroll area takes the full title-safe width and 58% of its height, so a 1000 px
			// tall area gives 580 px.
			var dictionaryScroller = new ScrollLayout
			{
				Size = new Vector2(Resolution.TitleSafeArea.Width, Resolution.TitleSafeArea.Height * 0.58f),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				// Add a fun transition.
				TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
				ShowHorizontalScrollBars = false
			};

			var itemStack = new StackLayout(StackAlignment.Left)
			{
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				Position = new Point((int)(dictionaryScroller.Size.X / 2.0f), 0)
			};

            foreach (var card in Deck.Cards)
            {
                var cardItem = new DictionaryItem(card, this, TransitionWipeType.RightToLeft);
                itemStack.AddItem(cardItem);
            }

			dictionaryScroller.AddItem(itemStack);
			mainStack.AddItem(dictionaryScroller);

			// some more spacing for the button layout
			mainStack.AddItem(new Shim(0, 30));

			// Create our Ok button!
			mainStack.AddItem(CreateOkButton());

			// Centring uses the stack's height at this point, before the trailing 160 px shim is
			// added below, so that shim does not shift the stack; the background built afterwards
			// does get the taller height.
			mainStack.Position = new Point(Resolution.TitleSafeArea.Center.X, (Resolution.TitleSafeArea.Center.Y) - (int)(mainStack.Rect.Height * 0.5f));
			AddItem(mainStack);

			mainStack.AddItem(new Shim(0, 160));

			var plankBackground = new PlankBackground(this, mainStack.Rect.Height, TransitionWipeType.RightToLeft, "PlainPlankBackground");
			AddItem(plankBackground);

			// Layer 20 keeps the cancel button above the layer-2 content stack.
			AddCancelButton().Layer = 20f;
		}
		#endregion

		#region Update & Draw
		/// <summary>
		/// The fade is drawn in its own sprite batch before base.Draw, so it lies beneath every
		/// widget of this screen.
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
                                     "Dictionary",
                                     this,
                                     TransitionWipeType.RightToLeft);
            return title;
        }

		public IScreenItem CreateOkButton()
		{
			// Create our menu entries.
			PlankButton okButton = new PlankButton("GreenPlank", "OK",
													 this,
													 TransitionWipeType.RightToLeft,
													 true, // pulsate
													 true);

			okButton.OnClick += OnExit;

			return okButton;
		}

		public void OnExit(object obj, ClickEventArgs e)
		{
			this.ExitScreen();
		}

		public override bool OnBackButton()
		{
			ExitScreen();
			return true;
		}
	}
}
