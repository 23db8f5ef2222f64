using System;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using InputHelper;

namespace LanguageGame
{
	public class OptionsButton : RelativeLayoutButton
	{
		IScreen _screen	= null;

		private async void ItemShopButton_OnClick(object sender, ClickEventArgs e)
		{
			await _screen.ScreenManager.AddScreen(new OptionsScreen(_screen.Content));
		}		
	}
}
