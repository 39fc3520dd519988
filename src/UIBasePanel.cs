using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen opened with UIMgr.Open. The panel registers itself with UIMgr when it
/// starts, runs Init and, a frame later, LateInit; Show runs LateInit again with new parameters.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
	// The panel that is hiding or closing, read by UIMgr's hide and close handlers.
	public static UIBasePanel current;

	public UIMgr.UIType UIType = UIMgr.UIType.Default;
	public UIMgr.ShowOption ShowOption = UIMgr.ShowOption.Immediately;
	public bool Popup = false;
	public bool NotClear = false;
	public bool Managed = true;
	public float Depth = 0f;
	public float ZThickness = 0f;

	public object[] parameters;

	public List<EventDelegate> onClose = new List<EventDelegate>();
	public List<EventDelegate> onHide = new List<EventDelegate>();
	public List<EventDelegate> RefreshSlot = new List<EventDelegate>();

	// Called once the hide has finished (a frame after Hide).
	public System.Action HideSuccessCB;

	// True once LateInit has run after the panel was opened.
	public bool LateInitLode = false;

	// The panel's open event, when its view carries one.
	public UiOpenEvent _UiOpenEvent;

	IEnumerator Start()
	{
		_UiOpenEvent = GetComponent<UiOpenEvent>();
		Immortal<UIMgr>.instance.AddUI(this);

		Init();
		yield return null;

		LateInit();
		LateInitLode = true;
	}

	public virtual void Init()
	{
	}

	public virtual void LateInit()
	{
	}

	public void SetParams(params object[] args)
	{
		parameters = args;
	}

	public void Show(params object[] args)
	{
		parameters = args;
		gameObject.SetActive(true);
		LateInit();
	}

	public virtual void Hide()
	{
		current = this;
		EventDelegate.Execute(onHide);
		gameObject.SetActive(false);

		Immortal<UIMgr>.instance.StartCoroutine(HideSuccess());
	}

	IEnumerator HideSuccess()
	{
		yield return null;

		if (HideSuccessCB != null)
		{
			System.Action cb = HideSuccessCB;
			HideSuccessCB = null;
			cb();
		}
	}

	public void HideEvent()
	{
		Hide();
	}

	public virtual void Close()
	{
		current = this;
		EventDelegate.Execute(onClose);
		Immortal<UIMgr>.instance.OnClosePanel();
		Destroy(gameObject);
	}

	public void CloseEvent()
	{
		Close();
	}

	public virtual PrevReturnType Prev()
	{
		return PrevReturnType.None;
	}

	public virtual void OnDestroy()
	{
		Immortal<UIMgr>.instance.RemoveUI(this);
	}

	public T Find<T>(string path) where T : Component
	{
		return Find<T>(transform, path);
	}

	public static T Find<T>(Transform root, string path) where T : Component
	{
		GameObject go = Find(root, path);
		return go == null ? null : go.GetComponent<T>();
	}

	// The object at path under root, else the first one named path below it.
	public static GameObject Find(Transform root, string path)
	{
		Transform t = root.Find(path);
		if (t != null)
		{
			return t.gameObject;
		}

		Transform[] all = root.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < all.Length; i++)
		{
			if (all[i].name == path)
			{
				return all[i].gameObject;
			}
		}
		return null;
	}
}
