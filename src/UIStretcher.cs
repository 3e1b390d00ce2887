/*
 * Sets up a UIStretch with Both style, adding one if it is missing. With Scale on, the relative
 * size is computed so a width×height widget designed for a 480×800 screen keeps its proportions on
 * the real screen. With Scale off, the Inspector relativeSize and container are passed through.
 * Set runs in Awake and on every Scale assignment.
 */
using UnityEngine;

public class UIStretcher : MonoBehaviour
{
    public Camera uiCamera;
    public bool runOnlyOnce;
    public int width;
    public int height;

    public UIStretch uiStretch;
    public Vector2 relativeSize;

    public GameObject container;

    private bool scale = true;
    public ScaleType scaleType = ScaleType.Min;

    public int origScreenWidth = 480;
    public int origScreenHeight = 800;

    public bool Scale
    {
        get { return scale; }
        // Assigning Scale reapplies the settings at once.
        set { scale = value; Set(); }
    }


    private void Awake()
    {
        // Fixes the reference resolution, overriding any Inspector values.
        origScreenWidth = 480;
        origScreenHeight = 800;
        Set();
        // runOnlyOnce disables this component after the first Set and is also passed on to
        // UIStretch.
        if (runOnlyOnce)
        {
            enabled = false;
        }
    }

    void Set()
    {
        uiStretch = gameObject.GetComponent<UIStretch>();
        if (uiStretch == null)
        {
            uiStretch = gameObject.AddComponent<UIStretch>();
        }

        uiStretch.uiCamera = uiCamera;
        uiStretch.style = UIStretch.Style.Both;
        uiStretch.runOnlyOnce = runOnlyOnce;
        if (scale)
        {
            uiStretch.relativeSize = GetRelativeSize();
            // With no container, UIStretch measures against the camera or screen, which the
            // computed fractions assume.
            uiStretch.container = null;
        }
        else
        {
            uiStretch.relativeSize = relativeSize;
            uiStretch.container = container;
        }
    }

    Vector2 GetRelativeSize()
    {
        float newWidth = 0;
        float newHeight = 0;

        float xScale = Screen.width * 1f / origScreenWidth;
        float yScale = Screen.height * 1f / origScreenHeight;

        if (scaleType == ScaleType.Min)
        {
            // Min resolves to Width or Height by the smaller factor and overwrites scaleType, so
            // later calls keep that choice even if the screen changes.
            bool isMinWidth = (xScale < yScale);
            if (isMinWidth)
            {
                scaleType = ScaleType.Width;
            }
            else
            {
                scaleType = ScaleType.Height;
            }
        }

        switch (scaleType)
        {
            case ScaleType.Width:
                {
                    // Both axes scale by xScale. On a 720×1280 screen xScale is 1.5 and yScale
                    // 1.6, so Min picks Width. A 240×100 widget then gets (0.5, 0.117), which is
                    // 360×150 pixels.
                    newWidth = width * 1f / origScreenWidth;
                    newHeight = height * xScale / Screen.height;
                    break;
                }
            case ScaleType.Height:
                {
                    // Mirrors the Width case, with both axes scaled by yScale.
                    newWidth = width * yScale / Screen.width;
                    newHeight = height * 1f / origScreenHeight;
                    break;
                }
            case ScaleType.Both:
            default:
                {
                    // Each axis scales by its own factor, so the widget stretches with the
                    // screen's aspect ratio.
                    newWidth = width * 1f / origScreenWidth;
                    newHeight = height * 1f / origScreenHeight;
                    break;
                }
        }
        return new Vector2(newWidth, newHeight);
    }

    public enum ScaleType
    {
        Width,
        Height,
        Min,
        Both,
    }
}
