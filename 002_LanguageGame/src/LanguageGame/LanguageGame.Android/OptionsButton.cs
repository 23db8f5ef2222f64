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
			AddItem(new Image(screen.Content.Load<Texture2D>("LabelPlankBlue"))
			{
				Size = Size,
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				FillRect = true,
				Highlightable = false,
				PulsateOnHighlight = false,
				Layer = 1
			});
			AddItem(new Label("Options", screen.Content)
			{
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				Highlightable = false,
				Layer = 2
			});
			OnClick += OptionsButton_OnClick;
		}

		private async void OptionsButton_OnClick(object sender, ClickEventArgs e)
		{
			await _screen.ScreenManager.AddScreen(new OptionsScreen(_screen.Content));
		}		
	}
}
