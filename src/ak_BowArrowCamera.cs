/*
 * Drives a preview camera that follows a target transform. Each frame it eases its position and
 * rotation toward the target, and while rotate is set it spins the target's parent about Y at
 * velocity.y degrees per second. Drag deltas from the UI, scaled by screen DPI, turn that parent
 * directly, with pitch held to ±30 degrees by EulerRange. Init picks a resolution factor from the
 * screen size and enables the camera, finding it on this object if none is assigned.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_BowArrowCamera : SingletonScript<ak_BowArrowCamera>
{
    public Camera renderCamera;
    public RenderTexture renderTexture;
    public bool rotate;
    public Transform target;
    public Transform trans;
    public Vector3 velocity;

    public void Rotate(Vector2 delta)
    {
        if (rotate)
        {
            // Pixels divided by DPI give inches, so one inch of drag turns 30 degrees on any
            // screen.
            var newdelta = delta * 30 / ScreenHelper.GetDpi();
            var newRot = target.parent.eulerAngles;
            // Vertical drag changes pitch (x) and horizontal drag changes yaw (y).
            newRot.x -= newdelta.y;
            newRot.y += newdelta.x;

            // eulerAngles reports 0..360, so a pitch of -10 reads as 350. EulerRange accepts that
            // value instead of snapping it to the limit.
            newRot.x = EulerRange(newRot.x, -30, 30);

            target.parent.eulerAngles = newRot;
        }
    }

    private void SetResolution(float percentage)
    {
        int width = Mathf.RoundToInt(Screen.width * percentage);
        int height = Mathf.RoundToInt(Screen.height * percentage);
    }

    public void Init()
    {
        if (renderCamera == null)
        {
            renderCamera = GetComponent<Camera>();
        }
        if (Screen.width >= 1920	|| Screen.height >= 1920)
        {
            //高清
            SetResolution(0.8f);
        }
        else if(Screen.width >= 800 || Screen.height >= 800)
        {
            //标清
            SetResolution(0.9f);
        }
        else
        {
            //流畅
            SetResolution(1.0f);
        }
        renderCamera.enabled = true;
    }
    void Update()
    {
        if (target != null)
        {
            if (rotate)
            {
                var camRotY = target.parent.localEulerAngles;
                camRotY.y += velocity.y * Time.deltaTime; // rotate speed
                target.parent.localEulerAngles = camRotY;
            }

            // A factor of deltaTime*12 closes about a fifth of the remaining gap per frame at 60
            // fps, so the camera trails the target.
            trans.position = Vector3.Lerp(trans.position, target.position, Time.deltaTime * 12);
            trans.rotation = Quaternion.Lerp(trans.rotation, target.rotation, Time.deltaTime * 12);
        }
    }

    /// <summary>
    /// Clamps an angle to a range that may straddle zero. With -30..30, 350 stays 350 (the same as
    /// -10). 100 lies in the gap 30..330 and is nearer 30 (70 against 230), so it becomes 30. 300
    /// is nearer 330 (270 against 30), so it becomes -30.
    /// </summary>
    public static float EulerRange(float value, float minI, float maxI)
    {
        float minR = Mathf.Min(minI, maxI);
        float maxR = Mathf.Max(minI, maxI);

        if (minR < 0 && maxR > 0)
        {
            if (value > 360)
            {
                value = value - 360;
            }
            else if (value < 0)
            {
                value = value + 360;
            }
            if (value > maxR && value < minR + 360)
            {
                value = ((value - maxR) <= (minR + 360 - value)) ? maxR : minR;
            }
            return value;
        }
        else if (minR < 0 && maxR < 0)
        {
            // For an all-negative range, positive angles are shifted down by 360, or by 720 above
            // 360, before a plain clamp.
            if (value > 360)
            {
                value = value - 720;
            }
            else if (value > 0)
            {
                value = value - 360;
            }
            value = Mathf.Max(minR, Mathf.Min(maxR, value));
            return value;
        }
        else
        {
            // Otherwise the angle is wrapped once into 0..360 and clamped plainly.
            if (value > 360)
            {
                value = value - 360;
            }
            else if (value < 0)
            {
                value = value + 360;
            }
            value = Mathf.Max(minR, Mathf.Min(maxR, value));

            return value;
        }
    }

}
