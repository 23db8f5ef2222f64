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

		private async void LanguageSelectItem_OnClick(object sender, ClickEventArgs e)
		{			
			var currLang = _playerRepo.CurrentLanguage();
			currLang.CurrentLanguageId = _language.Id.Value;
			await _playerRepo.CurrentLanguage(currLang);
		}
	}
}
