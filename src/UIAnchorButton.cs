/*
 * Shifts a UIAnchor's relativeOffset by offset while a GameObject is pressed, and restores it on
 * release. The target object and the anchor default to this GameObject.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Anchor Button")]
public class UIAnchorButton : MonoBehaviour
{
    public GameObject targetGo;
    public UIAnchor targetAnchor;
    public Vector2 normalAnchor;
    public Vector2 pressedAnchor;
    public Vector2 offset = new Vector2(0.02f, -0.01f);

    private void Start()
    {
        if (targetGo == null)
        {
            targetGo = gameObject;
        }
        if (targetAnchor == null)
        {
            targetAnchor = GetComponent<UIAnchor>();
        }

        // The rest and pressed offsets are fixed here, so later changes to the anchor or to offset
        // are not picked up. A rest offset of (0.5, 0.5) with the default offset presses to (0.52,
        // 0.49).
        normalAnchor = targetAnchor.relativeOffset;
        pressedAnchor = normalAnchor + offset;

        UIEventListener.Get(targetGo).onPress += OnGoPress;
    }

    private void OnDestroy()
    {
        if (targetGo != null)
        {
            // Removes the handler so that presses on targetGo no longer call into this destroyed
            // component.
            UIEventListener.Get(targetGo).onPress -= OnGoPress;
        }
    }

    public void OnGoPress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            targetAnchor.relativeOffset = pressedAnchor;
        }
        else
        {
            targetAnchor.relativeOffset = normalAnchor;
        }
    }
}
