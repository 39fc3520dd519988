using UnityEngine;

/// <summary>
/// A state of a unit's FSM. Only the current state is enabled, and it runs CachedUpdate each frame.
/// </summary>
public class UnitStateBase : FSM.BaseState<Unit>
{
	public virtual void OnInitialize(Unit _parent)
	{
		parent = _parent;
	}

	void Update()
	{
		CachedUpdate();
	}

	public virtual void CachedUpdate()
	{
	}
}
