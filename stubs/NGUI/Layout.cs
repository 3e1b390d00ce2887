// Stand-in for NGUI 3 (UI library): panels and layout (UIPanel, UIScrollView, UITable, UIAnchor, UIStretch, UIFollowTarget). They keep their settings and lay nothing out.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
    public Vector4 baseClipRegion;

    // The clip region's size, or the screen's when the panel does not clip.
    public float width { get { return baseClipRegion.z > 0f ? baseClipRegion.z : Screen.width; } }
    public float height { get { return baseClipRegion.w > 0f ? baseClipRegion.w : Screen.height; } }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

public class UITable : MonoBehaviour
{
    public bool repositionNow, sorted;
}

public class UIAnchor : MonoBehaviour
{
    public GameObject container;
    public Vector2 relativeOffset;
}

public class UIStretch : MonoBehaviour
{
    public enum Style { None, Both }

    public Camera uiCamera;
    public GameObject container;
    public Style style = Style.None;
    public bool runOnlyOnce;
    public Vector2 relativeSize = Vector2.one;
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
}
