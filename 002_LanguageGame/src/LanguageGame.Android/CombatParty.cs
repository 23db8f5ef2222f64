/*
 * Holds one side of a battle, either the player's party or the monsters, and keeps its members'
 * screen slots, turn order and group actions in one place. The constructor builds a
 * CombatantPlayer or CombatantMonster for each queued character, or a single monster in a boss
 * fight, and gives it a fixed slot. ResetPositions and UpdateStartPositions later move members
 * back to those slots, or to the slots shifted toward their own side. A turn index cycles through
 * members through FinishCurrentPartyMemberTurn, and the mana calls forward to the CombatEngine,
 * which also decides the boss layout through IsBoss and IsFinalBoss.
 */
using GameDonkeyLib;
using CameraBuddy;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using LifeBarBuddy;

namespace LanguageGame
{
    public class CombatParty
    {
        #region Properties

        public List<Combatant> PartyMembers { get; private set; }
        public bool IsPlayer { get; private set; }
        private int CurrentPartyMemberIndex { get; set; }
        /// <summary>
        /// Reads the member whose turn it is; the index starts at 0 and only
        /// FinishCurrentPartyMemberTurn moves it, wrapping it back to 0 after the last member.
        /// </summary>
        public Combatant CurrentPartyMember { get { return PartyMembers[CurrentPartyMemberIndex]; } }
        /// <summary>
        /// TrueForAll returns true on an empty list, so a party with no members counts as defeated.
        /// </summary>
        public bool Defeated { get { return PartyMembers.TrueForAll(p => !p.IsAlive); } }
        private CombatEngine CombatEngine { get; set; }
        /// <summary>
        /// True as soon as any one member is not alive, while Defeated needs every member down.
        /// </summary>
        public bool HasDeadPlayers
        {
            get
            {
                foreach(var player in PartyMembers)
                {
                    if (!player.IsAlive)
                        return true;
                }

                return false;
            }
        }
        /// <summary>
        /// True if at least one member reports it is not at full health; dead members are not
        /// skipped.
        /// </summary>
        public bool PlayersAreMissingHealth
        {
            get
            {
                foreach (var player in PartyMembers)
                {
                    if (!player.IsFullHealth)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Slots are indexed by party order, with index 0 on top, 1 in the middle and 2 at the
        /// bottom, matching IndexToPosition, so a party can hold at most three members. Monsters
        /// stand at positive x and players at negative x.
        /// </summary>
        readonly Vector2[] MonsterPositions = new Vector2[] { 
            new Vector2(256, -350),
            new Vector2(256, 0), 
            new Vector2(256, 350)
        };

        readonly Vector2[] PlayerPositions = new Vector2[] {
            new Vector2(-256, -350),
            new Vector2(-256, -32),
            new Vector2(-256, 350)
        };

        /// <summary>
        /// A boss or final boss fights alone, so it gets one fixed spot instead of a slot from the
        /// arrays.
        /// </summary>
        readonly Vector2 BossPosition = new Vector2(386, -128);
        readonly Vector2 FinalBossPosition = new Vector2(820, -64);

        /// <summary>
        /// The distance a party is shifted off its slots during the run-on; players use the negated
        /// vector, so they are pushed left and monsters right.
        /// </summary>
        readonly Vector2 RunDirection = new Vector2(800, 0);

        #endregion

        #region Initialization

        /// <summary>
        /// In a boss fight only characters[0] is used and it gets the Middle party position,
        /// whatever else the list holds; otherwise character i takes slot i, so the list must have
        /// at most three entries.
        /// </summary>
        public CombatParty(List<PlayerQueue> characters, bool isPlayer, CombatScreen screen, CombatEngine combatEngine)
        {
            CombatEngine = combatEngine;
            PartyMembers = new List<Combatant>();
            IsPlayer = isPlayer;

            if (!IsPlayer && (combatEngine.IsBoss || combatEngine.IsFinalBoss))
            {
                PartyMembers.Add(new CombatantMonster(characters[0], this, PartyPosition.Middle, combatEngine.IsFinalBoss ? FinalBossPosition : BossPosition, screen, combatEngine.IsBoss, combatEngine.IsFinalBoss));
            }
            else
            {
                for (int i = 0; i < characters.Count; ++i)
                {
                    if (IsPlayer)
                    {
                        PartyMembers.Add(new CombatantPlayer(characters[i], this, IndexToPosition(i), PlayerPositions[i], screen));
                    }
                    else
                    {
                        PartyMembers.Add(new CombatantMonster(characters[i], this, IndexToPosition(i), MonsterPositions[i], screen, combatEngine.IsBoss, combatEngine.IsFinalBoss));
                    }
                }
            }
        }

        public void LoadContent(ContentManager content)
        {
            foreach(var combatant in PartyMembers)
            {
                combatant.LoadContent(content);
            }
        }

        /// <summary>
        /// Sends each character the Init state message, then snaps it back to its home slot,
        /// choosing the boss spots the same way the constructor does.
        /// </summary>
        public void ResetPositions()
        {
            for (int i = 0; i < PartyMembers.Count; ++i)
            {
                PartyMembers[i].Character.Character.SendStateMessage(EMessage.Init.ToString());

                if(IsPlayer)
                {
                    PartyMembers[i].Position = PlayerPositions[i];
                }
                else
                {
                    if (CombatEngine.IsFinalBoss)
                    {
                        PartyMembers[i].Position = FinalBossPosition;
                    }
                    else if(CombatEngine.IsBoss)
                    {
                        PartyMembers[i].Position = BossPosition;
                    }
                    else
                    {
                        PartyMembers[i].Position = MonsterPositions[i];
                    }
                }
            }
        }

        /// <summary>
        /// Any index of 2 or more maps to Bottom.
        /// </summary>
        private static PartyPosition IndexToPosition(int index)
        {
            switch (index)
            {
                case 0:
                    return PartyPosition.Top;
                case 1:
                    return PartyPosition.Middle;
                default:
                    return PartyPosition.Bottom;
            }
        }

        #endregion

        #region Updates

        public void Start()
        {
            foreach (var player in PartyMembers)
            {
                player.Start();
            }
        }

        public void AddMeters(ICamera camera)
        {
            foreach (var player in PartyMembers)
            {
                player.DisplayLifeBar(camera);
            }
        }

        public void RemoveMeters()
        {
            foreach (var player in PartyMembers)
            {
                player.HideLifeBar();
            }
        }

        public void Update(GameClock time)
        {
            for (int i = 0; i < PartyMembers.Count; ++i)
            {
                PartyMembers[i].Update(time);
            }
        }

        /// <summary>
        /// Places each member at its home slot plus an offset scaled by the timer's Lerp. For
        /// example, with Lerp 0.5 the player at index 1 sits at (-256 - 400, -32) = (-656, -32) and
        /// a normal monster at index 1 sits at (656, 0); at Lerp 0 everyone stands exactly on their
        /// slot.
        /// </summary>
        public void UpdateStartPositions(CountdownTimer timer)
        {
            Vector2 offset = IsPlayer ? RunDirection * -1 : RunDirection;
            offset *= timer.Lerp;

            for (int i = 0; i < PartyMembers.Count; ++i)
            {
                if (IsPlayer)
                {
                    PartyMembers[i].Position = PlayerPositions[i] + offset;
                }
                else
                {
                    if (CombatEngine.IsFinalBoss)
                    {
                        PartyMembers[i].Position = FinalBossPosition + offset;
                    }
                    else if (CombatEngine.IsBoss)
                    {
                        PartyMembers[i].Position = BossPosition + offset;
                    }
                    else
                    {
                        PartyMembers[i].Position = MonsterPositions[i] + offset;
                    }
                }
            }
        }

        /// <summary>
        /// Advances to the next member and wraps to 0 after the last one; dead members are not
        /// skipped here.
        /// </summary>
        public void FinishCurrentPartyMemberTurn()
        {
            ++CurrentPartyMemberIndex;
            if(CurrentPartyMemberIndex >= PartyMembers.Count)
            {
                CurrentPartyMemberIndex = 0;
            }
        }

        /// <summary>
        /// Mana is held by the CombatEngine rather than by the party, so these three calls only
        /// forward to it.
        /// </summary>
        public void AddMana()
        {
            CombatEngine.AddMana();
        }

        public void UseMana()
        {
            CombatEngine.UseMana();
        }

        public void EmptyMana()
        {
            CombatEngine.EmptyMana();
        }

        #endregion

        #region Drawing

        public void DrawMeters(IMeterRenderer meterRenderer, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < PartyMembers.Count; ++i)
            {
                PartyMembers[i].DrawMeter(meterRenderer, spriteBatch);
            }
        }

        /// <summary>
        /// Applies 10000 damage to each member through the given engine, whether or not it is still
        /// alive.
        /// </summary>
        public void KillAllPlayers(IGameDonkey engine)
        {
            foreach (var player in PartyMembers)
            {
                player.Damage(engine, 10000);
            }
        }

        /// <summary>
        /// Sends the Won language message to every member's character, alive or dead.
        /// </summary>
        public void Win()
        {
            foreach(var player in PartyMembers)
            {
                player.Character.Character.SendStateMessage(LanguageGameDonkey.SharedProject.LanguageMessage.Won.ToString());
            }
        }

        #endregion
    }
}
