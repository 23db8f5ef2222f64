/*
 * A centered 580 by 140 paper button that shows a language's name. Clicking it makes that language
 * the player's current one.
 */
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

			this.AddBackgroundAndLabel(screen, "Paper", new Vector2(600, 120), language.LanguageName, transition, new Color(new Vector3(0.2f, 0.2f, 0.2f)));
			OnClick += LanguageSelectItem_OnClick;
		}

		private async void LanguageSelectItem_OnClick(object sender, ClickEventArgs e)
		{			
			// Reads the stored current-language record, sets its language id and writes the record
			// back asynchronously. The language's Id must have a value, or .Value throws.
			var currLang = _playerRepo.CurrentLanguage();
			currLang.CurrentLanguageId = _language.Id.Value;
			await _playerRepo.CurrentLanguage(currLang);
		}
	}
}
