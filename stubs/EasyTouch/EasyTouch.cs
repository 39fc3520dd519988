// Stand-in for EasyTouch's EasyTouch: the touch manager's settings; no touches are read.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public static EasyTouch instance;

	public bool enable = true;
	public bool enabledNGuiMode;
	public List<Camera> nGUICameras = new List<Camera>();
	public LayerMask nGUILayers;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}
