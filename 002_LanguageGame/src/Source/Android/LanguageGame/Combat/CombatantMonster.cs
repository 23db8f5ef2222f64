/*
 * Computer-controlled combatant. It always chooses Attack, never raises an item event, and picks
 * its target at random weighted by each candidate's Weight. Its life bar size, heart art and
 * offset depend on whether it is a regular enemy, a boss or a final boss.
 */
using System.Collections.Generic;
using RenderBuddy;
using GameDonkeyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using ResolutionBuddy;
using HadoukInput;
using LifeBarBuddy;
using MatrixExtensions;
using ToastBuddyLib;
using ClutchPlayBuddy;
using WeightedRandomizer;

namespace LanguageGame
{
    public class CombatantMonster : Combatant
    {
        /// <summary>
        /// A single bag is reused and cleared on each SelectTarget, so choices from earlier turns
        /// never carry over.
        /// </summary>
        private WeightedBag<Combatant> TargetChooser { get; set; }

        public CombatantMonster(PlayerQueue character, CombatParty party, PartyPosition partyIndex, Vector2 position, CombatScreen screen, bool isBoss, bool isFinalBoss)
            : base(character, party, partyIndex, position, screen)
        {
            IsBoss = isBoss;
            IsFinalBoss = isFinalBoss;

            TargetChooser = new WeightedBag<Combatant>();
        }

        private bool IsBoss { get; set; }
        private bool IsFinalBoss { get; set; }

        /// <summary>
        /// The base size 96x256 is scaled by 0.7 to 67.2x179.2. A final boss triples the height to
        /// 537.6, which becomes 537 in the rectangle, and moves the offset y from 64 to 256. A boss
        /// doubles the height to 358 and uses an offset y of 192. The bar starts hidden.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            LifeBarOffset = new Vector2(150, 64);
            var avatarSize = new Vector2(96, 256);
            avatarSize *= 0.7f;

            var border = "3heartBorder.png";
            var meter = "3heartMeter.png";
            var meterGradient = "3heartGradient.png";
            if (IsFinalBoss)
            {
                avatarSize = new Vector2(avatarSize.X, avatarSize.Y * 3);
                border = "9heartBorder.png";
                meter = "9heartMeter.png";
                meterGradient = "9heartGradient.png";
                LifeBarOffset = new Vector2(LifeBarOffset.X, LifeBarOffset.Y * 4);
            }
            else if (IsBoss)
            {
                avatarSize = new Vector2(avatarSize.X, avatarSize.Y * 2);
                border = "6heartBorder.png";
                meter = "6heartMeter.png";
                meterGradient = "6heartGradient.png";
                LifeBarOffset = new Vector2(LifeBarOffset.X, LifeBarOffset.Y * 3);
            }

            var home = new Rectangle((int)LifeBarOffset.X, (int)LifeBarOffset.Y, (int)avatarSize.X, (int)avatarSize.Y);

            LifeBar = new LifeBar(MaxHealth, content, border, meter, meterGradient, home) {IsVisible = false};
        }

        /// <summary>
        /// The choice is raised at once, inside the call, unlike a menu-driven selection.
        /// </summary>
        public override void SelectAction()
        {
            OnActionSelected(CombatActionType.Attack);
        }

        public override void SelectItem(CombatAction combatAction)
        {
        }

        /// <summary>
        /// Each candidate's chance is its weight over the total. For example, weights of 1 and 3
        /// pick the second about three times in four. The listener receives the chosen PartyIndex
        /// rather than the combatant.
        /// </summary>
        public override void SelectTarget(CombatAction combatAction, CombatEngine combat, List<Combatant> possibleTargets)
        {
            TargetChooser.Clear();

            foreach (var target in possibleTargets)
            {
                TargetChooser.AddItem(target, target.Weight);
            }

            var chosen = TargetChooser.NextItem();

            OnTargetSelected(new TargetSelectedEventArgs(chosen.PartyIndex));
        }
    }
}
