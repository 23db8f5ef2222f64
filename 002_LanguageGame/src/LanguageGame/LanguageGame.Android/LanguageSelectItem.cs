using System;
using MenuBuddy;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using LanguageGame.Data;


namespace LanguageGame
{
	public class LanguageSelectItem : RelativeLayoutButton
	{
		Language _language = null;
		IPlayerRepository _playerRepo = null;

		public LanguageSelectItem(Language language, IScreen screen, TransitionWipeType transition, IPlayerRepository playerRepo)
		{
			_language = language;
			_playerRepo = playerRepo;
			Size = new Vector2(580, 140);
			Horizontal = HorizontalAlignment.Center;
			Vertical = VerticalAlignment.Top;
			TransitionObject = new WipeTransitionObject(transition);

			AddItem(new Image(screen.Content.Load<Texture2D>("Paper"))
			{
				Size = new Vector2(600, 120),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TransitionObject = new WipeTransitionObject(transition),
				FillRect = true,
				Highlightable = false,
				PulsateOnHighlight = false,
				Layer = 1
			});
			AddItem(new Label(language.LanguageName, screen.Content)
			{
				TransitionObject = new WipeTransitionObject(transition),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TextColor = new Color(new Vector3(0.2f, 0.2f, 0.2f)),
				Highlightable = false,
				Layer = 2
			});
			OnClick += LanguageSelectItem_OnClick;
		}

		private async void LanguageSelectItem_OnClick(object sender, ClickEventArgs e)
		{			
			var currLang = _playerRepo.CurrentLanguage();
			currLang.CurrentLanguageId = _language.Id.Value;
			await _playerRepo.CurrentLanguage(currLang);
		}
	}
}
