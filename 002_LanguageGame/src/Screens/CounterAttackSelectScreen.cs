/*
 * Reuses the item selection screen with a counter-attack title; OnlyAttackItems stays false, so
 * every usable item is still listed.
 */
using FontBuddyLib;
using HadoukInput;
using InputHelper;
using LanguageGame.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using PlayFabBuddy.Economy;
using MenuBuddy;

namespace LanguageGame
{
    public class CounterAttackSelectScreen : ItemSelectScreen
    {
        public CounterAttackSelectScreen(Combatant player, CombatScreen combatScreen, ContentManager content) : base(player, combatScreen, content, "Select a counter-attack")
        {
        }
    }
}
