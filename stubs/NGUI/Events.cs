// Stand-in for NGUI 3 (UI library): input (UICamera with the host's pointer entry points, UIEventListener), buttons, UISlider, NGUITools.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static Vector2 lastTouchPosition;

    // Host entry point: sends an NGUI event message to the touched object.
    public static void Notify(GameObject go, string msg, object arg)
    {
        if (arg == null) go.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
    }

    static void Touch(GameObject go)
    {
        currentCamera = NGUITools.FindCameraForLayer(go.layer);
        if (currentCamera == null) currentCamera = Camera.main;
    }

    // Host entry point: the pointer goes down on (true) or up from (false) the object.
    public static void Press(GameObject go, bool pressed)
    {
        Touch(go);
        if (pressed && currentCamera != null) lastTouchPosition = currentCamera.WorldToScreenPoint(go.transform.position);
        Notify(go, "OnPress", pressed);
    }

    // Host entry point: press, release and click.
    public static void Click(GameObject go)
    {
        Press(go, true);
        Press(go, false);
        Notify(go, "OnClick", null);
    }

    // Host entry point: one drag of the pointer by delta pixels (OnDragStart, OnDrag, OnDragEnd).
    public static void Drag(GameObject go, Vector2 delta)
    {
        Touch(go);
        lastTouchPosition = lastTouchPosition + delta;
        Notify(go, "OnDragStart", null);
        Notify(go, "OnDrag", delta);
        Notify(go, "OnDragEnd", null);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null) l = go.AddComponent<UIEventListener>();
        return l;
    }
}

public class UIButton : MonoBehaviour { }

public class UIImageButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
}

public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
    float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

    // A drag across the slider's widget width moves the value from 0 to 1.
    void OnDrag(Vector2 delta)
    {
        UIWidget w = GetComponentInChildren<UIWidget>();
        value = mValue + delta.x / (w != null && w.width > 0 ? w.width : 100f);
    }

    void OnDragEnd() { if (onDragFinished != null) onDragFinished(); }
}

public static class NGUITools
{
    // An enabled camera, preferring one with a UICamera (cameras here have no culling mask: each sees every layer).
    public static Camera FindCameraForLayer(int layer)
    {
        Camera found = null;
        foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
        {
            if (!c.enabled) continue;
            if (c.GetComponent<UICamera>() != null) return c;
            if (found == null) found = c;
        }
        return found;
    }
}
