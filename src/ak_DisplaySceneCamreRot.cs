/*
 * Sways this object's rotation around the Euler angles it had at Start, sampling two curves over a
 * repeating period timed with RealTime. It does nothing when SysInfoManager reports neither a high
 * nor a mid level, or when rotate is false.
 */
using UnityEngine;

using jalriNor.Unity;

public class ak_DisplaySceneCamreRot : SingletonScript<ak_DisplaySceneCamreRot> {
    public AnimationCurve eulerAngleXCurve;
    public AnimationCurve eulerAngleYCurve;
    private Vector3 originalEulerAngle;

    private float elapsed;
    public float period = 5f;
    public bool rotate = true;
    private Quaternion rot = Quaternion.identity;

    // Use this for initialization
    void Start() {
        originalEulerAngle = transform.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update() {
        if (!SysInfoManager.IsSysLevelHighOrMid) {
            return;
        }

        if (!rotate) {
            return;
        }

        elapsed += RealTime.deltaTime;
        // Wrapping to zero keeps elapsed/period within 0..1 for the curve samples.
        if (elapsed > period) {
            elapsed = 0;
        }

        float ex = eulerAngleXCurve.Evaluate(elapsed / period);
        // Yaw is scaled by 20, so a curve value of 0.5 adds 10 degrees.
        float ey = 20 * eulerAngleYCurve.Evaluate(elapsed / period);
        this.rot.eulerAngles = originalEulerAngle + new Vector3(ex, ey, 0);
        transform.rotation = this.rot;
    }
}
