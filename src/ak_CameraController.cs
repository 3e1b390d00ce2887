/*
 * Aims the first-person view each late frame by combining a drag offset with an optional sway
 * offset. The drag offset is set from outside through SetDragFactor, and the sway offset comes
 * from two animation curves. The pitch part rotates camTransform, and the yaw part rotates the
 * parent player transform on top of the move controller's base angles. StartSway and StopSway
 * bracket the sway; StopSway also eases the camera's local position back to where it was on
 * enable. Awake scales SwayAmount by the equipped bow upgrade's stability. ShowBoss hands the view
 * to a close-up camera until that camera calls back.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;
using jalriNor.Excel;

public class ak_CameraController : MonoBehaviour
{


    public Transform camTransform;
    float elapsed = 0f;
    Vector3 originalPos;
    public AnimationCurve CurveX;
    public AnimationCurve CurveY;
    float dragFactorX = 0;
    float dragFactorY = 0;
    float swayFactorX = 0;
    float swayFactorY = 0;
    bool isSwaying = false;

    float swayAmountScale = 1f;
    [SerializeField]
    float maxSwayAmountScale = 3f;
    bool isSwayPaused;

    public float SwayAmount = 0.05f;

    public float Period = 8;



    [SerializeField]
    private ak_CloseUpCamera closeUpCamera;
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
        // The camera must sit under the player: the parent receives the yaw and holds the move
        // controller.
        player = transform.parent;
        moveController = player.GetComponent<ak_PlayerMoveController>();
        UpgradeConfig eq = ak_GameData.Instance.GetEquipedBowUpgrade();
        if (eq != null)
        {
            // Stability scales the sway; for example, stability 0.5 turns the default 0.05 into
            // 0.025.
            SwayAmount = SwayAmount * eq.stability;
        }
    }

    void OnEnable()
    {
        // Captured on every enable; this is the position that revert returns to after a sway.
        originalPos = camTransform.localPosition;
    }

    Transform player;
    ak_PlayerMoveController moveController;


    void LateUpdate()
    {
        // While focusing, the rotation is left as it is, so neither drag nor sway is applied.
        if (moveController.Focusing)
        {
            return;
        }

        if (isSwaying && !isSwayPaused)
        {
            elapsed += Time.deltaTime;

            // t runs from 0 to 1 over Period seconds; with Period 8, after 2 s t is 0.25. CurveY
            // feeds the pitch factor and CurveX the yaw factor.
            float t = elapsed / Period;

            swayFactorX = (swayAmountScale) * SwayAmount * CurveY.Evaluate(t);
            swayFactorY = (swayAmountScale) * SwayAmount * CurveX.Evaluate(t);

            // Resetting at the end of each period loops the curves.
            if (elapsed >= Period)
                elapsed = 0;

            // The scale grows by 0.2 per second. The clamp's lower bound is the value itself, so
            // it only caps at maxSwayAmountScale, which is reached from 1 after 10 s of unpaused
            // sway with the default of 3.
            swayAmountScale += 0.2f * Time.deltaTime;
            swayAmountScale = Mathf.Clamp(swayAmountScale, swayAmountScale, maxSwayAmountScale);
        }
    
        // Rotation is written only when the game manager allows dragging; otherwise the last
        // rotation stays.
        if (SingletonScript<ak_InGameManager>.Instance.CanDragCamera())
        {
            Quaternion cameraRotation = Quaternion.Euler(dragFactorX + swayFactorX, 0f, 0f);
            camTransform.localRotation = cameraRotation;



            Quaternion playerRotation = Quaternion.Euler(moveController.PlayerEulerAngles.x, moveController.PlayerEulerAngles.y + dragFactorY + swayFactorY, 0f);
            player.localRotation = playerRotation;
        }
    }

    public void StartSway()
    {
        // A repeat call while already swaying keeps the current phase and scale.
        if (isSwaying)
            return;

        isSwaying = true;
        isSwayPaused = false;
        elapsed = 0f;
        swayAmountScale = 1f;
    }

    public void StopSway()
    {
        isSwaying = false;
        // Zeroing the factors removes the sway from the next rotation at once; only the position
        // is eased back.
        swayFactorX = 0;
        swayFactorY = 0;

        swayAmountScale = 1f;

        StartCoroutine(revert());
    }

    public void SetSwayPaused(bool isPaused)
    {
        // Pausing freezes elapsed and the sway factors, so the last sway offset stays applied.
        isSwayPaused = isPaused;
    }

    IEnumerator revert()
    {

        Vector3 startPos = camTransform.localPosition;
        float duration = 0.5f;
        float t;

        // elapsed is shared with the sway, so it starts again here for the return.
        elapsed = 0f;
        while (elapsed < duration)
        {
            t = elapsed / duration;
            camTransform.localPosition = Vector3.Lerp(startPos, originalPos, t);
            elapsed += Time.deltaTime;

            yield return null;
        }

        // After the 0.5 s lerp, the exact original position is set to remove what is left from the
        // last step.
        camTransform.localPosition = originalPos;
    }

    public void SetDragFactor(float x, float y)
    {
        if (moveController.Focusing)
        {
            // While focusing, both factors are cleared rather than stored, so no old drag remains
            // when focus ends.
            dragFactorX = dragFactorY = 0f;
            return;
        }
        dragFactorX = x;
        dragFactorY = y;
    }

    public void ShowBoss(Transform boss)
    {
        closeUpCamera.gameObject.SetActiveRecursively(true);
        closeUpCamera.SetTarget(boss);
        closeUpCamera.SetEndCallback(() =>
        {
            // When the close-up ends, the game manager is put back into its playing state.
            SingletonScript<ak_InGameManager>.Instance.SetPlaying();
        });
    }
}
