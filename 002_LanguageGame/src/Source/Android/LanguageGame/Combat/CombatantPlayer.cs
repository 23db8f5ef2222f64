/*
 * Human-controlled combatant. Each selection pushes a menu screen onto the combat screen's manager
 * and relays that screen's event through the base On* helpers, so the choice arrives later, once
 * the player acts on the menu. The sprite is flipped at construction and again after Start. The
 * life bar art, size and near-death threshold depend on the party slot.
 */
using System.Collections.Generic;
using RenderBuddy;
using GameDonkeyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.IO.IsolatedStorage;
using FilenameBuddy;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using ResolutionBuddy;
using HadoukInput;
using LifeBarBuddy;
using MatrixExtensions;
using ToastBuddyLib;

namespace LanguageGame
{
    public class CombatantPlayer : Combatant
    {
        public CombatantPlayer(PlayerQueue character, CombatParty party, PartyPosition partyIndex, Vector2 position, CombatScreen screen)
            : base(character, party, partyIndex, position, screen)
        {
            character.Character.Flip = true;
        }

        /// <summary>
        /// This stays 0 until it is assigned. It is the weight that monster target selection reads.
        /// </summary>
        private float _weight;
        public override float Weight
        {
            get => _weight;
            set => _weight = value;
        }

        /// <summary>
        /// The flip is applied again after base.Start calls Character.Reset.
        /// </summary>
        public override void Start()
        {
            base.Start();
            Character.Character.Flip = true;
        }

        /// <summary>
        /// In the top slot the bar is 67x179 with three hearts and is near death at 45%. Other
        /// slots use 96x173 scaled to 67x121, two hearts and 75%. The negative x offset places the
        /// bar to the left of the character.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            LifeBarOffset = new Vector2(-130, 128);
            var avatarSize = new Vector2(96, PartyIndex == PartyPosition.Top ? 256 : 173);
            avatarSize *= 0.7f;

            var border = PartyIndex == PartyPosition.Top ? "3heartBorder.png" : "2heartBorder.png";
            var meter = PartyIndex == PartyPosition.Top ? "3heartMeter.png" : "2heartMeter.png";
            var meterGradient = PartyIndex == PartyPosition.Top ? "3heartGradient.png" : "2heartGradient.png"; 
            var home = new Rectangle((int)LifeBarOffset.X, (int)LifeBarOffset.Y, (int)avatarSize.X, (int)avatarSize.Y);

            LifeBar = new LifeBar(MaxHealth, content, border, meter, meterGradient, home) {IsVisible = false};
            LifeBar.NearDeathPercentage = PartyIndex == PartyPosition.Top ? .45f : .75f;
        }

        public override void SelectAction()
        {
            var actionScreen = new ActionSelectionScreen(this, CombatScreen, CombatScreen.Content);
            // The handler forwards only the action type, re-raising it with this combatant as the
            // sender.
            actionScreen.CombatActionSelected += (obj, e) => OnActionSelected(e.CombatActionType);

            CombatScreen.ScreenManager.AddScreen(actionScreen, null);
        }

        public override void SelectItem(CombatAction combatAction)
        {
            var itemScreen = new ItemSelectScreen(this, CombatScreen, CombatScreen.Content, "Select an item");
            // The screen's event arguments are passed on unchanged.
            itemScreen.ItemSelected += (obj, e) => OnItemSelected(e);

            CombatScreen.ScreenManager.AddScreen(itemScreen, null);
        }

        public override void SelectTarget(CombatAction combatAction, CombatEngine combat, List<Combatant> possibleTargets)
        {
            var targetScreen = new TargetSelectScreen(this, CombatScreen, combatAction, possibleTargets, CombatScreen.Content);
            // The event arguments from the target screen are passed on as they are. The candidate
            // list and action are handed to the screen, not used here.
            targetScreen.TargetSelected += (obj, e) => OnTargetSelected(e);

            CombatScreen.ScreenManager.AddScreen(targetScreen, null);
        }
    }
}
