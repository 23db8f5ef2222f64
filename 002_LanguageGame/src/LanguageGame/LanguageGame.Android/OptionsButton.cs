/*
 * A 256 by 128 Options button whose click pushes an OptionsScreen, using the caller's content
 * manager, onto the screen manager.
 */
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

		public OptionsButton(IScreen screen)
		{
			_screen = screen;
			Size = new Vector2(256, 128);
			this.AddBackgroundAndLabel(screen, "LabelPlankBlue", Size, "Options", TransitionWipeType.FlyIn, Color.White);
			OnClick += OptionsButton_OnClick;
		}

		private async void OptionsButton_OnClick(object sender, ClickEventArgs e)
		{
			await _screen.ScreenManager.AddScreen(new OptionsScreen(_screen.Content));
		}		
	}
}
