using System;
using UnityEngine;

namespace FSM
{
	/// <summary>
	/// A state of an FSM, a component on the owner's GameObject. parent is the owner the FSM was
	/// made for; only the current state is enabled.
	/// </summary>
	public class BaseState<T> : MonoBehaviour
	{
		public T parent;

		public virtual void OnEnter(Action callback)
		{
			enabled = true;
			if (callback != null)
				callback();
		}

		public virtual void OnExit(Action callback)
		{
			enabled = false;
			if (callback != null)
				callback();
		}
	}
}
