/*
 * Two-button toggle. The child UIButton whose name contains "on" shows the chosen look, and the
 * one containing "off" shows the unchosen look. Clicking the visible button flips the state and
 * tells the NGUIToggleGroup set through SetGroup, if there is one.
 */
using UnityEngine;

public class NGUIToggle : MonoBehaviour
{
    GameObject on;
    GameObject off;

    bool isShow;
    GameObject page;

    NGUIToggleGroup group;

    void Awake()
    {
        UIButton[] buttons = GetComponentsInChildren<UIButton>();
        foreach (UIButton button in buttons)
        {
            UIEventListener.Get(button.gameObject).onClick += ButtonClick;
            // Both substring checks run on every button, and the last match wins. A name like
            // "button_off" contains "on" as well, so it would fill both fields.
            if (button.name.Contains("on"))
            {
                on = button.gameObject;
            }
            if (button.name.Contains("off"))
            {
                off = button.gameObject;
            }
        }
        // Every toggle starts out chosen. In single-choice mode the group's Start then unchooses
        // all but the one it picks.
        Choose();
    }

    public void SetGroup(NGUIToggleGroup group)
    {
        this.group = group;
    }

    private void ButtonClick(GameObject button)
    {
        if (isShow)
        {
            return;
        }

        // "on" is tested first, so a name containing both substrings is always handled as the on
        // button.
        if (button.name.Contains("on"))
        {
            UnChoose();
            if (group != null)
            {
                group.UnChoose(this);
            }
        }
        else if (button.name.Contains("off"))
        {
            Choose();
            if (group != null)
            {
                group.Choose(this);
            }
        }
    }

    public void UnChoose()
    {
        if (page)
        {
            page.SetActiveRecursively(false);
        }
        on.SetActiveRecursively(false);
        off.SetActiveRecursively(true);
    }

    public void Choose()
    {
        if (page)
        {
            page.SetActiveRecursively(true);
        }
        on.SetActiveRecursively(true);
        off.SetActiveRecursively(false);
    }
}
