/*
 * Shows a floating combat label at a fixed position, drawn with a bouncing-number font that is
 * started with the damage amount when the effect is built; the effect counts as dead once that
 * font reports itself dead.
 */
using System.IO.IsolatedStorage;
using GameDonkeyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FontBuddyLib;

namespace LanguageGame
{
    public class CombatEffect
    {
        public Vector2 Position { get; private set; }
        private string Text { get; set; }
        private float Damage { get; set; }
        private BouncyNumbers TextFont { get; set; }

        public bool IsDead => TextFont.IsDead;

        public CombatEffect(
            string text,
            float damage,
            Color outlineColor,
            Vector2 position)
        {
            Text = text;
            Damage = damage;
            TextFont = new BouncyNumbers() {OutlineColor = outlineColor};
            // The font is started with 0 and the damage cast to int, which truncates, so a damage
            // of 12.9 passes 12.
            TextFont.Start(0, (int)damage);
            Position = position;
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameClock time)
        {
            TextFont.Write(Text, Position, Justify.CenterTop, 1, Color.White, spriteBatch, time);
        }
    }
}
