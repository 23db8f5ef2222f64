/*
 * Runs a turn-based fight between a fixed player party and a level's monster party, tracks the
 * quiz score and a mana meter. A CombatStateMachine drives the fight: its change and reset events
 * call OnStateChange, which runs the old state's End handler and the new state's Start handler,
 * and each frame Update calls the Update handler of the current state. Choosing a turn is
 * event-driven: the current combatant raises CombatActionSelected, then ItemSelected or
 * TargetSelected, and each handler unsubscribes itself and sends a message to the state machine.
 * One DelayTimer is shared by every state, both as a phase countdown and as a short pause after a
 * refused choice.
 */
using AudioBuddy;
using ClutchPlayBuddy;
using FilenameBuddy;
using FlashCards;
using GameDonkeyLib;
using GameTimer;
using LanguageGame.Analytics;
using LanguageGame.Data;
using LanguageGameDonkey.SharedProject;
using LifeBarBuddy;
using MenuBuddy;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MonogameScreenTools;
using ResolutionBuddy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ToastBuddyLib;

namespace LanguageGame
{
    public class CombatEngine
    {
        const float TotalDelay = 1.0f;

        /// <summary>
        /// Game repository taken from the game's services in the constructor. It is used for boss
        /// checks, the level's monster list and the language lookup on a win.
        /// </summary>
        IGameRepository _gameRepo;
        /// <summary>
        /// Ceiling for Mana and the capacity given to the SuperBar. Mana only moves in steps of 100
        /// from zero, so five AddMana calls fill it.
        /// </summary>
        public const float MaxMana = 500f;
        /// <summary>
        /// Counters raised by OnQuestionAnswered and read by FinalScore to grade the level.
        /// </summary>
        int _totalQuestions, _correctAnswers;

        CombatScreen CombatScreen { get; set; }
        /// <summary>
        /// Forwards to the combat screen's engine on each read instead of keeping its own
        /// reference.
        /// </summary>
        public IGameDonkey Engine 
        {
            get
            {
                return CombatScreen.Engine;
            }
        }
        /// <summary>
        /// Advanced from the frame's GameTime at the top of Update. DelayTimer, both parties and
        /// the current action are all updated against this clock rather than against raw GameTime.
        /// </summary>
        GameClock CombatTimer { get; set; }
        public CombatParty Players { get; private set; }
        public CombatParty Monsters { get; private set; }

        #region Meters
        /// <summary>
        /// Created when the run-onto-screen phase ends and exited by RemoveMeters before the win or
        /// lose screens.
        /// </summary>
        MeterScreen ManaScreen { get; set; }
        List<CombatEffect> CombatEffects { get; set; }
        #endregion

        #region Combat State Machine
        public CombatStateMachine States { get; set; }
        /// <summary>
        /// Restarted with its own duration by several Start handlers. The selection states also arm
        /// it for one second after showing a refusal toast, and their Update handlers send Back
        /// when it runs out.
        /// </summary>
        CountdownTimer DelayTimer { get; set; }
        public FlashCards.Deck Deck { get; private set; }
        /// <summary>
        /// True while the player party acts. NextCharacter flips it after each action delay, so the
        /// two sides alternate turns.
        /// </summary>
        public bool PlayerTurn { get; private set; }
        /// <summary>
        /// True once either party is defeated. StartSelectAction checks it first so its loop over
        /// dead characters never runs once a side is out.
        /// </summary>
        bool CombatOver
        {
            get
            {
                return Players.Defeated || Monsters.Defeated;
            }
        }
        CombatAction CurrentAction { get; set; }
        /// <summary>
        /// Picks the acting party from PlayerTurn, so flipping PlayerTurn also changes
        /// CurrentCombatant.
        /// </summary>
        CombatParty CurrentCombatParty
        {
            get
            {
                if (PlayerTurn)
                    return Players;
                else
                    return Monsters;
            }
        }
        Combatant CurrentCombatant
        {
            get
            {
                return CurrentCombatParty.CurrentPartyMember;
            }
        }
        /// <summary>
        /// Used by StartSelectAction to skip over fallen combatants before asking for an action.
        /// </summary>
        bool IsCurrentCharacterDead
        {
            get
            {
                return !CurrentCombatant.IsAlive;
            }
        }
        #endregion

        public IPlayerRepository PlayerRepo { get; set; }
        public IToastBuddy Toast
        { get; set; }

        /// <summary>
        /// Screen that shows the chosen targets. OnTargetSelected adds it, and leaving
        /// PerformAction exits it through ExitTargetScreen.
        /// </summary>
        MenuBuddy.IScreen TargetScreen { get; set; }

        #region Mana

        /// <summary>
        /// Gameplay value that mirrors ManaBar. Only AddMana, UseMana and EmptyMana change it.
        /// </summary>
        public float Mana { get; private set; }
        
        public ISuperBar ManaBar { get; set; }
        /// <summary>
        /// StartSelectTarget requires this before a special attack can pick a target.
        /// </summary>
        public bool IsManaFull
        {
            get
            {
                return (this.Mana >= CombatEngine.MaxMana);
            }
        }

        /// <summary>
        /// Public access to the question counter that OnQuestionAnswered raises.
        /// </summary>
        public int TotalQuestions
        {
            get
            {
                return this._totalQuestions;
            }
            set
            {
                this._totalQuestions = value;
            }
        }
        public int CorrectAnswers
        {
            get
            {
                return this._correctAnswers;
            }
            set
            {
                this._correctAnswers = value;
            }
        }

        GameAnalytics Analytics { get; set; }
        #endregion

        public bool IsBoss { get; private set; }
        public bool IsFinalBoss { get; private set; }

        #region Sounds

        /// <summary>
        /// Played by AddMana on the step that brings Mana to MaxMana.
        /// </summary>
        SoundEffect ManaBarFullSound { get; set; }
        #endregion Sounds

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public CombatEngine(CombatScreen combatScreen, GameAnalytics analytics)
        {
            // Any exception during setup is shown on an ErrorScreen instead of propagating. The
            // engine may then be left without parties, which Update guards against.
            try
            {
                //initialize
                Analytics = analytics;
                _totalQuestions = 0;
                _correctAnswers = 0;

                CombatScreen = combatScreen;
                // The services are looked up first because the boss checks and the deck and party
                // setup below use them.
                _gameRepo = CombatScreen.ScreenManager.Game.Services.GetService<IGameRepository>();
                PlayerRepo = CombatScreen.ScreenManager.Game.Services.GetService<IPlayerRepository>();
                Toast = CombatScreen.ScreenManager.Game.Services.GetService<IToastBuddy>();
                IsBoss = _gameRepo.IsBossLevel(combatScreen.Level);
                IsFinalBoss = _gameRepo.IsFinalBossLevel(combatScreen.Level);

                CombatEffects = new List<CombatEffect>();

                CombatTimer = new GameClock();
                DelayTimer = new CountdownTimer();
                States = new CombatStateMachine();
                // Both events use the same handler, so a reset also ends the old state and starts
                // the new one.
                States.ResetEvent += OnStateChange;
                States.StateChangedEvent += OnStateChange;
                // Arms the 1.5 second entry countdown that UpdateRunOntoScreen watches while the
                // parties move into place.
                StartRunOntoScreen();
                this.PlayerTurn = true;

                // A temporary ContentManager rooted at "Content" reads the deck and character
                // data. The using block disposes it once both parties are built.
                using (ContentManager contentManager = new ContentManager(this.CombatScreen.ScreenManager.Game.Services, "Content"))
                {
                    // The deck is built from the player and game repositories for this level
                    // before either party is set up.
                    this.Deck = DeckManager.SetupQuestions(contentManager, this.PlayerRepo, this._gameRepo, this.CombatScreen.Level);
                    this.SetupPlayerParty(contentManager);
                    this.SetupMonsterParty(contentManager);
                }

                // Party assets load through the screen's own content manager, which outlives the
                // temporary one above.
                this.Players.LoadContent(combatScreen.Content);
                this.Monsters.LoadContent(combatScreen.Content);

                // The bar holds MaxMana and starts hidden. Its textures and 480x100 rectangle come
                // from the screen's content.
                var manaBar = new SuperBar(MaxMana, combatScreen.Content,
                    "EnergyMeterBorder.png", "EnergyMeterMask.png", "EnergyMeterGradient.png",
                    new Microsoft.Xna.Framework.Rectangle(0, 0, 480, 100));
                manaBar.IsVisible = false;
                // Sets how hard the bar shakes when ManaBar.Nope() is called for a special attack
                // without enough mana.
                manaBar.NopeShakeScale = 25f;
                this.ManaBar = manaBar;

                ManaBarFullSound = combatScreen.Content.Load<SoundEffect>("Sounds\\Mana Bar Full");
            }
            catch (Exception ex)
            {
                // Reports the failure on screen. The constructor still returns normally.
                CombatScreen.ScreenManager.AddScreen(new ErrorScreen(ex));
            }
        }
        /// <summary>
        /// Builds the three heroes, with the wizard tinted blue. The stat lines below index
        /// PartyMembers, so they rely on the party keeping the order of the queues: 0 knight, 1
        /// archer, 2 wizard.
        /// </summary>
        void SetupPlayerParty(ContentManager xmlContent)
        {
            List<PlayerQueue> characterQueues = new List<PlayerQueue>();
            characterQueues.Add(LoadPlayerQueue("knight", new Filename(@"Monsters\Knight\Knight_Data.xml"), xmlContent, Microsoft.Xna.Framework.Color.White));
            characterQueues.Add(LoadPlayerQueue("archer", new Filename(@"Monsters\Archer\Archer_Data.xml"), xmlContent, Microsoft.Xna.Framework.Color.White));
            characterQueues.Add(LoadPlayerQueue("wizard", new Filename(@"Monsters\Wizard\Wizard_Data.xml"), xmlContent, new Microsoft.Xna.Framework.Color(55, 155, 240)));

            this.Players = new CombatParty(characterQueues, true, CombatScreen, this);

            // MaxHealth and Health are set to the same values, so each hero starts at full health.
            this.Players.PartyMembers[0].MaxHealth = 300;
            this.Players.PartyMembers[1].MaxHealth = 200;
            this.Players.PartyMembers[2].MaxHealth = 200;

            this.Players.PartyMembers[0].Health = 300;
            this.Players.PartyMembers[1].Health = 200;
            this.Players.PartyMembers[2].Health = 200;

            this.Players.PartyMembers[0].Weight = 55;
            this.Players.PartyMembers[1].Weight = 30;
            this.Players.PartyMembers[2].Weight = 25;
        }

        /// <summary>
        /// Builds the monster party from the level's LevelMonster list. Each entry's MonsterId is
        /// resolved to a Monster for its name and data resource path.
        /// </summary>
        void SetupMonsterParty(ContentManager xmlContent)
        {
            List<LevelMonster> levelMonsters = this._gameRepo.LevelMonsters(this.CombatScreen.Level.Id.Value);
            List<PlayerQueue> characterQueues = new List<PlayerQueue>();
            foreach (LevelMonster levelMonster in levelMonsters)
            {
                Monster monster = this._gameRepo.Monster(levelMonster.MonsterId);
                characterQueues.Add(LoadPlayerQueue(monster.Name, new Filename(monster.MonsterResource), xmlContent, Microsoft.Xna.Framework.Color.White));
            }

            this.Monsters = new CombatParty(characterQueues, false, CombatScreen, this);
            // Health comes from the LevelMonster at the same index. This relies on PartyMembers
            // matching the order of levelMonsters.
            for (int i = 0; i < Monsters.PartyMembers.Count; i++)
            {
                this.Monsters.PartyMembers[i].MaxHealth = levelMonsters[i].Health;
                this.Monsters.PartyMembers[i].Health = levelMonsters[i].Health;
            }
        }

        /// <summary>
        /// Wraps the engine's LoadPlayer with fixed arguments: 0, a graphical object type and
        /// false, varying only colour, data file and name.
        /// </summary>
        PlayerQueue LoadPlayerQueue(string name, Filename dataFile, ContentManager xmlContent, Microsoft.Xna.Framework.Color color)
        {
            return CombatScreen.Engine.LoadPlayer(color, dataFile, 0, name, GameObjectType.Graphical, xmlContent, false);
        }

        /// <summary>
        /// Starts both parties. The player party starts first.
        /// </summary>
        public void Start()
        {
            this.Players.Start();
            this.Monsters.Start();
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Does nothing while either party is missing, which is the case after a failed
        /// construction.
        /// </summary>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (this.Players == null || this.Monsters == null)
                return;

            // The clock is advanced first so DelayTimer, the parties and the action all see this
            // frame's time.
            this.CombatTimer.Update(gameTime);
            this.DelayTimer.Update(this.CombatTimer);

            this.ManaBar.Update(gameTime);

            Players.Update(this.CombatTimer);
            Monsters.Update(this.CombatTimer);

            if (CurrentAction != null)
                CurrentAction.Update(this.CombatTimer);

            // Defeat is only checked while the machine reports fighting. Players.Defeated is
            // tested first, so if both sides fall on the same frame the Lose message is sent.
            if (States.IsFighting)
            {
                if (Players.Defeated)
                {
                    States.SendStateMessage((int)CombatMessage.Lose);
                }
                else if (Monsters.Defeated)
                {
                    CurrentLanguage currentLanguage = this.PlayerRepo.CurrentLanguage();
                    var language = this._gameRepo.Language(currentLanguage.CurrentLanguageId);
                    // Records a clutch play worth 100, labelled with the language name followed by
                    // " Level " and the level name.
                    this.CombatScreen.ScreenManager.Game.Services.GetService<IClutchPlayListener>().AddPlay(100, language.LanguageName + " Level " + this.CombatScreen.Level.Name);

                    States.SendStateMessage((int)CombatMessage.Win);
                }
            }

            // Runs the current state's per-frame handler. An unknown state value throws.
            switch ((CombatStates)States.CurrentState)
            {
                case CombatStates.RunOntoScreen:
                    UpdateRunOntoScreen();
                    break;
                case CombatStates.NavigateDelay:
                    UpdateNavigateDelay();
                    break;
                case CombatStates.SelectAction:
                    UpdateSelectAction();
                    break;
                case CombatStates.SelectItem:
                    UpdateSelectItem();
                    break;
                case CombatStates.SelectTarget:
                    UpdateSelectTarget();
                    break;
                case CombatStates.PerformAction:
                    UpdatePerformAction();
                    break;
                case CombatStates.ActionDelay:
                    UpdateActionDelay();
                    break;
                case CombatStates.WinWait:
                    UpdateWinWait();
                    break;
                case CombatStates.LoseWait:
                    UpdateLoseWait();
                    break;
                case CombatStates.Win:
                    UpdateWin();
                    break;
                case CombatStates.Lose:
                    UpdateLose();
                    break;
                case CombatStates.EndCombat:
                    UpdateEndCombat();
                    break;
                default:
                    throw new Exception(String.Format("Can't update current CombatStates: {0}", States.CurrentState));
            }
        }

        /// <summary>
        /// Handles the Fighting State's OnState Change call
        /// </summary>
        void OnStateChange(object obj, StateMachineBuddy.StateChangeEventArgs e)
        {
            //end old state
            switch ((CombatStates)e.OldState)
            {
                // The old state's End handler always runs before the new state's Start handler, so
                // cleanup such as NextCharacter in EndActionDelay happens before the next state
                // begins.
                case CombatStates.RunOntoScreen:
                    EndRunOntoScreen();
                    break;
                case CombatStates.NavigateDelay:
                    EndNavigateDelay();
                    break;
                case CombatStates.SelectAction:
                    EndSelectAction();
                    break;
                case CombatStates.SelectItem:
                    EndSelectItem();
                    break;
                case CombatStates.SelectTarget:
                    EndSelectTarget();
                    break;
                case CombatStates.PerformAction:
                    EndPerformAction();
                    break;
                case CombatStates.ActionDelay:
                    EndActionDelay();
                    break;
                case CombatStates.WinWait:
                    EndWinWait();
                    break;
                case CombatStates.LoseWait:
                    EndLoseWait();
                    break;
                case CombatStates.Win:
                    // EndWin and EndLose are async. Their tasks are discarded, so the transition
                    // continues without waiting for the result screens to be added.
                    _ = EndWin();
                    break;
                case CombatStates.Lose:
                    _ = EndLose();
                    break;
                case CombatStates.EndCombat:
                    EndEndCombat();
                    break;
                default:
                    throw new Exception(String.Format("Can't end the old CombatStates: {0}", e.OldState));
            }

            //start the new state
            switch ((CombatStates)e.NewState)
            {
                // Starts the state being entered. Any value without a case throws, just as for the
                // old state.
                case CombatStates.RunOntoScreen:
                    StartRunOntoScreen();
                    break;
                case CombatStates.NavigateDelay:
                    StartNavigateDelay();
                    break;
                case CombatStates.SelectAction:
                    StartSelectAction();
                    break;
                case CombatStates.SelectItem:
                    StartSelectItem();
                    break;
                case CombatStates.SelectTarget:
                    StartSelectTarget();
                    break;
                case CombatStates.PerformAction:
                    StartPerformAction();
                    break;
                case CombatStates.ActionDelay:
                    StartActionDelay();
                    break;
                case CombatStates.WinWait:
                    StartWinWait();
                    break;
                case CombatStates.LoseWait:
                    StartLoseWait();
                    break;
                case CombatStates.Win:
                    StartWin();
                    break;
                case CombatStates.Lose:
                    StartLose();
                    break;
                case CombatStates.EndCombat:
                    StartEndCombat();
                    break;
                default:
                    throw new Exception(String.Format("Can't start the new CombatStates: {0}", e.NewState));
            }
        }

        /// <summary>
        /// Finishes the current member's turn before flipping PlayerTurn. The order matters because
        /// CurrentCombatParty reads PlayerTurn.
        /// </summary>
        void NextCharacter()
        {
            CurrentCombatParty.FinishCurrentPartyMemberTurn();
            PlayerTurn = !PlayerTurn;
        }
        /// <summary>
        /// The mana bar is drawn from the Mana value, then each party draws its own meters.
        /// </summary>
        public void DrawMeters(IMeterRenderer meterRenderer, SpriteBatch spriteBatch)
        {
            this.ManaBar.Draw(this.Mana, meterRenderer, spriteBatch);

            Players.DrawMeters(meterRenderer, spriteBatch);
            Monsters.DrawMeters(meterRenderer, spriteBatch);
        }

        /// <summary>
        /// Calls are ignored once Mana reaches MaxMana. For example, at 400 one call moves it to
        /// 500 and plays the full sound, and later calls change nothing until it is used or
        /// emptied.
        /// </summary>
        public void AddMana()
        {

            if (this.Mana < MaxMana)
            {
                this.Mana += 100;
                this.ManaBar.AddEnergy(100);
                if (this.Mana >= MaxMana)
                {
                    this.ManaBarFullSound.Play();
                }
            }
        }
        /// <summary>
        /// Drains the bar's energy and resets Mana to zero.
        /// </summary>
        public void UseMana()
        {
            this.ManaBar.UseEnergy();
            this.Mana = 0;
            
        }
        /// <summary>
        /// Resets only the Mana value. ManaBar is not told to drain here.
        /// </summary>
        public void EmptyMana()
        {
            this.Mana = 0;
        }
        #endregion

        //events
        public void OnQuestionAnswered(object obj, QuestionEventArgs e )
        {
            //add up the number of questions answered, and the number of questions answered correctly
            _totalQuestions++;
            // Only correct answers raise the second counter, so it never exceeds the total.
            if (e.AnsweredCorrectly)
            {
                _correctAnswers++;
            }
        }

        /// <summary>
        /// Grades the level as 0 to 3 stars from the share of correct answers. For example, 9 of 10
        /// gives 0.9 and 3 stars, 8 of 10 gives 0.8 and 2, 6 of 10 gives 0.6 and 1, and 5 of 10
        /// gives 0. No questions answered also gives 0.
        /// </summary>
        public int FinalScore()
        {
            if (_totalQuestions == 0)
                return 0;

            //calculate percentage of questions answered correctly
            float percent = ((float)_correctAnswers/_totalQuestions);

            if (percent >= 0.9f)
                return 3;
            if (percent >= 0.75f)
                return 2;
            if (percent >= 0.60f)
                return 1;

            return 0;
        }

        /// <summary>
        /// Enables the screen grabber, then reports the level result and score to analytics only
        /// when an analytics object was supplied.
        /// </summary>
        private async Task LevelComplete(bool success)
        {
            this.CombatScreen.ScreenManager.Game.Services.GetService<IScreenGrabber>().Enabled = true;
            if (this.Analytics != null)
            {
                await this.Analytics.CompleteLevel(CombatScreen.Level.Name, success, FinalScore());
            }
        }

        #region Removes meters to make room for final screen
        /// <summary>
        /// Clears the mana screen, if one was added, and both parties' meters so the end-of-level
        /// screens have room.
        /// </summary>
        void RemoveMeters()
        {
            if (ManaScreen != null)
                ManaScreen.ExitScreen();

            Players.RemoveMeters();
            Monsters.RemoveMeters();
        }
        #endregion

        #region Combat State Machine
        /// <summary>
        /// Sets the 1.5 second window for the entry animation.
        /// </summary>
        public void StartRunOntoScreen()
        {
            DelayTimer.Start(1.5f);
        }
        /// <summary>
        /// While time remains, the parties' positions are updated from the timer's progress. When
        /// it expires the timer stops and Done is sent, and the return skips the position update on
        /// that frame.
        /// </summary>
        public void UpdateRunOntoScreen()
        {
            if (!DelayTimer.HasTimeRemaining)
            {
                DelayTimer.Stop();
                States.SendStateMessage((int)CombatMessage.Done);
                return;
            }

            Players.UpdateStartPositions(DelayTimer);
            Monsters.UpdateStartPositions(DelayTimer);
        }
        /// <summary>
        /// Snaps both parties to their resting positions, then shows the mana meter centred at the
        /// top of the title-safe area and adds each party's meters.
        /// </summary>
        public void EndRunOntoScreen()
        {
            if (Players != null && Monsters != null)
            {
                Players.ResetPositions();
                Monsters.ResetPositions();
            }
            ManaScreen = new MeterScreen(this.ManaBar, new Microsoft.Xna.Framework.Point(Resolution.ScreenArea.Center.X, Resolution.TitleSafeArea.Top), TransitionWipeType.Both, CombatScreen.Content, VerticalAlignment.Top, HorizontalAlignment.Center);
            CombatScreen.ScreenManager.AddScreen(ManaScreen);
            Players.AddMeters(this.CombatScreen.Renderer.Camera);
            Monsters.AddMeters(this.CombatScreen.Renderer.Camera);
        }
        /// <summary>
        /// Sets a two second pause before control passes on.
        /// </summary>
        public void StartNavigateDelay()
        {
            this.DelayTimer.Start(2.0f);
        }
        /// <summary>
        /// A paused timer never ends this state. It only moves on once the timer is running and out
        /// of time.
        /// </summary>
        public void UpdateNavigateDelay()
        {
            if (!DelayTimer.Paused && !DelayTimer.HasTimeRemaining)
            {
                DelayTimer.Stop();
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        public void EndNavigateDelay()
        {

        }

        /// <summary>
        /// Returns at once when a side is already defeated. Each pass of the loop calls
        /// NextCharacter, which also flips PlayerTurn, so skipping a fallen combatant hands the
        /// turn to the other side.
        /// </summary>
        public void StartSelectAction()
        {
            if(CombatOver)
            {
                return;
            }

            //we want the character to take a turn, then immediately pass to the next
            while (IsCurrentCharacterDead)
            {
                NextCharacter();
            }

            // The handler is attached before SelectAction is called, and OnActionSelected detaches
            // it after use.
            CurrentCombatant.CombatActionSelected += OnActionSelected;
            CurrentCombatant.SelectAction();
        }
        public void UpdateSelectAction()
        {
            //nothing to do?
        }
        public void EndSelectAction()
        {
            //nothing to do?
        }
        /// <summary>
        /// Builds the action that matches the chosen type and passes it to SetAction. Any other
        /// type creates nothing and leaves CurrentAction as it was.
        /// </summary>
        public void OnActionSelected(object obj, CombatActionSelectedEventArgs e)
        {
            switch (e.CombatActionType)
            {
                case CombatActionType.Attack:
                    SetAction(new MeleeAction(CurrentCombatant, CombatScreen));
                    break;
                case CombatActionType.Item:
                    SetAction(new ItemAction(CurrentCombatant, CombatScreen));
                    break;
                case CombatActionType.SpecialAttack:
                    SetAction(new SpecialAttackAction(CurrentCombatant, CombatScreen));
                    break;
            }

            CurrentCombatant.CombatActionSelected -= OnActionSelected;
        }
        /// <summary>
        /// Chooses the next step from what the action still needs: an item first, then a target.
        /// Otherwise it sends Done to start the action.
        /// </summary>
        public void SetAction(CombatAction action)
        {
            this.CurrentAction = action;

            if (CurrentAction.NeedsItem)
            {
                States.SendStateMessage((int)CombatMessage.SelectItem);
            }
            else if (CurrentAction.NeedsTarget)
            {
                States.SendStateMessage((int)CombatMessage.SelectTarget);
            }
            else if (States.CurrentState == (int)CombatStates.PerformAction)
            {
                //a counter-attack replaces the action being performed: start it in its place
                StartPerformAction();
            }
            else
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }

        /// <summary>
        /// Subscribes before asking the combatant to choose, and OnItemSelected detaches the
        /// handler.
        /// </summary>
        public void StartSelectItem()
        {
            CurrentCombatant.ItemSelected += OnItemSelected;
            CurrentCombatant.SelectItem(CurrentAction);
        }
        /// <summary>
        /// After a refused item, OnItemSelected arms DelayTimer for one second. When that runs out
        /// this sends Back.
        /// </summary>
        public void UpdateSelectItem()
        {
            if (!DelayTimer.Paused && !DelayTimer.HasTimeRemaining)
            {
                DelayTimer.Stop();
                States.SendStateMessage((int)CombatMessage.Back);
            }
        }
        public void EndSelectItem()
        {
            //nothing to do?
        }
        /// <summary>
        /// Detaches the handler first so each selection is handled once. A cancelled selection
        /// sends Back.
        /// </summary>
        public void OnItemSelected(object obj, ItemSelectedEventArgs e)
        {
            CurrentCombatant.ItemSelected -= OnItemSelected;

            if (e.Cancelled)
            {
                States.SendStateMessage((int)CombatMessage.Back);
                return;
            }

            ItemAction itemAction = CurrentAction as ItemAction;
            if (itemAction != null)
            {
                // The item is created from the selected type, which must have a value here.
                itemAction.Item = BaseItem.CreateItem(e.ItemType.Value);
            }

            // An item that IsValid rejects shows a toast and arms the one second timer. The state
            // stays put until UpdateSelectItem sends Back.
            if (!(itemAction.Item.IsValid(this)))
            {
                this.Toast.ShowMessage("You don't need to do that", Microsoft.Xna.Framework.Color.LightYellow);
                DelayTimer.Start(1.0f);
                return;
            }

            // Once an item is set, the action either needs a target or goes straight to Done.
            if (CurrentAction.NeedsTarget)
            {
                States.SendStateMessage((int)CombatMessage.SelectTarget);
            }
            else
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }

        /// <summary>
        /// Stops any timer left running so only a refusal below can arm it again.
        /// </summary>
        public void StartSelectTarget()
        {
            DelayTimer.Stop();

            // A special attack is refused with a bar shake and a toast unless mana is full. The
            // one second timer then lets UpdateSelectTarget go Back.
            if (CurrentAction.CombatActionType == CombatActionType.SpecialAttack)
            {
                if (!this.IsManaFull)
                {
                    this.ManaBar.Nope();
                    this.Toast.ShowMessage("Not enough energy", Microsoft.Xna.Framework.Color.LightYellow);
                    DelayTimer.Start(1.0f);
                    return;
                }

            }

            List<Combatant> possibleTargets = CurrentAction.GetPossibleTargets();
            // With no valid targets the choice is refused the same way, through a toast and the
            // one second timer.
            if (possibleTargets.Count == 0)
            {
                this.Toast.ShowMessage("You don't need to do that", Microsoft.Xna.Framework.Color.LightYellow);
                DelayTimer.Start(1.0f);
                return;
            }

            // Subscribes on the action's combatant, which OnTargetSelected later unsubscribes
            // from.
            CurrentAction.Combatant.TargetSelected += OnTargetSelected;
            CurrentAction.Combatant.SelectTarget(CurrentAction, this, possibleTargets);
        }
        /// <summary>
        /// Ends a refused selection: once the one second timer runs out, Back is sent.
        /// </summary>
        public void UpdateSelectTarget()
        {
            if (!DelayTimer.Paused && !DelayTimer.HasTimeRemaining)
            {
                DelayTimer.Stop();
                States.SendStateMessage((int)CombatMessage.Back);
            }
        }
        public void EndSelectTarget()
        {
            //nothing to do?
        }
        /// <summary>
        /// Detaches the handler, then returns Back on cancel. Otherwise it records the position and
        /// fills Targets.
        /// </summary>
        public void OnTargetSelected(object obj, TargetSelectedEventArgs e)
        {
            CurrentAction.Combatant.TargetSelected -= OnTargetSelected;

            if (e.Cancelled)
            {
                States.SendStateMessage((int)CombatMessage.Back);
                return;
            }

            CurrentAction.TargetPosition = (PartyPosition)e.TargetPosition;
            List<Combatant> targetParty = GetTargetParty(CurrentAction.Combatant);
            // A party-wide action targets every living member of the chosen side. Otherwise only
            // the member whose PartyIndex equals the chosen position is added.
            if (CurrentAction.TargetParty)
            {
                CurrentAction.Targets = targetParty.Where(x => x.IsAlive).ToList();
            }
            else
            {
                foreach (Combatant combatant in targetParty)
                {
                    if (combatant.PartyIndex == e.TargetPosition)
                        CurrentAction.Targets.Add(combatant);
                }
            }

            // Any earlier target screen is exited before the new one for these targets is added,
            // then Done starts the action.
            ExitTargetScreen();
            TargetScreen = new TargetScreen(CurrentAction.Targets, CombatScreen, CombatScreen.Content);
            CombatScreen.ScreenManager.AddScreen(this.TargetScreen);
            States.SendStateMessage((int)CombatMessage.Done);
        }
        /// <summary>
        /// Chooses a side relative to the acting combatant. A player aiming at enemies gets the
        /// monsters, a monster aiming at enemies gets the players, and otherwise the combatant's
        /// own side is returned.
        /// </summary>
        List<Combatant> GetTargetParty(Combatant combatant)
        {
            if (combatant.IsPlayer)
            {
                if (!CurrentAction.TargetEnemies)
                    return Players.PartyMembers;
                else
                    return Monsters.PartyMembers;
            }
            if (!CurrentAction.TargetEnemies)
                return Monsters.PartyMembers;
            else
                return Players.PartyMembers;
        }

        public void StartPerformAction()
        {
            CurrentAction.Start();
        }
        /// <summary>
        /// Polled every frame. The action signals it has finished only through IsComplete.
        /// </summary>
        public void UpdatePerformAction()
        {
            if (CurrentAction.IsComplete)
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        /// <summary>
        /// CurrentAction is cleared only when it has completed, so an action still running when the
        /// state changes is kept.
        /// </summary>
        public void EndPerformAction()
        {
            ExitTargetScreen();

            if (CurrentAction.IsComplete)
            {
                CurrentAction = null;
            }
        }

        /// <summary>
        /// Clears the reference after exiting so a second call does nothing.
        /// </summary>
        void ExitTargetScreen()
        {
            if (TargetScreen != null)
            {
                TargetScreen.ExitScreen();
                TargetScreen = null;
            }
        }
        /// <summary>
        /// Sets a one second pause after each action.
        /// </summary>
        public void StartActionDelay()
        {
            DelayTimer.Start(1.0f);
        }
        public void UpdateActionDelay()
        {
            if (!DelayTimer.Paused && !DelayTimer.HasTimeRemaining)
            {
                DelayTimer.Stop();
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        /// <summary>
        /// The turn passes only here, after the post-action pause, through NextCharacter.
        /// </summary>
        public void EndActionDelay()
        {
            NextCharacter();
        }

        /// <summary>
        /// Gives two seconds before the win sequence and clears the meters right away.
        /// </summary>
        public void StartWinWait()
        {
            DelayTimer.Start(2.0f);
            RemoveMeters();
        }
        /// <summary>
        /// Moves on once the two seconds are up. The timer is not stopped here.
        /// </summary>
        public void UpdateWinWait()
        {
            if (!DelayTimer.HasTimeRemaining)
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        public void EndWinWait()
        {
            //nothing to do?
        }
        /// <summary>
        /// Gives two seconds before the lose sequence and clears the meters right away.
        /// </summary>
        public void StartLoseWait()
        {
            DelayTimer.Start(2.0f);
            RemoveMeters();
        }
        /// <summary>
        /// Moves on once the two seconds are up. The timer is not stopped here.
        /// </summary>
        public void UpdateLoseWait()
        {
            if (!DelayTimer.HasTimeRemaining)
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        public void EndLoseWait()
        {
            //nothing to do?
        }

        /// <summary>
        /// Plays the success music and sends every player character the Won message for a five
        /// second celebration.
        /// </summary>
        public void StartWin()
        {
            AudioManager.PlayMusic(new Filename(@"Music\success.mp3"), false, 1.0f);
            DelayTimer.Start(5.0f);

            foreach (var partyMember in this.Players.PartyMembers)
            {
                partyMember.Character.Character.SendStateMessage(LanguageMessage.Won.ToString());
            }
        }
        /// <summary>
        /// Moves on once the five second celebration is over.
        /// </summary>
        public void UpdateWin()
        {
            if (!DelayTimer.HasTimeRemaining)
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        /// <summary>
        /// Adds the level complete screen with the star score, then the header, then reports a
        /// successful level, waiting for each step in turn.
        /// </summary>
        public async Task EndWin()
        {
            //add the win screen
            await this.CombatScreen.ScreenManager.AddScreen(new LevelCompleteScreen(CombatScreen.Level, FinalScore(), CombatScreen.Content));
            await this.CombatScreen.ScreenManager.AddHeader();
            await LevelComplete(true);
        }
        /// <summary>
        /// Fades the music over 2.5 seconds and sends the monsters the Won message during a two
        /// second wait.
        /// </summary>
        public void StartLose()
        {
            AudioManager.FadeMusic(2.5f);
            DelayTimer.Start(2.0f);
            foreach (var partyMember in this.Monsters.PartyMembers)
            {
                partyMember.Character.Character.SendStateMessage(LanguageMessage.Won.ToString());
            }
        }
        /// <summary>
        /// Moves on once the two second wait is over.
        /// </summary>
        public void UpdateLose()
        {
            if (!DelayTimer.HasTimeRemaining)
            {
                States.SendStateMessage((int)CombatMessage.Done);
            }
        }
        /// <summary>
        /// Shows the level fail screen, then reports the level as failed.
        /// </summary>
        public async Task EndLose()
        {
            await this.CombatScreen.ScreenManager.AddScreen(new LevelFailScreen(CombatScreen.Level, CombatScreen.Content));
            await LevelComplete(false);
        }

        /// <summary>
        /// Final state. It has no start, update or end work.
        /// </summary>
        public void StartEndCombat()
        {
            //nothing to do?
        }
        public void UpdateEndCombat()
        {
            //nothing to do?
        }
        public void EndEndCombat()
        {
        }
        #endregion
    }
}
