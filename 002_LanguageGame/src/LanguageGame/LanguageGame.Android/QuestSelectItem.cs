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
			AddItem(new Label(quest.Name, screen.Content)
			{
				TransitionObject = new WipeTransitionObject(transition),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Center,
				TextColor = new Color(new Vector3(0.2f, 0.2f, 0.2f)),
				Highlightable = false,
				Layer = 2
			});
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
			var game = _screen.ScreenManager.Game as Game1;

			await game.LoadQuestScreen(_quest,	QuestScreenInteraction.SelectQuest);
		}
	}
}
