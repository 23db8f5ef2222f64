/*
 * Base class for one combat action in the language game, driven by a linear state machine. Each
 * Next message moves it through NotStarted, BeginExecuting, Question, QuestionDelay,
 * FinishExecuting and Complete in turn. Every transition calls the old state's End hook and then
 * the new state's Start hook, and Update dispatches to the current state's Update hook, so
 * subclasses override hooks rather than handling messages. The question step opens a flash-card
 * screen. Its answer is recorded and advances the action, and a delay timer later moves it on. A
 * "don't know" answer can instead lead to a counter-attack item choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameTimer;
using MenuBuddy;
using ParticleBuddy;
using RandomExtensions;
using RenderBuddy;
using StateMachineBuddy;

namespace LanguageGame
{
	/// <summary>
	/// Every entry uses Next and moves exactly one step forward. Complete has no outgoing entry.
	/// </summary>
	public class ActionsStateMachine : StateMachine
	{
		public ActionsStateMachine()
		{
			base.Set(Enum.GetNames(typeof(ActionState)).Length,
					 Enum.GetNames(typeof(ActionMessage)).Length,
					 (int)ActionState.NotStarted,
					 (int)ActionState.NotStarted);

			base.SetNames(typeof(ActionState), true);
			base.SetNames(typeof(ActionMessage), false);

			base.SetEntry((int)ActionState.NotStarted, (int)ActionMessage.Next, (int)ActionState.BeginExecuting);
			base.SetEntry((int)ActionState.BeginExecuting, (int)ActionMessage.Next, (int)ActionState.Question);
			base.SetEntry((int)ActionState.Question, (int)ActionMessage.Next, (int)ActionState.QuestionDelay);
			base.SetEntry((int)ActionState.QuestionDelay, (int)ActionMessage.Next, (int)ActionState.FinishExecuting);
			base.SetEntry((int)ActionState.FinishExecuting, (int)ActionMessage.Next, (int)ActionState.Complete);
		}
	}
	public abstract class CombatAction
	{
		#region Properties
		public abstract CombatActionType CombatActionType { get; }
		public abstract bool TargetEnemies { get; }
		public abstract bool TargetParty { get; }
		protected CombatScreen CombatScreen { get; set; }
		/// <summary>
		/// True only for Item actions unless a subclass overrides it.
		/// </summary>
		public virtual bool NeedsItem
		{
			get
			{
				return CombatActionType == CombatActionType.Item;
			}
		}
		/// <summary>
		/// Getter-only with no initializer, so it is false unless a subclass overrides it.
		/// </summary>
		public virtual bool NeedsTarget { get; }
		/// <summary>
		/// Defaults to true. The counter-attack path sets it to false on the ItemAction it creates.
		/// </summary>
		public bool CanCancelTargetting { get; set; } = true;
		public abstract bool TargetDeadCharacter { get; }
		public Combatant Combatant { get; protected set; }
		public PartyPosition TargetPosition { get; set; }
		public List<Combatant> Targets { get; set; }
		public bool IsComplete
		{
			get
			{
				return CurrentState == ActionState.Complete;
			}
		}
		protected ActionsStateMachine States { get; private set; }
		public ActionState CurrentState
		{
			get
			{
				return (ActionState)States.CurrentState;
			}
		}
		protected CountdownTimer DelayTimer { get; set; }
		/// <summary>
		/// Set from the question result just before the action leaves Question, so it holds the
		/// answer from QuestionDelay onward.
		/// </summary>
		protected bool AnsweredCorrectly { get; set; }
		#endregion

		#region Constructor
		protected CombatAction(Combatant combatant,
							   CombatScreen combat)
		{
			this.AnsweredCorrectly = false;

			States = new ActionsStateMachine();
			// Subscribed before any message can be sent, so every transition, including the first
			// one from Start, runs its End and Start hooks.
			States.StateChangedEvent += OnStateChange;
			this.Combatant = combatant;
			this.CombatScreen = combat;
			DelayTimer = new CountdownTimer();
			// Stays stopped until StartQuestionDelay starts it, so CheckDelayTimerForDone cannot
			// fire in earlier states.
			DelayTimer.Stop();
			this.Targets = new List<Combatant>();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// From NotStarted this moves to BeginExecuting and runs StartBeginExecuting. Because Next
		/// always advances, each further call moves one more step.
		/// </summary>
		public virtual void Start()
		{
			States.SendStateMessage((int)ActionMessage.Next);
		}

		private void OnStateChange(object obj, StateChangeEventArgs e)
		{
			//This forces all the states to follow a nice fixed order when we go from one
			//state to the next (so end one then start the other)

			//first shut off for the old state we are leaving.
			switch (e.OldState)
			{
				case (int)ActionState.NotStarted:
					EndNotStarted();
					break;
				case (int)ActionState.BeginExecuting:
					EndBeginExecuting();
					break;
				case (int)ActionState.Question:
					EndQuestion();
					break;
				case (int)ActionState.QuestionDelay:
					EndQuestionDelay();
					break;
				case (int)ActionState.FinishExecuting:
					EndFinishExecuting();
					break;
				case (int)ActionState.Complete:
					EndComplete();
					break;

				default:
					// Any value outside ActionState throws here, before the new state's Start hook
					// can run.
					throw new Exception("Can't end the old state: " + e.OldState);
			}

			//now start the new state
			switch (e.NewState)
			{
				case (int)ActionState.NotStarted:
					StartNotStarted();
					break;
				case (int)ActionState.BeginExecuting:
					StartBeginExecuting();
					break;
				case (int)ActionState.Question:
					StartQuestion();
					break;
				case (int)ActionState.QuestionDelay:
					StartQuestionDelay();
					break;
				case (int)ActionState.FinishExecuting:
					StartFinishExecuting();
					break;
				case (int)ActionState.Complete:
					StartComplete();
					break;

				default:
					throw new Exception("Can't start the new ActionStateS: " + e.NewState);
			}
		}

		public virtual void Update(GameClock time)
		{
			// The timer ticks before dispatch, so UpdateQuestionDelay sees this frame's elapsed
			// time.
			DelayTimer.Update(time);

			switch (States.CurrentState)
			{
				case (int)ActionState.NotStarted:
					UpdateNotStarted();
					break;

				case (int)ActionState.BeginExecuting:
					UpdateBeginExecuting();
					break;

				case (int)ActionState.Question:

					UpdateQuestion();
					break;

				case (int)ActionState.QuestionDelay:

					UpdateQuestionDelay();
					break;

				case (int)ActionState.FinishExecuting:
					UpdateFinishExecuting();
					break;

				case (int)ActionState.Complete:
					UpdateComplete();
					break;

				default:
					throw new Exception("Can't update current ActionState: " + States.CurrentState);
			}
		}

		/// <summary>
		/// With TargetDeadCharacter true, only dead members are listed. Otherwise only living
		/// members are listed, and when TargetEnemies is false those at full health are skipped, so
		/// an own-side action never offers a member who is already full.
		/// </summary>
		public List<Combatant> GetPossibleTargets()
		{
			CombatParty targetParty = GetTargetParty();
			var possibleTargets = new List<Combatant>();

			foreach (var partyMember in targetParty.PartyMembers)
			{
				if (this.TargetDeadCharacter && !partyMember.IsAlive)
				{
					possibleTargets.Add(partyMember);
				}
				else if (!this.TargetDeadCharacter && partyMember.IsAlive)
				{
					if (this.TargetEnemies || !partyMember.IsFullHealth)
					{
						possibleTargets.Add(partyMember);
					}
				}
			}

			return possibleTargets;
		}

		/// <summary>
		/// Picks a side relative to the acting combatant. A player targeting enemies gets Monsters,
		/// and a monster targeting enemies gets Players. Without enemy targeting, the actor's own
		/// side is returned.
		/// </summary>
		protected virtual CombatParty GetTargetParty()
		{
			if (this.Combatant.IsPlayer)
			{
				if (!this.TargetEnemies)
				{
					return this.CombatScreen.Combat.Players;
				}
				else
				{
					return this.CombatScreen.Combat.Monsters;
				}
			}
			else
			{
				if (!this.TargetEnemies)
				{
					return this.CombatScreen.Combat.Monsters;
				}
				else
				{
					return this.CombatScreen.Combat.Players;
				}
			}
		}

		/// <summary>
		/// Fires only once, because stopping the timer keeps later updates from sending Next again.
		/// </summary>
		protected void CheckDelayTimerForDone()
		{
			if (!DelayTimer.Paused && !DelayTimer.HasTimeRemaining)
			{
				DelayTimer.Stop();
				States.SendStateMessage((int)ActionMessage.Next);
			}
		}

		protected void AddResurrectLight(Combatant target)
		{
			CombatScreen.Engine.Renderer.PointLights.Add(
				new FlarePointLight(
					new Microsoft.Xna.Framework.Vector3(target.Position.X, target.Position.Y + 1 * 128, 20.0f),
					Microsoft.Xna.Framework.Color.White,
					5.0f,
					1.0f,
					0.2f,
					0.3f,
					70.0f,
					70.0f,
					null)
			);
		}

		protected void AddHealthRegenParticleEffect(Combatant target)
		{
			var input = new EmitterTemplate()
			{
				MaxScale = -1.2f * 100,
				MinScale = -1.9f * 100,
				MaxSpin = 0.0f,
				MinSpin = -0.0f,
				MaxStartRotation = 0.2f,
				MinStartRotation = -0.2f,
				NumStartParticles = 30,
				ParticleLife = 2.0f,
				EmitterLife = 0.5f,
				CreationPeriod = 0.15f,
				FadeSpeed = 0.6f,
				Expires = true,
				Texture = this.CombatScreen.Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Particles\\Heart"),
				ParticleColor = new Microsoft.Xna.Framework.Color(0, 200, 0, 150),
				ParticleSize = 128f,
				ParticleGravity = -12f * 100,
				MaxParticleVelocity = new Microsoft.Xna.Framework.Vector2(1.5f * 100, 0),
				MinParticleVelocity = new Microsoft.Xna.Framework.Vector2(-1.5f * 100, 0.4f * 100)
			};
			// Uses the same 128 upward offset as AddResurrectLight. The heart texture is fetched
			// through CombatScreen.Content on each call.
			var initialPosition = new Microsoft.Xna.Framework.Vector2(target.Position.X, target.Position.Y + 128);

			this.CombatScreen.Engine.ParticleEngine.PlayParticleEffect(
							input,
							new Microsoft.Xna.Framework.Vector2(0, 0),
							initialPosition,
							Microsoft.Xna.Framework.Vector2.Zero,
							Microsoft.Xna.Framework.Color.White,
							false, null, null, null);
		}

		#endregion

		#region Common Don't Override

		protected virtual void StartNotStarted()
		{
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected virtual void UpdateNotStarted()
		{
		}

		protected virtual void EndNotStarted()
		{
		}

		protected virtual void StartBeginExecuting()
		{
		}

		protected virtual void UpdateBeginExecuting()
		{
		}

		protected virtual void EndBeginExecuting()
		{
		}

		protected virtual void StartQuestion()
		{
		}

		protected virtual void UpdateQuestion()
		{
		}

		protected virtual void EndQuestion()
		{
		}

		/// <summary>
		/// Both this action and the combat subscribe to QuestionAnswered, so a single answer
		/// advances this action out of Question and also notifies the combat. The flag passed to
		/// the screen is a random bool from the shared _rando.
		/// </summary>
		protected void AskQuestion()
		{
			var questionScreen = new LanguageQuestionScreen(this.CombatScreen.Combat.Deck,
									   this.CombatScreen.Content,
									   _rando.NextBool());
			questionScreen.QuestionAnswered += this.OnQuestionAnswered;
			questionScreen.QuestionAnswered += this.CombatScreen.Combat.OnQuestionAnswered;
			questionScreen.OnDontKnowButton += this.Question_OnDontKnowButton;
			this.CombatScreen.ScreenManager.AddScreen(questionScreen, null);
		}

		/// <summary>
		/// Replaces the question with its answer screen. The answer screen is taken from the open
		/// question screen before the selection and question screens are removed. If no question
		/// screen is open, only the removals happen.
		/// </summary>
		private void Question_OnDontKnowButton(object sender, InputHelper.ClickEventArgs e)
		{
			var question = this.CombatScreen.ScreenManager.FindScreens<LanguageQuestionScreen>().FirstOrDefault();
			if (question != null)
			{
				var answerscreen = question.GetAnswerScreen();
				answerscreen.OnSelect += this.AnswerScreen_OnSelect;
				question.ScreenManager.AddScreen(answerscreen, null);
			}
			this.CombatScreen.ScreenManager.RemoveScreens<SelectionScreen>();
			this.CombatScreen.ScreenManager.RemoveScreens<LanguageQuestionScreen>();
		}

		/// <summary>
		/// Picking on the answer screen opens the counter-attack item choice for this action's
		/// combatant.
		/// </summary>
		private void AnswerScreen_OnSelect(object sender, InputHelper.ClickEventArgs e)
		{
			var screen = new CounterAttackSelectScreen(this.Combatant,
													   this.CombatScreen,
													   this.CombatScreen.Content);
			this.CombatScreen.ScreenManager.AddScreen(screen, null);
			screen.ItemSelected += Screen_ItemSelected;
		}

		private void Screen_ItemSelected(object sender, ItemSelectedEventArgs e)
		{
			// Cancelling and choosing an item that IsValid rejects both end as a wrong answer
			// through CancelCounterAttack.
			if (!e.Cancelled)
			{
				var item = BaseItem.CreateItem(e.ItemType.Value);
				if (!item.IsValid(this.CombatScreen.Combat))
				{
					CancelCounterAttack();
					this.CombatScreen.Combat.Toast.ShowMessage("You don't need to do that", Microsoft.Xna.Framework.Color.LightYellow);
				}
				else
				{
					var playerCombatant = this.Combatant;
					//hack
					if (playerCombatant is CombatantMonster monsterCombatant)
					{
						monsterCombatant.Character.Character.SendStateMessage(LanguageGameDonkey.SharedProject.LanguageMessage.WrongAnswer.ToString());
						playerCombatant = this.Targets.FirstOrDefault();
					}

					var itemAction = new ItemAction(playerCombatant, this.CombatScreen);
					itemAction.CanCancelTargetting = false;
					itemAction.Item = item;
					this.CombatScreen.Combat.SetAction(itemAction);
					if (itemAction.Item.ItemType == Data.ItemType.ManaPotion)
					{
						// ForceState moves the combat straight to PerformAction without going
						// through a message.
						this.CombatScreen.Combat.States.ForceState((int)CombatStates.PerformAction);
					}
				}
			}
			else
			{
				CancelCounterAttack();
			}
		}

		/// <summary>
		/// Reports a wrong answer without a question screen. The same false QuestionEventArgs goes
		/// to this action and to the combat, just as QuestionAnswered would deliver it.
		/// </summary>
		private void CancelCounterAttack()
		{
			var args = new FlashCards.QuestionEventArgs(false);
			this.OnQuestionAnswered(this, args);
			this.CombatScreen.Combat.OnQuestionAnswered(this, args);
		}

		/// <summary>
		/// Stores the result before sending Next, so the hooks run by the transition (Question to
		/// QuestionDelay, when in Question) already see it.
		/// </summary>
		public void OnQuestionAnswered(object obj, FlashCards.QuestionEventArgs e)
		{
			this.AnsweredCorrectly = e.AnsweredCorrectly;
			States.SendStateMessage((int)ActionMessage.Next);
		}

		protected virtual void StartQuestionDelay()
		{
			// Once the 1.35 on the timer runs out, UpdateQuestionDelay sends Next and the action
			// moves to FinishExecuting.
			DelayTimer.Start(1.35f);
		}

		protected virtual void UpdateQuestionDelay()
		{
			CheckDelayTimerForDone();
		}

		protected virtual void EndQuestionDelay()
		{
		}

		protected virtual void StartFinishExecuting()
		{
		}

		protected virtual void UpdateFinishExecuting()
		{
		}

		protected virtual void EndFinishExecuting()
		{
		}

		protected virtual void StartComplete()
		{
		}

		protected virtual void UpdateComplete()
		{
		}

		protected virtual void EndComplete()
		{
		}

		#endregion

		#region Private
		/// <summary>
		/// Static, so every action shares it. It is used only for AskQuestion's random flag.
		/// </summary>
		private static Random _rando = new Random();
		#endregion
	}

	public class CombatActionSelectedEventArgs : EventArgs
	{
		public CombatActionType CombatActionType { get; private set; }
		public CombatActionSelectedEventArgs(CombatActionType combatAction)
		{
			this.CombatActionType = combatAction;
		}
	}
}
