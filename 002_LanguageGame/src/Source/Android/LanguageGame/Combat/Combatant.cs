/*
 * Abstract base for one side's fighter in a battle: it wraps the queued character, keeps health
 * clamped to MaxHealth, and owns a life bar plus the on-screen meter that shows it. Subclasses
 * decide how an action, item and target are chosen, and report the choice through the protected
 * On* helpers, which raise the public events. LifeBar is only assigned in a subclass's
 * LoadContent, so LoadContent must run before Damage, Heal, Update, DrawMeter or DisplayLifeBar.
 * MaxHealth must be set before LoadContent, which passes it to the life bar, and before Health is
 * assigned.
 */
using GameDonkeyLib;
using GameTimer;
using HadoukInput;
using LifeBarBuddy;
using MatrixExtensions;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using RenderBuddy;
using ResolutionBuddy;
using System;
using System.Collections.Generic;
using System.Linq;
using LifeBar = LifeBarBuddy.LifeBar;
using CameraBuddy;
using LanguageGameDonkey.SharedProject;
using WeightedRandomizer;

namespace LanguageGame
{
    public abstract class Combatant : IDisposable
    {
        public event EventHandler<CombatActionSelectedEventArgs> CombatActionSelected;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<TargetSelectedEventArgs> TargetSelected;

        public bool IsPlayer => Party.IsPlayer;

        public PlayerQueue Character { get; private set; }
        public CombatParty Party { get; private set; }
        public PartyPosition PartyIndex { get; private set; }

        public string Name => Character.PlayerName;
        public CombatScreen CombatScreen { get; set; }

        private Vector2 _position;
        /// <summary>
        /// The base weight is a fixed 1 and cannot be set. Weighted target selection therefore
        /// treats every combatant that does not override this property equally.
        /// </summary>
        public virtual float Weight
        {
            get
            {
                return 1;
            }
            set
            {
                throw new Exception("Tried to set Combatant.Weight");
            }
        }
        
        protected ILifeBar LifeBar { get; set; }
        protected Vector2 LifeBarOffset { get; set; }
        protected MeterScreen LifeBarScreen { get; set; }

        /// <summary>
        /// The setter writes through to the character's sprite, so Character must already be
        /// assigned. Update pushes the same value again each frame.
        /// </summary>
        public Vector2 Position
        {
            get { return _position; }
            set
            {
                _position = value;
                Character.Character.Position = Position;
            }
        }
        public float MaxHealth { get; set; }

        private float _health;
        /// <summary>
        /// The setter clamps against the current MaxHealth. For example, with MaxHealth 10, health
        /// 8 minus 5 gives 3, and 3 plus 20 gives 10. While MaxHealth is still 0, any assignment
        /// yields 0.
        /// </summary>
        public float Health
        {
            get { return _health; }
            set { _health = Math.Max(0, Math.Min(value, MaxHealth)); }
        }
        public bool IsAlive => Health > 0;
        /// <summary>
        /// Exact float comparison works here because over-healing is clamped to exactly MaxHealth.
        /// </summary>
        public bool IsFullHealth => Health == MaxHealth;

        public abstract void SelectAction();
        public abstract void SelectItem(CombatAction combatAction);
        public abstract void SelectTarget(CombatAction combatAction, CombatEngine combat, List<Combatant> possibleTargets);

        /// <summary>
        /// Health is reduced before the death check, so a lethal hit sends the Killed state message
        /// and closes the meter in the same call. Sparks, streaks and a flare play on every hit.
        /// The streaks move at +1200 on x for player combatants and -1200 for the other side.
        /// </summary>
        public void Damage(IGameDonkey engine, float damage)
        {
            Health -= damage;
            LifeBar.AddDamage(damage);

            if (!IsAlive)
            {
                Character.Character.SendStateMessage(LanguageMessage.Killed.ToString());
                HideLifeBar();
            }

            engine.PlayParticleEffect(DefaultParticleEffect.DamageSparks, Vector2.Zero,
                Character.Character.Position, Color.LightYellow);
            engine.PlayParticleEffect(DefaultParticleEffect.DamageStreaks, new Vector2(IsPlayer ? 1200 : -1200, 0),
                Character.Character.Position, Color.LightYellow);
            engine.Renderer.PointLights.Add(new FlarePointLight(
                new Vector3(Character.Character.Position.X, Character.Character.Position.Y, 15),
                Color.LightYellow, 0.05f, 0, 0.5f, 0.2f, 45, 80, null));
        }

        /// <summary>
        /// A purely visual reaction that leaves health untouched. The burst and the flare are
        /// pushed 400 and 64 units along x, with the sign chosen by side.
        /// </summary>
        public void BlockAttack(IGameDonkey engine)
        {
            engine.PlayParticleEffect(DefaultParticleEffect.PropertyBreak,
                new Vector2(IsPlayer ? 400 : -400, 0),
                Character.Character.Position, new Color(90, 255, 255));
            engine.Renderer.PointLights.Add(new FlarePointLight(
                new Vector3(Character.Character.Position.X + (IsPlayer ? 64 : -64), Character.Character.Position.Y, 15),
                new Color(90, 255, 255), 5, 0.15f, 0.05f, 0.3f, 50, 50, null));
        }
        /// <summary>
        /// The meter is shown again first, which needs HideLifeBar to have cleared the old screen.
        /// Then the character gets the Resurrect state message, and only after that is health
        /// restored.
        /// </summary>
        public void Resurrect(int health)
        {
            DisplayLifeBar(CombatScreen.Renderer.Camera);
            Character.Character.SendStateMessage(LanguageMessage.Resurrect.ToString());
            Heal(health);
        }

        /// <summary>
        /// Health is clamped, but the life bar is given the full requested amount.
        /// </summary>
        public void Heal(int health)
        {
            Health += health;
            LifeBar.Heal(health);
        }

        /// <summary>
        /// Character is assigned before Position because the Position setter writes through
        /// Character.Character.
        /// </summary>
        protected Combatant(PlayerQueue character, CombatParty party, PartyPosition partyIndex, Vector2 position, CombatScreen screen)
        {
            CombatScreen = screen;

            Character = character;
            Party = party;
            PartyIndex = partyIndex;
            Position = position;
        }

        /// <summary>
        /// Dropping all subscribers stops a disposed combatant from calling back into listeners.
        /// </summary>
        public void Dispose()
        {
            CombatActionSelected = null;
            ItemSelected = null;
            TargetSelected = null;
        }

        /// <summary>
        /// Resets the character at the combatant's current Position.
        /// </summary>
        public virtual void Start()
        {
            Character.Reset(Position);
        }
        public virtual void LoadContent(ContentManager content)
        {
        }
        public void Update(GameClock time)
        {
            Character.Character.Position = Position;
            LifeBar.Update(time);
        }

        private void UpdateStartPosition(Vector2 direction)
        {
        }
        /// <summary>
        /// With no subscribers, raising the event does nothing.
        /// </summary>
        protected void OnActionSelected(CombatActionType actionType)
        {
            if (CombatActionSelected != null)
                CombatActionSelected(this, new CombatActionSelectedEventArgs(actionType));
        }

        public void OnItemSelected(ItemSelectedEventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(this, e);
        }

        protected void OnTargetSelected(TargetSelectedEventArgs e)
        {
            if (TargetSelected != null)
                TargetSelected(this, e);
        }

        public void DrawMeter(IMeterRenderer meterRenderer, SpriteBatch spriteBatch)
        {
            LifeBar.Draw(Health, meterRenderer, spriteBatch);
        }

        /// <summary>
        /// The meter is created only when none exists. The combatant's position is mapped to screen
        /// space through the camera, then the life bar offset is added. A bar falling more than 16
        /// pixels past the title-safe edges is pinned there and shrunk to 70%. For example, with a
        /// safe left edge of 32 and a computed x of 0, x becomes 16 and a 67x179 bar becomes
        /// 46x125. The wipe direction depends on the side.
        /// </summary>
        public void DisplayLifeBar(ICamera camera)
        {
            if (LifeBarScreen == null)
            {
                var pt = camera.TranslationMatrix.Multiply(Position);
                var screenPos = new Point((int)(pt.X + LifeBarOffset.X), (int)(pt.Y + LifeBarOffset.Y));
                var size = new Point(LifeBar.Position.Width, LifeBar.Position.Height);

                if (screenPos.X < Resolution.TitleSafeArea.Left - 16)
                {
                    screenPos.X = Resolution.TitleSafeArea.Left - 16;
                    size = new Point((int)(size.X * 0.7f), (int)(size.Y * 0.7f));
                }
                else if (screenPos.X > Resolution.TitleSafeArea.Right + 16)
                {
                    screenPos.X = Resolution.TitleSafeArea.Right + 16;
                    size = new Point((int)(size.X * 0.7f), (int)(size.Y * 0.7f));
                }

                LifeBar.Position = new Rectangle(screenPos.X, screenPos.Y, size.X, size.Y);
                LifeBarScreen = new MeterScreen(LifeBar, new Point(LifeBar.Position.X, LifeBar.Position.Y),
                    IsPlayer ? TransitionWipeType.LeftToRight : TransitionWipeType.RightToLeft, CombatScreen.Content,
                    VerticalAlignment.Middle, HorizontalAlignment.Left);

                CombatScreen.ScreenManager.AddScreen(LifeBarScreen, null);
            }
        }
        /// <summary>
        /// A screen that is already exiting is left alone and stays referenced. Nulling the
        /// reference otherwise lets a later DisplayLifeBar build a fresh meter.
        /// </summary>
        public void HideLifeBar()
        {
            if (LifeBarScreen != null && !LifeBarScreen.IsExiting)
            {
                LifeBarScreen.ExitScreen();
                LifeBarScreen = null;
            }
        }
    }
}
