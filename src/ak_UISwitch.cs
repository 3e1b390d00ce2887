/*
 * A two-state toggle that shows OnSprite when on and OffSprite when off. Setting On always
 * redraws, even when the value is unchanged, so the objects are synced only once On has been set.
 */
using UnityEngine;

public class ak_UISwitch : MonoBehaviour
{
    public GameObject OnSprite;
    public GameObject OffSprite;

    bool m_isOn = true;

    public bool On
    {
        set
        {
            if (m_isOn != value)
            {
                m_isOn = value;
            }
            ForceUpdate();
        }

        get
        {
            return m_isOn;
        }
    }

    void ForceUpdate()
    {
        if (OnSprite != null)
        {
            OnSprite.SetActiveRecursively(m_isOn);
        }

        if (OffSprite!=null)
        {
            OffSprite.SetActiveRecursively(!m_isOn);
        }
    }
}
