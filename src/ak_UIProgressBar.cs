/*
 * A fill bar with an optional percent label. Values are clamped to 0..1, and the bar is redrawn
 * only when the clamped value changes.
 */
using UnityEngine;

public class ak_UIProgressBar : MonoBehaviour
{
    [SerializeField]
    private UISprite sp;
    [SerializeField]
    private UILabel percent;

    float mValue;

    public float value
    {
        get
        {
            return mValue;
        }
        set
        {
            float clamped = Mathf.Clamp01(value);
            // mValue starts at 0, so setting 0 before any other value leaves the sprite and label
            // as they were.
            if (mValue != clamped)
            {
                mValue = clamped;
                ForceUpdate();
            }
        }
    }


    void ForceUpdate()
    {
        sp.fillAmount = mValue;
        if (percent!=null)
        {
            // Rounds to a whole percent, so 0.456 shows "46%".
            percent.text = string.Empty + Mathf.Round(100 * mValue) + "%";
        }
    }

    public void SetActive(bool active)
    {
        GetComponent<UISprite>().enabled = active;
        sp.enabled = active;
    }
}
