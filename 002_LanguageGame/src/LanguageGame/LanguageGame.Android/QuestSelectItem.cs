using System;
using MenuBuddy;
using InputHelper;
using Microsoft.Xna.Framework;
using LanguageGame.Data;


namespace LanguageGame
{
	public class QuestSelectItem : RelativeLayoutButton
	{
		IScreen _screen = null;
		Quest _quest = null;

		private async void NavigateToQuest(object obj, ClickEventArgs e)
		{
			var game = _screen.ScreenManager.Game as Game1;

			await game.LoadQuestScreen(_quest,	QuestScreenInteraction.SelectQuest);
		}
	}
}
