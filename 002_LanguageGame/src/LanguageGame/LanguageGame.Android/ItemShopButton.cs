/*
 * A 256 by 128 Shop button that opens the item shop through a loading screen when clicked.
 */
using System;
using System.Collections.Generic;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using InputHelper;

namespace LanguageGame
{
	public class ItemShopButton : RelativeLayoutButton
	{
		IScreen _screen	= null;

		public ItemShopButton(IScreen screen)
		{
			_screen = screen;
			Size = new Vector2(256, 128);
			this.AddBackgroundAndLabel(screen, "LabelPlankBlue", Size, "Shop", TransitionWipeType.FlyIn, Color.White);
			OnClick += ItemShopButton_OnClick;
		}

		private async void ItemShopButton_OnClick(object sender, ClickEventArgs e)
		{
			var screens = new List<IScreen>
			{
				new ItemShopScreen(_screen.Content)
			};
			// A HeaderScreen is added only when none is open yet, so the header is not stacked
			// twice. The loading screen then brings up every screen in the list.
			if (_screen.ScreenManager.FindScreens<HeaderScreen>().Count == 0)
			{
				screens.Add(new HeaderScreen(null));
			}
			await MenuBuddy.LoadingScreen.Load(_screen.ScreenManager, screens.ToArray());
		}		
	}
}
