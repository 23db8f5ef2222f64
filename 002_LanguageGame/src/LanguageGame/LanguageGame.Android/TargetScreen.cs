/*
 * Shows a bouncing down arrow over each target combatant, using the combat camera to turn each
 * one's world position into screen space. Each arrow sits 156 pixels above its character and flies
 * in from 32 pixels above it. The arrows are not highlightable, so this screen only marks targets
 * and offers no choice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using GameTimer;
using InputHelper;
using MenuBuddy.Transitions;
using MatrixExtensions;

namespace LanguageGame
{
	public class TargetScreen : WidgetScreen
	{
		private List<Combatant> Targets { get; set; } = null;
		private CombatScreen CombatScreen { get; set; } = null;

		public TargetScreen(List<Combatant> targets, CombatScreen combatScreen, Microsoft.Xna.Framework.Content.ContentManager content) : base(nameof(TargetScreen), content)
		{
			Targets = targets;
			CombatScreen = combatScreen;
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();			

			foreach(var target in Targets)
			{
				var charPos = CombatScreen.Engine.Renderer.Camera.TranslationMatrix.Multiply(target.Character.Character.Position);
				// Screen Y grows downward, so subtracting 156 places the arrow above the
				// character.
				var pos = new Vector2(charPos.X, charPos.Y - 156);

				AddItem(new BouncyImage(Content.Load<Texture2D>("ArrowDown"))
				{
					BounceDirection = new Vector2(0, -80),
					Position = pos.ToPoint(),
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Center,
					Layer = 2,
					Size = new Vector2(128, 92),
					FillRect = true,
					TransitionObject = new PointTransitionObject(new Vector2(charPos.X, charPos.Y - 32)),
					FillColor = new Color(1, 1, 1, .6f),
					Highlightable = false,
					AlwaysPulsate = false
				});
			}
		}
	}
}
