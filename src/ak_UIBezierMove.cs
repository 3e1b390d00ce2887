/*
 * Moves this object along a cubic Bezier curve in local space over a set duration, then runs an
 * optional callback and destroys the object. Nothing moves until Init is called.
 */
using UnityEngine;
using System;

public class ak_UIBezierMove : MonoBehaviour {

    private float duration = 1f;
    private float elapsedTime = 0;

    private ak_UIBezier myBezier;
    private bool isInited;

    private Action endAction;

    public void Init(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Action endAction, float duration)
    {
        myBezier = new ak_UIBezier(p0, p1, p2, p3);
        this.endAction = endAction;
        this.duration = duration;
        isInited = true;
    }
	
	// Update is called once per frame
    void Update() {
        if (!isInited)
        {
            return;
        }
        elapsedTime += RealTime.deltaTime;
        // The curve parameter is elapsed/duration. With duration 0.5 and 0.25 elapsed, the point
        // is at t=0.5. On the frame the time runs out, the position is not set to the end point;
        // the callback runs and the object is destroyed.
        if (elapsedTime < duration)
        {
            transform.localPosition = myBezier.GetPointAtTime(elapsedTime / duration);
        }
        else
        {
            if (endAction != null)
            {
                endAction();
            }
            GameObject.Destroy(gameObject);
        }
    }
}
