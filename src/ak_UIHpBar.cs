/*
 * A health bar with an optional trailing bar. Increases move both bars at once. Decreases move the
 * main bar at once while the trailing bar eases down to it in a coroutine, which shows recent
 * damage. Setting MaxHP also refills hp to the new maximum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ak_UIHpBar : MonoBehaviour
{
    [SerializeField]
    private UISprite sp;
    [SerializeField]
    private UISprite spFollow;
    [SerializeField]
    private UILabel hpPerc;

    float mHp;
    float mMaxHp;
    float mPercent = 1;

    public float percent
    {
        get
        {
            return mPercent;
        }
        set
        {
            float clamped = Mathf.Clamp01(value);
            // Redraws only when the clamped value actually changes.
            if (mPercent != clamped)
            {
                mPercent = clamped;
                ForceUpdate();
            }
        }
    }

    public float hp
    {
        get
        {
            return mHp;
        }
        set
        {
            mHp = Mathf.Clamp(value, 0, mMaxHp);
            // With max 100, setting hp to 130 stores 100, and setting it to 30 gives a percent of
            // 0.3.
            mPercent = 1f * mHp / mMaxHp;
            ForceUpdate();
        }
    }

    public float MaxHP
    {
        get
        {
            return mMaxHp;
        }
        set
        {
            mMaxHp = value;
            hp = mMaxHp;
        }
    }

    void ForceUpdate()
    {
        // An increase (or no change) snaps both bars. A decrease snaps the main bar directly only
        // when there is no trailing bar.
        if (mPercent >= sp.fillAmount)
        {
            sp.fillAmount = mPercent;
            if (spFollow != null)
            {
                spFollow.fillAmount = mPercent;
            }
        }
        else
        {
            if (spFollow != null)
            {
                AnimDamage(mPercent);
            }
            else
            {
                sp.fillAmount = mPercent;
            }
        }

        // The label is skipped while the maximum is zero.
        if (hpPerc != null && mMaxHp!=0)
        {
            hpPerc.text = mHp+"/"+mMaxHp;
        }
    }

    public void AnimDamage(float target)
    {
        // Stopping by name first ensures only one trailing animation runs; a new hit restarts it
        // from the trailing bar's current fill.
        StopCoroutine("damageC");
        StartCoroutine("damageC",target);
    }

    IEnumerator damageC(float target)
    {
        if (spFollow != null)
        {
            sp.fillAmount = target;
            // Each frame closes a fraction of the gap equal to 4 times the frame time. Once the
            // gap is 0.01 or less, the bar snaps to the target.
            while (spFollow.fillAmount - sp.fillAmount > 0.01f)
            {
                spFollow.fillAmount = Mathf.Lerp(spFollow.fillAmount, target, 4f * Time.deltaTime);
                yield return null;
            }
            spFollow.fillAmount = target;
        }
    }

    public void SetActive(bool active)
    {
        GetComponent<UISprite>().enabled = active;
        sp.enabled = active;
        if (spFollow!=null)
        {
            spFollow.enabled = active;
        }
    }
}
