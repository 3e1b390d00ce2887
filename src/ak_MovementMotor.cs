/*
 * Base for movement motors. It holds the movement direction, target and facing, and reports
 * whether the target was reached through isTouched, which subclasses set.
 */
using UnityEngine;

public class ak_MovementMotor : MonoBehaviour {
	[HideInInspector] public Vector3 MovementDirection;
	[HideInInspector] public Vector3 MovementTarget;
	[HideInInspector] public Vector3 FacingDirection;

    protected bool isTouched;

    // 设置移动目标（这个函数只是用来做最后决定的，真正的移动需要子类自己实现）
	public virtual void SetTarget(Vector3 target)
	{

	}

    public virtual bool TouchTarget()
    {
        return isTouched;
    }
}
