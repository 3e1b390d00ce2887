/*
 * Runs a dodge: moves the player to the current defending point facing the nearest living enemy,
 * waits StayTime, then moves back to the starting position. Camera height follows CameraCurve on
 * each leg through cameraAni. The move controller's Dodging flag stays set for the whole dodge,
 * and isSidestepping stops a second Sidestep call from starting another.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class ak_SidestepMovement : MonoBehaviour
{

    public float StayTime;
    public AnimationCurve CameraCurve;
    private GameObject playerObj;
    private ak_Player playerScript;
    private ak_PlayerMoveController playerMoveController;
    private Transform sidestepTarget;
    private bool isSidestepping;

    void Awake()
    {
        playerObj = GameObject.FindGameObjectWithTag("Player");
        playerScript = playerObj.GetComponent<ak_Player>();
        playerMoveController = playerObj.GetComponent<ak_PlayerMoveController>();
    }

    void Update()
    {
        //test code
        if (Input.GetKeyUp(KeyCode.V))
        {
            Sidestep();
        }
    }

    public void Sidestep()
    {
        if (isSidestepping)
            return;
        StartCoroutine(sidestepC());
    }

    IEnumerator sidestepC()
    {
        isSidestepping = true;
        playerMoveController.Dodging = true;        
        // The defending point comes from this object's own move controller, while the dodge itself
        // is driven through the tagged Player's controller.
        sidestepTarget = GetComponent<ak_PlayerMoveController>().GetCurrentDefendingPoint();

        Transform nearest = getNearestEnemy();

        var cam = playerObj.GetComponent<ak_Player>().mainCamera.transform;


        var backPos = playerObj.transform.position;
        playerMoveController.DodgeAction(sidestepTarget.position, nearest);


        yield return null;

        var nav = playerMoveController.nav;
        // duration is the remaining path length over agent speed plus 0.2 s; for example, 6 units
        // at speed 4 gives 1.7 s. The return leg uses the same value.
        float duration = nav.remainingDistance / nav.speed + 0.2f;
        StartCoroutine(cameraAni(duration, false));

        // StayTime is counted from when movement starts, not from when the point is reached.
        while (!playerMoveController.IsMoving())
        {
            yield return null;
        }

        yield return new WaitForSeconds(StayTime);

        // The return goes to the position recorded before the dodge and still faces the same
        // enemy.
        playerMoveController.DodgeAction(backPos, nearest);

        StartCoroutine(cameraAni(duration, true));


        // The dodge ends once the controller reports it is no longer moving.
        while (playerMoveController.IsMoving())
        {
            yield return null;
        }

        isSidestepping = false;
        playerMoveController.Dodging = false;
    }

    IEnumerator cameraAni(float duration, bool invert)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            var pos = playerScript.mainCamera.transform.localPosition;
            var scale = elapsed / duration;
            if (invert)
            {
                // invert runs the curve from 1 back to 0 for the return leg.
                scale = 1 - scale;
            }
            // Height is the original camera height scaled by the curve value; x and z are kept.
            pos.y = ak_Player.OriginalCameraPos.y * CameraCurve.Evaluate(scale);
            playerScript.mainCamera.transform.localPosition = pos;
            yield return null;
        }
        if (invert)
        {
            // Only the return leg snaps to the exact original position at the end.
            playerScript.mainCamera.transform.localPosition = ak_Player.OriginalCameraPos;
        }
    }

    public Transform getNearestEnemy()
    {
        Transform ret = null;
        // minDist is a squared distance starting at 999, so only enemies closer than about 31.6
        // units can be chosen. Only living, active enemies count, and null is returned if none
        // qualify.
        float minDist = 999f;
        foreach (var enemy in SingletonScript<ak_InGameManager>.Instance.enemies)
        {
            if (!enemy.IsDead() && enemy.gameObject.active)
            {
                var diff = transform.position - enemy.transform.position;
                if (diff.sqrMagnitude < minDist)
                {
                    minDist = (transform.position - enemy.transform.position).sqrMagnitude;
                    ret = enemy.transform;
                }
            }
        }
        return ret;
    }
}
