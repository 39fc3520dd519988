// Stand-in for NGUI's UICamera: the UI input camera; delivers NGUI events (host-driven clicks and typing) to objects.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    public bool allowMultiTouch = true;

    public Camera camera { get { return GetComponent<Camera>(); } }

    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera cam in list)
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) return cam.camera;
            return null;
        }
    }

    protected void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    protected void OnDestroy()
    {
        list.Remove(this);
    }

    public static bool CanReceive(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        bool cameraOn = false;
        foreach (UICamera cam in list)
            if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy) cameraOn = true;
        if (!cameraOn) return false;
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    public static bool Click(GameObject go)
    {
        if (!CanReceive(go)) return false;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }

    public static bool Type(GameObject go, string text)
    {
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null || !CanReceive(go)) return false;
        input.isSelected = true;
        input.value = text;
        return true;
    }
}
