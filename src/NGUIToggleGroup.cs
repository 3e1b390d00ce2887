/*
 * Gathers the child NGUIToggles in Start, registers itself with each one, and chooses the first.
 * Unless isMultipleChoose is set, choosing a toggle unchooses every other toggle.
 */
using UnityEngine;

public class NGUIToggleGroup : MonoBehaviour
{
    public bool isMultipleChoose;

    NGUIToggle[] toggles;
    NGUIToggle current;

    void Start()
    {
        toggles = GetComponentsInChildren<NGUIToggle>();
        foreach (NGUIToggle toggle in toggles)
        {
            toggle.SetGroup(this);
        }
        // Start needs at least one child toggle, because it reads toggles[0].
        Choose(toggles[0]);
    }

    public void Choose(NGUIToggle toggle)
    {
        if (!isMultipleChoose)
        {
            foreach (NGUIToggle t in toggles)
            {
                if (t != toggle)
                {
                    t.UnChoose();
                }
            }
        }
        current = toggle;

        // Passing null unchooses every toggle in single-choice mode and leaves none chosen.
        if (current != null)
        {
            current.Choose();
        }
    }

    public void UnChoose(NGUIToggle toggle)
    {
    }
}
