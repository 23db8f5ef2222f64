/*
 * A paper button that names a quest. An available quest opens the quest screen on click; an
 * unavailable one shows a lock instead.
 */
using System;
using MenuBuddy;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LanguageGame.Data;


namespace LanguageGame
{
	public class QuestSelectItem : RelativeLayoutButton
	{
		IScreen _screen = null;
		Quest _quest = null;

		public QuestSelectItem(Quest quest, IScreen screen, TransitionWipeType transition, bool available)
		{
			_screen = screen;
			_quest = quest;
			Size = new Vector2(580, 140);
			Horizontal = HorizontalAlignment.Center;
			Vertical = VerticalAlignment.Top;
			TransitionObject = new WipeTransitionObject(transition);

			this.AddBackgroundAndLabel(screen, "Paper", new Vector2(600, 120), quest.Name, transition, new Color(new Vector3(0.2f, 0.2f, 0.2f)));
			// Only available quests get a click handler. Locked quests get a centered LockShadow
			// image on layer 3 above the label and cannot be clicked.
			if (available)
			{
				OnClick += NavigateToQuest;
			}
			else
			{
				AddItem(new Image(screen.Content.Load<Texture2D>("LockShadow"))
				{
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Center,
					TransitionObject = new WipeTransitionObject(transition),
					Highlightable = false,
					Layer = 3
				});
			}
		}

		private async void NavigateToQuest(object obj, ClickEventArgs e)
		{
			// The running game must be Game1; otherwise the cast yields null and the call on the
			// next line throws.
			var game = _screen.ScreenManager.Game as Game1;

			await game.LoadQuestScreen(_quest,	QuestScreenInteraction.SelectQuest);
		}
	}
}
