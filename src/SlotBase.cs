using UnityEngine;

/// <summary>
/// Base of the slot and row objects in lists. Init takes the slot's data (subclasses store it
/// before calling base.Init), then finds the controls and fills the slot.
/// </summary>
public class SlotBase : MonoBehaviour
{
	public virtual void Init(params object[] _baseData)
	{
		InitControls();
		FillSlot();
	}

	protected virtual void InitControls()
	{
	}

	public virtual void FillSlot()
	{
	}
}
