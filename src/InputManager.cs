using System;
using UnityEngine;

/// <summary>
/// Dispatches touch/mouse input. Receivers added here get the pointer events that hit no UI.
/// Each frame the first button (or touch) makes at most one event, a ray from the main camera
/// through the pointer: PRESS when it goes down, DRAG while it moves held, CLICK when it comes up
/// without a drag. An event whose ray first hits a UI widget is left to NGUI; any other goes to the
/// receivers, then to the IInputObject (building, town unit) whose collider the ray hits.
/// </summary>
public class InputManager : Immortal<InputManager>
{
	private Action<POINTER_INFO> nonUIHitDelegate;

	private Vector3 lastPos;
	private bool dragged;

	public void AddNonUIHitDelegate(Action<POINTER_INFO> del)
	{
		nonUIHitDelegate += del;
	}

	void Update()
	{
		Camera cam = Camera.main;
		if (cam == null)
			return;

		POINTER_INFO ptr = new POINTER_INFO();
		if (Input.GetMouseButtonDown(0))
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
			dragged = false;
		}
		else if (Input.GetMouseButton(0) && Input.mousePosition != lastPos)
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.DRAG;
			dragged = true;
		}
		else if (Input.GetMouseButtonUp(0) && !dragged)
			ptr.evt = POINTER_INFO.INPUT_EVENT.CLICK;
		else
			return;
		lastPos = Input.mousePosition;
		ptr.ray = cam.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;
		bool hitAny = Physics.Raycast(ptr.ray, out hit);
		if (hitAny && hit.collider.GetComponentInParent<UIPanel>() != null)
			return;

		if (nonUIHitDelegate != null)
			nonUIHitDelegate(ptr);

		IInputObject target = hitAny ? hit.collider.GetComponent<IInputObject>() : null;
		if (target != null)
			target.InputEvent(ptr);
	}
}
