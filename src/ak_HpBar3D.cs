/*
 * Drives a 3D health bar built from two MeshAndUV fills. sp shows the value at once, and the
 * optional spFollow trails behind on losses, easing down in a coroutine. Setting hp or percent
 * clamps the value and refreshes the fills. Each frame the bar scales up with its distance from
 * the Player-tagged object.
 */
using UnityEngine;
using System.Collections;

public class ak_HpBar3D : MonoBehaviour
{
    [SerializeField]
    MeshAndUV sp;
    [SerializeField]
    MeshAndUV spFollow;

    private float mHp;
    private float mMaxHp;

    private Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    float mPercent = 1;

    public float percent {
        get { return mPercent; }
        set
        {
            float p = Mathf.Clamp01(value);

            // Refreshing is skipped when the clamped value is unchanged.
            if (mPercent != p)
            {
                mPercent = p;
                ForceUpdate();
            }
        }
    }

    /// <summary>
    /// 备注：用于bar显示血量时
    /// </summary>
    public float hp
    {
        get { return mHp; }
        set
        {
            // The value is clamped to 0..MaxHP and converted to a fraction: max 200 and hp 50 give
            // 0.25.
            mHp = Mathf.Clamp(value, 0, mMaxHp);
            mPercent = 1f * mHp / mMaxHp;
            ForceUpdate();
        }
    }

    public float MaxHP
    {
        get { return mMaxHp; }
        set 
        {
            this.mMaxHp = value;
            // Refills mHp but leaves mPercent and the fills as they were until hp or percent is
            // set.
            mHp = mMaxHp;
        }
    }

    void ForceUpdate()
    {
        // Gains snap both fills; losses drop sp at once and ease spFollow down when it exists.
        if (mPercent >= sp.fillAmount)
        {
            sp.fillAmount = mPercent;
            if (spFollow != null)
                spFollow.fillAmount = mPercent;
        }
        else
        {
            if (spFollow != null)
                AnimDamage(mPercent);  
            else
                sp.fillAmount = mPercent;
        }
    }

    public void AnimDamage(float target)
    {
        // Stopping by name works only on coroutines started by name, so a new hit restarts the
        // trail from spFollow's current fill.
        StopCoroutine("damageC");
        StartCoroutine("damageC", target);
    }

    IEnumerator damageC(float target)
    {
        if (spFollow == null)
        {
            yield break;
        }

        sp.fillAmount = target;

        // Each frame spFollow moves 4·deltaTime of the way toward the target until it is within
        // 0.01, then it snaps.
        while (spFollow.fillAmount - sp.fillAmount > 0.01f)
        {
            spFollow.fillAmount = Mathf.Lerp(spFollow.fillAmount, target, 4 * Time.deltaTime);
            yield return null;
        }

        spFollow.fillAmount = target;
    }

    void Update()
    {
        float sqrDistance = Vector3.SqrMagnitude(player.position - transform.position);
		Vector3 newScale = Vector3.one;

        // Lerp clamps its factor, so the scale runs from 1 at the player to 6 at 70 units and
        // beyond. At 35 units the factor is 1225/4900 = 0.25, giving 2.25.
        newScale = (1 + Mathf.Lerp(0, 5, sqrDistance / (70f * 70f))) * newScale;
        transform.localScale = newScale;
    }
}
