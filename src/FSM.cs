using System.Collections.Generic;

namespace FSM
{
	/// <summary>
	/// Finite state machine of an owner P: states S, moved between by events E registered per state.
	/// </summary>
	public class FSM<E, S, P>
	{
		private P parent;
		private Dictionary<S, BaseState<P>> states = new Dictionary<S, BaseState<P>>();
		private Dictionary<S, Dictionary<E, S>> events = new Dictionary<S, Dictionary<E, S>>();
		private S current;
		private bool isEnable = false;

		public FSM(P parent)
		{
			this.parent = parent;
		}

		public bool IsEnable
		{
			get { return isEnable; }
		}

		public S Current_State
		{
			get { return current; }
		}

		// The current state's object (null when none was added for it).
		public BaseState<P> Current()
		{
			return states.GetValueOrDefault(current);
		}

		public void AddState(S state, BaseState<P> stateObj)
		{
			stateObj.parent = parent;
			stateObj.enabled = false;
			states[state] = stateObj;
		}

		// Event e in state from moves to state to.
		public void RegistEvent(S from, E e, S to)
		{
			Dictionary<E, S> map;
			if (!events.TryGetValue(from, out map))
			{
				map = new Dictionary<E, S>();
				events.Add(from, map);
			}
			map[e] = to;
		}

		// Turns the machine on in the given state (leaving the current one if it was on).
		public void Enable(S state)
		{
			if (isEnable)
				states[current].OnExit(null);

			current = state;
			isEnable = true;
			states[current].OnEnter(null);
		}

		// Turns the machine on in its current state, or off.
		public void Enable(bool enable)
		{
			if (enable == isEnable)
				return;

			isEnable = enable;
			if (enable)
				states[current].OnEnter(null);
			else
				states[current].OnExit(null);
		}

		// True when the current state has a move for the event.
		public bool CheckEvent(E e)
		{
			Dictionary<E, S> map;
			return isEnable && events.TryGetValue(current, out map) && map.ContainsKey(e);
		}

		public bool ChangeState(E e)
		{
			if (!CheckEvent(e))
				return false;

			S next = events[current][e];
			states[current].OnExit(null);
			current = next;
			states[current].OnEnter(null);
			return true;
		}
	}
}
