// Stand-in for the StateMachineBuddy library: table-driven state machines (int and string states). Written from the project's call sites.
using System;
using System.Collections.Generic;

namespace StateMachineBuddy
{
	/// <summary>
	/// The states left and entered by a state change.
	/// </summary>
	public class StateChangeEventArgs : EventArgs
	{
		public int OldState { get; }

		public int NewState { get; }

		public StateChangeEventArgs(int oldState, int newState)
		{
			OldState = oldState;
			NewState = newState;
		}
	}

	/// <summary>
	/// A state machine over int states and messages: a table of state x message -> next state.
	/// </summary>
	public class StateMachine
	{
		private int[,] _table = new int[0, 0];
		private int _messageOffset;

		public int CurrentState { get; private set; }

		/// <summary>
		/// Raised after CurrentState has changed, and only when it has.
		/// </summary>
		public event EventHandler<StateChangeEventArgs> StateChangedEvent;

#pragma warning disable CS0067 // nothing in the project resets a machine, but it listens for it
		public event EventHandler<StateChangeEventArgs> ResetEvent;
#pragma warning restore CS0067

		/// <summary>
		/// Sizes the table; every entry starts as "stay in the same state". Enters the initial state without an event.
		/// </summary>
		public void Set(int numStates, int numMessages, int initialState = 0, int messageOffset = 0)
		{
			_table = new int[numStates, numMessages];
			for (var state = 0; state < numStates; state++)
			{
				for (var message = 0; message < numMessages; message++)
				{
					_table[state, message] = state;
				}
			}
			_messageOffset = messageOffset;
			CurrentState = initialState;
		}

		/// <summary>
		/// Names the states or the messages after an enum. The names are only for display; this stand-in shows none.
		/// </summary>
		public void SetNames(Type enumType, bool isStates)
		{
		}

		public void SetEntry(int state, int message, int nextState)
		{
			_table[state, message - _messageOffset] = nextState;
		}

		/// <summary>
		/// Looks up the current state and the message; changes state and raises StateChangedEvent if the entry leads elsewhere.
		/// </summary>
		/// <returns>true if the state changed</returns>
		public bool SendStateMessage(int message)
		{
			return ChangeState(_table[CurrentState, message - _messageOffset]);
		}

		/// <summary>
		/// Goes to the state directly; forcing the current state does nothing.
		/// </summary>
		public void ForceState(int state)
		{
			ChangeState(state);
		}

		private bool ChangeState(int nextState)
		{
			if (nextState == CurrentState)
			{
				return false;
			}

			var oldState = CurrentState;
			CurrentState = nextState;
			StateChangedEvent?.Invoke(this, new StateChangeEventArgs(oldState, nextState));
			return true;
		}
	}

	/// <summary>
	/// A state machine over string states and messages, named from enums.
	/// </summary>
	public class HybridStateMachine
	{
		private readonly List<string> _states = new List<string>();
		private readonly List<string> _messages = new List<string>();
		private readonly Dictionary<(string state, string message), string> _table = new Dictionary<(string state, string message), string>();

		private string _initialState;

		public IEnumerable<string> States => _states;

		public string CurrentState { get; private set; }

		/// <summary>
		/// Adds the names of an enum's members as states.
		/// </summary>
		public void AddStates(Type enumType)
		{
			_states.AddRange(Enum.GetNames(enumType));
		}

		/// <summary>
		/// Adds the names of an enum's members as messages.
		/// </summary>
		public void AddMessages(Type enumType)
		{
			_messages.AddRange(Enum.GetNames(enumType));
		}

		public void SetInitialState(string state)
		{
			_initialState = state;
			CurrentState = state;
		}

		/// <summary>
		/// Sets the entry: in this state, this message leads to the next state.
		/// </summary>
		public void Set(string state, string message, string nextState)
		{
			_table[(state, message)] = nextState;
		}

		/// <summary>
		/// Goes to the entry's next state; a message with no entry changes nothing.
		/// </summary>
		/// <returns>true if the state changed</returns>
		public bool SendStateMessage(string message)
		{
			if (!_table.TryGetValue((CurrentState, message), out var nextState) || nextState == CurrentState)
			{
				return false;
			}

			CurrentState = nextState;
			return true;
		}

		/// <summary>
		/// Goes back to the initial state.
		/// </summary>
		public void ResetToInitialState()
		{
			CurrentState = _initialState;
		}
	}
}
