/*
 * Turns drag input into camera yaw and pitch. OnDrag adds to x and y, directly or through inertia
 * while aiming. LateUpdate decays the inertia, pauses or resumes the camera's sway, clamps both
 * angles, pushes them to ak_CameraController and raycasts forward to report the enemy under the
 * view centre. Public setters let other code place, reset or lerp the angles.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_SimpleConctrol : SingletonScript<ak_SimpleConctrol>
{
    public Transform target;
    
    public float xSpeed = 80.0F;
    public float ySpeed = 50.0F;

    public float DrawingXSpeed = 20.0F;
    public float DrawingYSpeed = 20.0F;

    private float x = 0F;
    private float y = 0F;

    private float distance = 10.0F;

    public float xMinLimit = -80f;
    public float xMaxLimit = 80f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    
    public bool UseInertia = true;

    /// <summary>
    /// Inertia built up from drags while aiming; LateUpdate adds it to x and y and decays it.
    /// </summary>
    private  Vector2 acc = Vector2.zero;
    bool dragged ;

    float holdingTime;
    /// <summary>
    /// Touch position from the previous LateUpdate, used to tell a still finger from a moving one.
    /// </summary>
    Vector2 lastPosition;
    ak_SimpleButton shootButton;
    
    public bool Dragged
    {
        get
        {
            return dragged;
        }
        set
        {
            dragged = value;
        }
    }
    ak_CameraController cameraController;
    
    bool isDragging;
    void Start()
    {
        dragged = false;
        
        if (target == null)
        {
            target = Camera.main.transform;
        }
        
        cameraController = target.GetComponent<ak_CameraController>();
        
        lastPosition = UICamera.lastTouchPosition;
        
        shootButton = FindObjectOfType(typeof(ak_SimpleButton)) as ak_SimpleButton;
    }

    void Update () {	
	}


    /// <summary>
    /// 初始化摄像机的旋转极限
    /// </summary>
    public void InitCameraConstraints(float xMin, float xMax, float yMin, float yMax) {
        xMinLimit = xMin;
        xMaxLimit = xMax;
        yMinLimit = yMin;
        yMaxLimit = yMax;
    }
    
    void OnDragStart() {
        isDragging = true;
    }
    
    void OnDrag(Vector2 delta) {
        dragged = true;
        // can drag camera, set x y
        if (!SingletonScript<ak_InGameManager>.Instance.CanDragCamera())
        {
            return;
        }
        if (SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().IsAiming)
        {
            if (UseInertia) {
                acc += delta * 0.02f;
            } else {
                // A narrower field of view slows aiming: fov 15 gives a factor of 0.5, and fov 30
                // or more gives 1.
                float factor = target.GetComponent<Camera>().fov / 30;
                factor = Mathf.Clamp01(factor);
                int sensitivity = jalriNor.Cs.Singleton<GameContext>.Instance.setting_sensitivity;
                float power = 0.6f;
                // Sensitivity 0 to 100 maps to 0.6 to 1.0; sensitivity 50 gives 0.6 + 0.4 × 0.5 =
                // 0.8.
                float drawingFactor = power + (1 - power) * ((1.0f * sensitivity) / 100);

                x += delta.x * DrawingXSpeed * 0.02f * factor * drawingFactor;
                y -= delta.y * DrawingYSpeed * 0.02f * factor * drawingFactor;
            }
        }
        else
        {
            x += delta.x * xSpeed * 0.02f;
            y -= delta.y * ySpeed * 0.02f;
        } 
        
        // Any drag movement restarts the hold timer that resumes sway.
        holdingTime = 0;
    }
    
    void OnDragEnd() {
        isDragging = false;
    }
    
    void DecreaseAcc(float ratio) {
        // Inertia decays only when the finger is lifted or still; ratio 3 at a 0.02 second frame
        // shrinks it by 6% per frame.
        if (!isDragging || isDraggingHold(UICamera.lastTouchPosition)) {
            acc = Vector2.Lerp(acc, Vector2.zero, ratio * Time.deltaTime);
        }
    }
    
    /// <summary>
    /// 是否在拖动，但是手指保持不动
    /// </summary>
    bool isDraggingHold(Vector2 currentTouchPos) {
        // Still means the touch moved less than 0.01 since the last frame's touch position.
        return isDragging && (currentTouchPos - lastPosition).magnitude < 0.01f;
    }
    


    void LateUpdate()
    {
        if (target)
        {
            if (UseInertia) {
                // Inertia moves the view only while aiming, though it decays regardless.
                DecreaseAcc(3);
				if (SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().IsAiming)
                {
                    x += acc.x * DrawingXSpeed * 0.02f;
                    y -= acc.y * DrawingYSpeed * 0.02f;
                }
            }
            
            // Checked against lastPosition before it is refreshed at the end of this method.
            bool holding = isDraggingHold(UICamera.lastTouchPosition);

            if (holding) {
                holdingTime += Time.deltaTime;
            }
            
            // stop camera sway when draging
            if(isDragging && !holding) {
                cameraController.SetSwayPaused(true);
            }
            
            // resume sway after holding a certain time
            if (holdingTime >= 0.5f || !isDragging)
            {
                cameraController.SetSwayPaused(false);
            }
            
            x = ClampAngle (x, xMinLimit, xMaxLimit);
            y = ClampAngle (y, yMinLimit, yMaxLimit);

            // Pitch is passed before yaw.
            cameraController.SetDragFactor(y, x);
            
            Ray ray = new Ray(target.transform.position, target.transform.forward);
            RaycastHit hit;
            // The ray from the camera has no distance limit; a miss clears the found enemy.
            if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
            {
                handleRaycastHit(hit);
            }
            else
            {
                SingletonScript<ak_InGameManager>.Instance.FindEnemy(false, null);
            }
        }

		lastPosition = UICamera.lastTouchPosition;
    }
    
    /// <summary>
    /// Wraps once by 360, then clamps; 400 becomes 40, which limits of -20 to 80 leave unchanged.
    /// </summary>
    private float ClampAngle (float angle, float min, float max) {
        if (angle < -360F) 
            angle += 360F;
        if (angle > 360F) 
            angle -= 360F;
        return Mathf.Clamp (angle, min, max);
    }

    private void handleRaycastHit(RaycastHit hit)
    {
        ak_Enemy enemy = hit.collider.GetComponent<ak_Enemy>();
        
        if(enemy == null) {
            ak_ColliderObject collObj = hit.collider.GetComponent<ak_ColliderObject>();
            if (collObj != null)
            {
                // Part colliders point to their enemy through ak_ColliderObject.parent.
                enemy = collObj.parent.GetComponent<ak_Enemy>();
            }
        }
        
        if (enemy != null)
        {
            SingletonScript<ak_InGameManager>.Instance.FindEnemy(true, enemy);
        }
        else
        {
            SingletonScript<ak_InGameManager>.Instance.FindEnemy(false, null);
        }
    }




    /// <summary>
    /// set camera dragfactor
    /// </summary>
    public void SetX(float _x) {
        x = ClampAngle (_x, xMinLimit, xMaxLimit);
        cameraController.SetDragFactor(y, x);
    }

    public void SetY(float _y) {
        y = ClampAngle (_y, yMinLimit, yMaxLimit);
        cameraController.SetDragFactor(y, x);
    }

    public void resetXY() {
        x = y = 0;
    }

    public void ResetX() {
        x = 0;
    }

    public void ResetY() {
        y = 0;
    }
    
    /// <summary>
    /// Moves x and y without clamping or pushing them; LateUpdate clamps and applies them next.
    /// </summary>
    public void DragFactorLerp(float toX, float toY, float t) {
        x = Mathf.Lerp(x, toX, t);
        y = Mathf.Lerp(y, toY, t);
    }

    /// <summary>
    /// Compares with a tolerance of 0.001 per axis.
    /// </summary>
    public bool EqualToDragFactor(Vector2 vec) {
        return Mathf.Abs(vec.x - x) < 0.001f &&  Mathf.Abs(vec.y - y) < 0.001f;
    }
}
