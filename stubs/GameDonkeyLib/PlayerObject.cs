// Stand-in for the GameDonkeyLib library (the character engine): player queues, characters, their state containers and models. Written from the project's call sites.
using System.Collections.Generic;
using FilenameBuddy;
using GameTimer;
using HadoukInput;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using StateMachineBuddy;

namespace GameDonkeyLib
{
	/// <summary>
	/// A collision with the world (a parameter type only).
	/// </summary>
	public class Hit
	{
	}

	/// <summary>
	/// One state container's data.
	/// </summary>
	public class StateContainerModel
	{
	}

	/// <summary>
	/// An object's data.
	/// </summary>
	public class BaseObjectModel
	{
		public List<StateContainerModel> States { get; } = new List<StateContainerModel>();
	}

	/// <summary>
	/// A character's data, named by its data file. Nothing is read: the model and animation files are named after the
	/// data file (X_Data.xml -> X_Model.xml, X_Animations.xml), there are no garments and there is one state container.
	/// </summary>
	public class PlayerObjectModel : BaseObjectModel
	{
		private readonly Filename _dataFile;

		public Filename Model { get; private set; }

		public Filename Animations { get; private set; }

		public List<Filename> Garments { get; } = new List<Filename>();

		public PlayerObjectModel(Filename dataFile)
		{
			_dataFile = dataFile;
		}

		public void ReadXmlFile(ContentManager content)
		{
			var name = _dataFile.GetRelPathFileNoExt();
			if (name.EndsWith("_Data"))
			{
				name = name.Substring(0, name.Length - "_Data".Length);
			}
			Model = new Filename(name + "_Model.xml");
			Animations = new Filename(name + "_Animations.xml");
			States.Add(new StateContainerModel());
		}
	}

	/// <summary>
	/// Holds an object's state machine(s).
	/// </summary>
	public interface IStateContainer
	{
		string CurrentState { get; }

		void LoadContent(BaseObjectModel model, BaseObject owner, IGameDonkey engine, ContentManager content);

		/// <returns>true if the state changed</returns>
		bool SendStateMessage(string message);

		/// <summary>
		/// Back to the initial state.
		/// </summary>
		void Reset();
	}

	/// <summary>
	/// One state machine.
	/// </summary>
	public class SingleStateContainer : IStateContainer
	{
		private readonly HybridStateMachine _machine;

		public SingleStateContainer(HybridStateMachine machine, string name)
		{
			_machine = machine;
		}

		public string CurrentState => _machine.CurrentState;

		/// <summary>
		/// The real one reads each state's actions from the model; there are none here.
		/// </summary>
		public void LoadContent(BaseObjectModel model, BaseObject owner, IGameDonkey engine, ContentManager content)
		{
		}

		public bool SendStateMessage(string message)
		{
			return _machine.SendStateMessage(message);
		}

		public void Reset()
		{
			_machine.ResetToInitialState();
		}
	}

	/// <summary>
	/// A character's state containers; the first one is the active one.
	/// </summary>
	public class PlayerObjectStateContainer : IStateContainer
	{
		public List<IStateContainer> StateContainers { get; } = new List<IStateContainer>();

		private IStateContainer Active => StateContainers.Count > 0 ? StateContainers[0] : null;

		public string CurrentState => Active?.CurrentState;

		/// <summary>
		/// Games override this to fill StateContainers from the model.
		/// </summary>
		public virtual void LoadContent(BaseObjectModel model, BaseObject owner, IGameDonkey engine, ContentManager content)
		{
		}

		public bool SendStateMessage(string message)
		{
			return Active != null && Active.SendStateMessage(message);
		}

		public void Reset()
		{
			Active?.Reset();
		}
	}

	/// <summary>
	/// An object in the world: position, facing and state.
	/// A state that is an animation played once ends on a timer: AnimationTime seconds of the object's clock after
	/// entering it, the object is sent EMessage.Init (the message the state tables use for "animation done").
	/// The states in HeldStates loop or hold their last frame and wait for a message instead.
	/// </summary>
	public abstract class BaseObject
	{
		private const float AnimationTime = 0.75f;
		private static readonly HashSet<string> HeldStates = new HashSet<string>
		{
			"Standing", "Walking", "Dead", "Win", "StartAttack", "SpecialAttack"
		};

		private readonly HitPauseClock _clock;
		private readonly CountdownTimer _animationTimer = new CountdownTimer();
		private IStateContainer _states;

		public Vector2 Position { get; set; }

		/// <summary>
		/// true if the object faces left.
		/// </summary>
		public bool Flip { get; set; }

		protected BaseObject(GameObjectType objectType, HitPauseClock clock, int queueId)
		{
			_clock = clock;
		}

		protected abstract IStateContainer CreateStateContainer();

		/// <summary>
		/// Sends a message to the state machine; entering a timed state starts its animation timer.
		/// </summary>
		public void SendStateMessage(string message)
		{
			if (_states != null && _states.SendStateMessage(message))
			{
				if (HeldStates.Contains(_states.CurrentState))
				{
					_animationTimer.Stop();
				}
				else
				{
					_animationTimer.Start(AnimationTime);
				}
			}
		}

		/// <summary>
		/// Back to the initial state.
		/// </summary>
		public virtual void Reset()
		{
			_states?.Reset();
			_animationTimer.Stop();
		}

		internal void LoadContent(BaseObjectModel model, IGameDonkey engine, ContentManager content)
		{
			_states = CreateStateContainer();
			_states.LoadContent(model, this, engine, content);
		}

		/// <summary>
		/// Runs after the object's clock has been updated.
		/// </summary>
		internal void Update()
		{
			_animationTimer.Update(_clock);
			if (!_animationTimer.Paused && !_animationTimer.HasTimeRemaining)
			{
				_animationTimer.Stop();
				SendStateMessage(EMessage.Init.ToString());
			}
		}
	}

	/// <summary>
	/// A character: games say how it takes damage, dies and answers hits and input.
	/// </summary>
	public abstract class PlayerObject : BaseObject
	{
		public abstract float Health { get; set; }

		protected PlayerObject(GameObjectType objectType, HitPauseClock clock, int queueId)
			: base(objectType, clock, queueId)
		{
		}

		public virtual void GetPlayerInput(InputWrapper controller, List<PlayerQueue> badGuys, bool ignoreAttackInput)
		{
		}

		public virtual void HitResponse(IGameDonkey engine)
		{
		}

		protected virtual void RespondToGroundHit(Hit groundHit, IGameDonkey engine)
		{
		}

		protected virtual void RespondToCeilingHit(Hit ceilingHit, IGameDonkey engine)
		{
		}

		protected virtual void RespondToLeftWallHit(Hit wallHit, IGameDonkey engine)
		{
		}

		protected virtual void RespondToRightWallHit(Hit wallHit, IGameDonkey engine)
		{
		}

		public abstract void ResetHealth();

		public abstract bool CheckIfDead();

		public abstract void TakeDamage(float damage);

		public abstract void KillPlayer();
	}

	/// <summary>
	/// A player slot: its clock, name and character. Games say which character class it makes.
	/// </summary>
	public abstract class PlayerQueue
	{
		internal Color PlayerColor { get; }

		public HitPauseClock CharacterClock { get; } = new HitPauseClock();

		public int QueueId { get; internal set; }

		public string PlayerName { get; internal set; }

		public PlayerObject Character { get; private set; }

		protected PlayerQueue(Color playerColor)
		{
			PlayerColor = playerColor;
		}

		public abstract PlayerObject CreateAiPlayer();

		public abstract PlayerObject CreateHumanPlayer();

		/// <summary>
		/// Puts the character at the position in its initial state.
		/// </summary>
		public void Reset(Vector2 position)
		{
			Character.Position = position;
			Character.Reset();
		}

		internal void LoadCharacter(Filename dataFile, IGameDonkey engine, ContentManager content, bool isHuman)
		{
			Character = isHuman ? CreateHumanPlayer() : CreateAiPlayer();
			var model = new PlayerObjectModel(dataFile);
			model.ReadXmlFile(content);
			Character.LoadContent(model, engine, content);
		}

		internal void Update(GameClock clock)
		{
			CharacterClock.Update(clock);
			Character.Update();
		}
	}
}
