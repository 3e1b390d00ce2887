/*
 * Runs a temporary close-up shot. While enabled, it parents this object's camera to a target and
 * switches off the main and bow cameras. Each physics step it eases toward a point above and ahead
 * of the target while looking at it. After staying near that point for stayTime, it invokes the
 * end callback, returns the camera to the main camera's parent and pose, and switches back.
 * Parenting only happens in Awake and OnEnable, so a target set while enabled is followed but not
 * parented to.
 */
using System;
using UnityEngine;

public class ak_CloseUpCamera : MonoBehaviour {
    [SerializeField]
    private float distance = 3f;

    [SerializeField]
    private Transform mainCamera;

    [SerializeField]
    private Transform bowCamera;

    [SerializeField]
    private Transform target;

    [SerializeField]
    private float height = 1f;

    [SerializeField]
    private float damping = 5f;

    [SerializeField]
    private bool smoothRotation = true;

    [SerializeField]
    private float rotationDamping = 10f;

    [SerializeField]
    private float bumperDistanceCheck = 2.5f;

    [SerializeField]
    private float bumperCameraHeight = 1f;

    [SerializeField]
    private Vector3 bumperRayOffset;

    [SerializeField]
    private Vector3 targetLookAtOffset;

    [SerializeField]
    private float stayTime = 2f;

    /// <summary>
    /// Seconds spent within 0.1 units of the destination. It is zeroed only in OnEnable, so time
    /// from separate near passes adds up.
    /// </summary>
    private float stayTimer;
    private Action endCallback;

    private void Awake() {
        this.camera.transform.parent = this.target;
    }

    private void OnEnable() {
        this.camera.transform.parent = this.target;
        this.mainCamera.gameObject.SetActiveRecursively(false);
        this.bowCamera.gameObject.active = false;
        this.stayTimer = 0f;
    }

    private void FixedUpdate() {
        // A missing target ends the shot at once, without calling the end callback or restoring
        // the camera pose.
        if (this.target == null) {
            disableCloseUp();
            return;
        }
        // Local point (0, height, distance) on the target: with the defaults, 1 up and 3 along its
        // forward axis, scaled by its transform.
        Vector3 destination = this.target.TransformPoint(0f, this.height, this.distance);
        RaycastHit hitInfo;

        Vector3 bumperDirection = this.target.transform.TransformDirection(Vector3.forward);
        // Ray goes from the target toward its goal. If it hits something other than the target, the
        // camera is pulled to the hit point's x and z so the obstacle does not block the view.
        if (Physics.Raycast(this.target.TransformPoint(this.bumperRayOffset), bumperDirection, out hitInfo, this.bumperDistanceCheck)) {
            if (hitInfo.transform != this.target) {
                destination.x = hitInfo.point.x;
                destination.z = hitInfo.point.z;
                destination.y = Mathf.Lerp(hitInfo.point.y + this.bumperCameraHeight, destination.y, Time.deltaTime * this.damping);
            }
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so with damping 5 and a 0.02 s
        // step the camera closes 10% of the remaining gap per step.
        this.transform.position = Vector3.Lerp(this.transform.position, destination, Time.deltaTime * this.damping);
        Vector3 targetPosition = this.target.TransformPoint(this.targetLookAtOffset);

        if (this.smoothRotation) {
            Quaternion rotation = Quaternion.LookRotation(targetPosition - this.transform.position, this.target.up);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * this.rotationDamping);
        } else {
            this.transform.rotation = Quaternion.LookRotation(targetPosition - this.transform.position, this.target.up);
        }

        // カメラの座標が近づいている か?を調べる
        if ((destination - this.transform.position).sqrMagnitude <= 0.01f) {
            // カメラの座標がほぼ同じなら規定の時間待って処理.
            this.stayTimer = this.stayTimer + Time.fixedDeltaTime;
            // A squared distance of 0.01 means within 0.1 units; with stayTime 2 and a 0.02 s step
            // this takes 100 near steps.
            if (this.stayTimer >= this.stayTime) {
                // The callback runs before the camera is handed back, while the close-up is still
                // active.
                if (this.endCallback != null) {
                    this.endCallback.Invoke();
                }
        
                // カメラを戻す
                this.camera.transform.parent = mainCamera.parent;
                this.camera.transform.position = this.mainCamera.position;
                this.camera.transform.rotation = this.mainCamera.rotation;
                // Deactivating this object stops FixedUpdate; reactivation runs OnEnable, which
                // reparents the camera and clears the timer.
                disableCloseUp();
            }
        }
    }

    public void SetTarget(Transform target) {
        this.target = target;
    }

    public void SetEndCallback(Action callback) {
        this.endCallback = callback;
    }

    private void disableCloseUp() {
        this.gameObject.SetActiveRecursively(false);
        this.mainCamera.gameObject.SetActiveRecursively(true);
        this.bowCamera.gameObject.active = true;
    }
}
