/*
 * Tweens a target to 1.08 scale over 0.12 seconds while pressed and back to 1 on release. With no
 * target assigned, it uses the grandparent object.
 */
using UnityEngine;

public class ak_ButtonHoverEffect : MonoBehaviour
{
    public GameObject tweenTarget = null;
    static Vector3 hover = 1.08f * Vector3.one ;
    void Awake()
    {

        if (null == tweenTarget)
        {
            tweenTarget = transform.parent.parent.gameObject;
        }
    }

    protected void OnPress(bool pressed)
    {
        if (tweenTarget != null)
        {
            TweenScale.Begin(tweenTarget, 0.12f, pressed ? hover : Vector3.one); 
        }
    }
}
