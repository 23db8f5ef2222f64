/*
 * Lets the player pick the target of a combat action and reports the pick through TargetSelected.
 * LoadContent titles the menu by whether enemies or allies are targeted. It then adds one pair of
 * buttons for a whole party, or a pair for each possible target. Each pair is an arrow that flies
 * from a character toward the screen's horizontal center, plus an invisible tap area. Both buttons
 * raise the same event, and because CreateButton also exits the screen, any pick closes the menu.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using MenuBuddy;
using Microsoft.Xna.Framework.Graphics;
using InputHelper;
using ResolutionBuddy;
using FontBuddyLib;
using MenuBuddy.Transitions;
using MatrixExtensions;


namespace LanguageGame
{
	public class TargetSelectScreen : SelectionScreen
	{
		public event EventHandler<TargetSelectedEventArgs> TargetSelected;

		private CombatAction CurrentAction { get; set; }
		private List<Combatant> PossibleTargets { get; set; }

		public TargetSelectScreen(CombatantPlayer player, CombatScreen combatScreen, CombatAction currentAction, List<Combatant> possibleTargets, Microsoft.Xna.Framework.Content.ContentManager content) : base("Target Select Screen", player, combatScreen, content)
		{
			CurrentAction = currentAction;
			PossibleTargets = possibleTargets;
		}
		
		public override async Task LoadContent()
		{
			await base.LoadContent();

			this.AddTitle(CurrentAction.TargetEnemies ? "Select a target" : "Select an ally");

			if (CurrentAction.TargetParty)
			{
				var party = CurrentAction.TargetEnemies ? CombatScreen.Combat.Monsters : CombatScreen.Combat.Players;
				AddTargetParty(party);
			}
			else
			{
				foreach(var target in PossibleTargets)
				{
					AddTargetSelection(target);
				}
			}

			if(CurrentAction.CanCancelTargetting)
			{
				var cancelButton = AddCancelButton();
				cancelButton.OnClick += CancelButton_OnClick;
			}
		}

		private void CancelButton_OnClick(object sender, ClickEventArgs e)
		{
			// Cancel is reported as a null position.
			TargetSelected?.Invoke(this, new TargetSelectedEventArgs(position: null));
		}

		private IButton AddTargetParty(CombatParty targetParty)
		{
			var icon = CurrentAction.TargetEnemies ? "ArrowTripleRight" : "ArrowTripleLeft";
			var screenCenter = Resolution.ScreenArea.Center.ToVector2();
			var charPos = CombatScreen.Engine.Renderer.Camera.TranslationMatrix.Multiply(Player.Character.Character.Position);
			var dirButtonPos = new Vector2(screenCenter.X, charPos.Y);
			// The 192 by 320 triple arrow starts at the player's screen position and ends at
			// screen center on the player's row. A 600 by 700 invisible area in the screen's
			// middle makes the same choice. Both buttons report PartyPosition.Top.
			var button = CreateButton(icon, true, new Vector2(192, 320), charPos, dirButtonPos, Color.White);
			button.OnClick += (obj, e) => TargetSelected?.Invoke(this, new TargetSelectedEventArgs(position: PartyPosition.Top));
			AddItem(button);
			var middleButton = CreateButton(string.Empty, false, new Vector2(600, 700), screenCenter, screenCenter, Color.White);
			middleButton.OnClick += (obj, e) => TargetSelected?.Invoke(this, new TargetSelectedEventArgs(position: PartyPosition.Top));
			AddItem(middleButton);
			return button;
		}

		private IButton AddTargetSelection(Combatant combatant)
		{
			var icon = CurrentAction.TargetEnemies ? "ArrowRight" : "ArrowLeft";

			var charPos = CombatScreen.Engine.Renderer.Camera.TranslationMatrix.Multiply(combatant.Character.Character.Position);
			var dirButtonPos = new Vector2(Resolution.ScreenArea.Center.X, charPos.Y);

			// A 156-pixel square arrow flies from the target to screen center on the target's row,
			// and a 196-pixel square invisible area sits over the character itself. Both report
			// the target's PartyIndex.
			var button = CreateButton(icon, true, new Vector2(156), charPos, dirButtonPos, Color.White);
			button.OnClick += (obj, e) => TargetSelected?.Invoke(this, new TargetSelectedEventArgs(position: combatant.PartyIndex));
			AddItem(button);

			var middleButton = CreateButton(string.Empty, false, new Vector2(196), charPos, charPos, Color.White);
			middleButton.OnClick += (obj, e) => TargetSelected?.Invoke(this, new TargetSelectedEventArgs(position: combatant.PartyIndex));
			AddItem(middleButton);
			return button;
		}

		public override bool OnBackButton()
		{
			// Back acts as cancel only when the action allows it. The method returns true either
			// way.
			if (CurrentAction.CanCancelTargetting)
			{
				ExitScreen();
				CancelButton_OnClick(this, new ClickEventArgs());
			}
			return true;
		}
	}

}
