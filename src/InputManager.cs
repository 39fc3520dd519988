using System;

/// <summary>
/// Dispatches touch/mouse input. Receivers added here get the pointer events that hit no UI.
/// </summary>
public class InputManager : Immortal<InputManager>
{
	private Action<POINTER_INFO> nonUIHitDelegate;

	public void AddNonUIHitDelegate(Action<POINTER_INFO> del)
	{
		nonUIHitDelegate += del;
	}
}
