/*
 * Shows three action buttons, attack, item and special, next to the current player and reports a
 * pick through the CombatActionSelected event, leaving the response to subscribers. Icons depend
 * on the player's party position. The special button gets a larger, color-cycling font once the
 * combat engine reports full mana, and a smaller pulsing font otherwise.
 */
using FontBuddyLib;
using HadoukInput;
using InputHelper;
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using MenuBuddy;
namespace LanguageGame
{
    public class ActionSelectionScreen : SelectionScreen, IDisposable
    {
        public event EventHandler<CombatActionSelectedEventArgs> CombatActionSelected;

        public ActionSelectionScreen(CombatantPlayer player, CombatScreen combatScreen, ContentManager content) : base("Action Select Screen", player, combatScreen, content)
        {
        }

        /// <summary>
        /// Clearing the event drops the subscriber references, so a disposed screen no longer
        /// reports selections.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            CombatActionSelected = null;
        }

        /// <summary>
        /// Adds the title and the three buttons after the base content loads. The buttons sit 140
        /// units right of the player at y offsets -128, 0 and +128, in the order attack, item,
        /// special.
        /// </summary>
        public async override Task LoadContent()
        {
            await base.LoadContent();

            // Add the title
            AddTitle("Select an action");

            // Add attack
            AddActionSelection(PlayerPosition + new Vector2(140, -128), CombatActionType.Attack);
            // Add item
            AddActionSelection(PlayerPosition + new Vector2(140, 0), CombatActionType.Item);
            // Add Special
            AddActionSelection(PlayerPosition + new Vector2(140, 128), CombatActionType.SpecialAttack);
        }

        /// <summary>
        /// Picks the icon from the action type and, for attack and special, from the player's party
        /// slot. For example, the Top member gets SwordIcon and FlameSwordIcon and the Bottom
        /// member gets FireballIcon and HeartUp. A slot value outside the three cases leaves the
        /// image name empty.
        /// </summary>
        IButton AddActionSelection(Vector2 position, CombatActionType actionType)
        {
            string imageName = "";
            string actionName = "";
            switch(actionType)
            {
                case CombatActionType.Attack:
                    switch (Player.PartyIndex)
                    {
                        case PartyPosition.Top:
                            imageName = "SwordIcon";
                            break;
                        case PartyPosition.Middle:
                            imageName = "BowIcon";
                            break;
                        case PartyPosition.Bottom:
                            imageName = "FireballIcon";
                            break;
                    }
                    actionName = "Attack";
                    break;
                case CombatActionType.Item:
                    imageName = "PotionIcon";
                    actionName = "Item";
                    break;
                case CombatActionType.SpecialAttack:
                    switch (Player.PartyIndex)
                    {
                        case PartyPosition.Top:
                            imageName = "FlameSwordIcon";
                            break;
                        case PartyPosition.Middle:
                            imageName = "TripleBowIcon";
                            break;
                        case PartyPosition.Bottom:
                            imageName = "HeartUp";
                            break;
                    }
                    actionName = "Special";
                    break;
            }

            IFontBuddy font = CreateFont(actionType, CombatScreen.Combat);
            float fontScale = FontScale(actionType, CombatScreen.Combat);

            IButton button = CreateButtonWithBackgroundAndText(actionName, "IconBackgroundYellow", imageName, true, 96, PlayerPosition, position, font, fontScale); 
            // The click only raises the event; the screen does not close itself here.
            button.OnClick += (object obj, ClickEventArgs e) =>
            {
                // Let subscribers know what was selected
                CombatActionSelected?.Invoke(this, new CombatActionSelectedEventArgs(actionType));
            };
            AddItem(button);
            return button;
        }

        /// <summary>
        /// Mana is checked once, when the button is built, so the chosen font stays the same while
        /// this screen is open.
        /// </summary>
        IFontBuddy CreateFont(CombatActionType actionType, CombatEngine engine)
        {
            if(actionType == CombatActionType.SpecialAttack && engine.IsManaFull)
            {
                // Apply rainbow text instead
                var rainbowFont = new RainbowTextBuddy()
                {
                    RainbowSpeed = 4.5f,
                    Colors = new System.Collections.Generic.List<Color>()
                    {
                        Color.Blue,
                        Color.LightBlue,
                        new Color(0, 123, 167), // Cyan
                    }
                };
                rainbowFont.LoadContent(Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
                return rainbowFont;
            }

            var pulsateFont = new PulsateBuddy()
            {
                PulsateSize = 0.5f,
                ShadowSize = 1
            };
            pulsateFont.LoadContent(Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
            return pulsateFont;
        }

        /// <summary>
        /// Kept in step with CreateFont: 0.8 for the rainbow special font when mana is full, and
        /// 0.5 for every other button.
        /// </summary>
        float FontScale(CombatActionType actionType, CombatEngine engine)
        {
            if(actionType == CombatActionType.SpecialAttack && engine.IsManaFull)
            {
                return 0.8f;
            }

            return 0.5f;
        }
    }
}
