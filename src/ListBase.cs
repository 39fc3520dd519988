using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A menu or list inside a panel of type T. Init runs when the object wakes; the panel calls
/// ShowList to fill it. Rows made with AddContents are kept in contentsList.
/// </summary>
public class ListBase<T> : MonoBehaviour where T : UIBasePanel
{
	private T _parentPanel;

	// The panel this list sits in.
	protected T parentPanel
	{
		get
		{
			if (_parentPanel == null)
				_parentPanel = GetComponentInParent<T>();
			return _parentPanel;
		}
	}

	public UIScrollView scrollView;

	protected List<GameObject> contentsList = new List<GameObject>();

	void Awake()
	{
		Init();
	}

	protected virtual void Init()
	{
	}

	public virtual void ShowList(int type, params object[] args)
	{
	}

	// Makes a row from prefab under parent (this list when null) and keeps it in contentsList.
	protected GameObject AddContents(GameObject prefab, Transform parent = null, string name = null)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = parent != null ? parent : transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		if (name != null)
			go.name = name;
		go.SetActive(true);

		contentsList.Add(go);
		return go;
	}

	// The row at index, renamed when name is given.
	protected GameObject SetContents(int index, string name)
	{
		GameObject go = contentsList[index];
		if (name != null)
			go.name = name;
		return go;
	}

	protected void ClearContents()
	{
		for (int i = 0; i < contentsList.Count; i++)
		{
			if (contentsList[i] != null)
			{
				contentsList[i].transform.parent = null;
				Destroy(contentsList[i]);
			}
		}
		contentsList.Clear();
	}

	protected void ResetPosition()
	{
		if (scrollView != null)
			scrollView.ResetPosition();
	}
}
