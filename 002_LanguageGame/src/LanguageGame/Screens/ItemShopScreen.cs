/*
 * Shows the shop as a modal screen. On load it fetches the player repository and economy service
 * from Game.Services and reports the screen to analytics when that service exists. It then builds
 * a scrolling column with one ItemShopItem per store item from the economy service, loading each
 * in turn. A faded background is drawn under the widgets, and the back button closes the screen.
 */
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using LanguageGame.Data;
using MenuBuddy;
using PlayFabBuddy.Economy;
using ResolutionBuddy;
using Elvizo.Analytics;

namespace LanguageGame
{
	/// <summary>
	/// Lists the items of the store for the player to buy.
	/// </summary>
	public class ItemShopScreen : WidgetScreen
	{
		/// <summary>
		/// Fetched in LoadContent and handed to every shop item as it loads.
		/// </summary>
		private IPlayerRepository _playerRepo;
		private IPlayFabEconomyService _economy;

		#region Initialization

		public ItemShopScreen(ContentManager content)
			: base("ItemShopScreen", content)
		{
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;
			Modal = true;
		}

		public async override Task LoadContent()
		{
			await base.LoadContent();

			_playerRepo = ScreenManager.Game.Services.GetService<IPlayerRepository>();
			_economy = ScreenManager.Game.Services.GetService<IPlayFabEconomyService>();

			var analytics = ScreenManager.Game.Services.GetService<IAnalytics>();
			// With no IAnalytics registered, GetService gives null and the report is skipped.
			analytics?.Screen(ScreenName);

			var mainStack = new StackLayout
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
				Alignment = StackAlignment.Left,
				Layer = 2f
			};

			var titleLayout = new TitleText("LabelPlankBlue", "Item Shop", this, TransitionWipeType.RightToLeft);
			titleLayout.Layer = 2f;
			mainStack.AddItem(titleLayout);

			// add the spacing
			mainStack.AddItem(new Shim(0, 16));

			var itemScroller = new ScrollLayout
			{
				Size = new Vector2(Resolution.TitleSafeArea.Width, Resolution.TitleSafeArea.Height * 0.68f),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TransitionObject = new WipeTransitionObject(TransitionWipeType.RightToLeft),
			};

			var itemStack = new StackLayout(StackAlignment.Left)
			{
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				Position = new Point((int)(itemScroller.Size.X / 2.0f), 0)
			};

			foreach (var storeItem in await _economy.GetStoreItems())
			{
				var item = new ItemShopItem();
				await item.LoadContentAsync(storeItem, this, TransitionWipeType.RightToLeft, _playerRepo);
				itemStack.AddItem(item);
			}

			itemScroller.AddItem(itemStack);
			mainStack.AddItem(itemScroller);

			// some more spacing for the button layout
			mainStack.AddItem(new Shim(0, 30));

			// The stack is centred on its height at this point; the 160 shim added next does not
			// move it but does lengthen the background below.
			mainStack.Position = new Point(Resolution.TitleSafeArea.Center.X, (Resolution.TitleSafeArea.Center.Y) - (int)(mainStack.Rect.Height * 0.5f));
			AddItem(mainStack);

			mainStack.AddItem(new Shim(0, 160));

			var plankBackground = new PlankBackground(this, mainStack.Rect.Height, TransitionWipeType.RightToLeft, "PlainPlankBackground");
			AddItem(plankBackground);

			// Layer 20 puts the cancel button above the main stack's layer 2.
			AddCancelButton().Layer = 20f;
		}

		#endregion

		#region Update & Draw

		public override void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatchBegin();
			// The background fade gets its own sprite batch before base.Draw, so it lies under the
			// widgets.
			FadeBackground();
			ScreenManager.SpriteBatchEnd();

			base.Draw(gameTime);
		}

		public override bool OnBackButton()
		{
			// Returning true marks the back press as handled.
			ExitScreen();
			return true;
		}

		#endregion
	}
}
