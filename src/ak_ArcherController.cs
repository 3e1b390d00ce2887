/*
 * Runs an enemy archer's combat loop as a coroutine-driven state machine. After idling until the
 * game is playing, it runs to three random waypoints, fires its main weapon at the player's
 * camera, vanishes for 1.5 seconds, reappears at another waypoint and repeats. Being hit cuts
 * straight to the hide phase, and death plays out before the object is deactivated. WakeUp fills
 * the waypoint pool that the random picks draw from, so it must run before the first move.
 * Waypoints are saved to and rebuilt from JSON as index-keyed position strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class ak_ArcherController : ak_AutoCharacterAIBase
{
    public Transform[] WayPoints;
    /// <summary>
    /// Checked during each run so that a dead archer stops waiting to arrive.
    /// </summary>
    ak_Enemy enemy;
    /// <summary>
    /// Waypoints that may be picked next; the current point is held out of this list so it cannot
    /// be chosen twice in a row.
    /// </summary>
    List<Transform> validPoints;
    Transform currentPoint;
    public float MoveSpeed = 3;
    /// <summary>
    /// Set to 3 on every FlashMove entry, so the value given here does not decide the number of
    /// runs.
    /// </summary>
    public int moveCount = 3;
    public float AfterAttackDelay = .5f;
    
    /// <summary>
    /// Every clip name is this prefix joined to one of the suffixes below; only the stand idle,
    /// aim, shot, hit and dead clips and the first run clip are played here.
    /// </summary>
    protected string rolePrefix = "Enemy_M_assault";
    string strCrouchIdle = "aim_crouch_01";
    string strCrouchDead = "dead_crouch_01";
    string strCrouchShot = "shoot_crouch_01";
    string strCrouchHit = "hit_crouch_01";
    string strStandIdle = "idle_stand_01";
    string strStandAim = "aim_stand_01";
    string strStandDead = "dead_stand_01";
    string strStandShot = "shoot_stand_01";
    string strStandHit = "hit_stand_01";
    string strRun1 = "_run_01";
    string strRun2 = "_run_02";
    string strWalk = "_walk_01";

    protected override void Awake() {
        base.Awake();

        enemy = GetComponent<ak_Enemy> ();
        nav = GetComponent<NavMeshAgent> ();
    }

	void Start () {
        ResetState(CharacterStateEnum.Idle);
	}

    public override void WakeUp() {
        base.WakeUp();

        if (validPoints == null) {
            validPoints = new List<Transform>();
        }

        // The pool is rebuilt from the full WayPoints array on every wake, and currentPoint is
        // cleared so the first pick can return any point.
        validPoints.Clear();
        for (int loop = 0; loop < WayPoints.Length; loop++) {
            validPoints.Add(WayPoints[loop]);
        }

        currentPoint = null;

        ResetState(CharacterStateEnum.Idle);        
    }

    public override IEnumerator StateEnter(ControllerFSMState state) {
        // Once the last state was Dead, every later state entry does nothing, so the archer cannot
        // leave its death sequence.
        if (fsmMachine.LastEnum!=CharacterStateEnum.Dead) {
            Debug.Log(state.enumValue + "   " + Time.time);
            switch (state.enumValue) {
                case CharacterStateEnum.Idle:             
                    transform.LookAt(player);
                    playAni(rolePrefix + strStandIdle, WrapMode.Loop);
                    while (!ak_InGameManager.Instance.IsPlaying()) yield return null;
                    yield return new WaitForSeconds(AnimLength(rolePrefix + strStandIdle));
                    ChangeState(CharacterStateEnum.FlashMove);
                    break;
                case CharacterStateEnum.FlashMove:
                    moveCount = 3;
                    while (moveCount > 0) {
                        Vector3 target = getTargetPoint();
                        transform.LookAt(new Vector3(target.x, transform.position.y, target.z));
                        playAni(rolePrefix + strRun1, WrapMode.Loop);
                        nav.speed = MoveSpeed;
                        nav.SetDestination(target);
                        // One frame passes before the arrival check so the agent has taken the new
                        // destination before remainingDistance is read.
                        yield return null;
                        while (!enemy.IsDead() && !reachTarget()) yield return null;

                        moveCount--;
                    }

                    ChangeState(CharacterStateEnum.Attack);
                    break;
                case CharacterStateEnum.Attack:                    
                    transform.LookAt(player);
                    playAni(rolePrefix + strStandAim, WrapMode.Loop);

                    attack();
                    // Waits for the weapon's countdown plus AfterAttackDelay; with the default
                    // delay, a 1 second countdown gives 1.5 seconds before hiding.
                    yield return new WaitForSeconds(weapon.CountDownTime + AfterAttackDelay);

                    ChangeState(CharacterStateEnum.Hide);
                    break;
                case CharacterStateEnum.Hide:                   
                    float hideTime = 1.5f;

                    // hide(false) turns the animation objects off, then the archer is moved by
                    // setting its transform directly instead of through the agent, and reappears
                    // at the new point.
                    hide(false);
                    yield return new WaitForSeconds(hideTime);
                    transform.position = getTargetPoint();
                    hide(true);

                    ChangeState(CharacterStateEnum.FlashMove);
                    break;
                // A hit stops the agent and plays the hit clip for its full length, then goes to
                // Hide, so being hit always ends with a relocation.
                case CharacterStateEnum.Hit:                    
                    float len = AnimLength(rolePrefix + strStandHit);
                    playAni(rolePrefix + strStandHit, WrapMode.Default);
                    nav.Stop();
                    yield return new WaitForSeconds(len);

                    ChangeState(CharacterStateEnum.Hide);
                    break;
                case CharacterStateEnum.Dead:                    
                    playAni(rolePrefix + strStandDead, WrapMode.Default);

                    // Child AI event agents are disabled so a dead archer stops reacting; the
                    // agent is stopped only when it is enabled.
                    ak_AIEventsAgent[] aiAgents = GetComponentsInChildren<ak_AIEventsAgent> ();
                    foreach (ak_AIEventsAgent aiagent in aiAgents) {
                        aiagent.enabled = false;
                    }

                    if (nav.enabled) {
                        nav.Stop();
                    }

                    yield return new WaitForSeconds(3);
                    
                    gameObject.SetActiveRecursively (false);
                    break;
            }
        }
    }

    /// <summary>
    /// Picks a random waypoint and makes it current. The previous current point returns to the
    /// pool, so the same point is never picked twice in a row, unless it is the only one: with a
    /// single waypoint the pool is empty after the first pick and the current point is kept.
    /// Throws when WayPoints has length zero.
    /// </summary>
    Vector3 getTargetPoint() {
        if (validPoints.Count == 0) {
            return currentPoint.position;
        }
        int nIndex = Random.Range(0, validPoints.Count);
        Vector3 point = validPoints[nIndex].transform.position;

        Transform newCurrent = validPoints[nIndex];
        validPoints.RemoveAt(nIndex);
        if (currentPoint != null) {
            validPoints.Add(currentPoint);
        }
        currentPoint = newCurrent;

        return point;
    }

    /// <summary>
    /// Arrival is judged by the agent's remaining path distance against its stoppingDistance; with
    /// no agent, the archer counts as arrived at once.
    /// </summary>
    bool reachTarget() {
        if (nav == null) {
            return true;
        }

        return nav.remainingDistance <= nav.stoppingDistance;
    }

    /// <summary>
    /// Aims at the player's main camera, and the shot clip is handed over as a callback, so
    /// weapon.Attack decides when it plays.
    /// </summary>
    void attack() {
        chooseWeapon();
        transform.LookAt(player);

        Transform cameraTrans = player.GetComponent<ak_Player>().mainCamera.transform;        
        weapon.Attack(cameraTrans, delegate() {
            playAni(rolePrefix + strStandShot, WrapMode.Once);
        });
    }

    /// <summary>
    /// Always picks MainWeapon; the Attack state reads CountDownTime from this same weapon field.
    /// </summary>
    void chooseWeapon() {
        weapon = MainWeapon;
    }

    /// <summary>
    /// Sets every animation object's active state to visible, so hide(false) hides the archer and
    /// hide(true) shows it.
    /// </summary>
    void hide(bool visible) {
        for (int loop = 0; loop < animations.Length; loop++) {
            animations[loop].gameObject.SetActiveRecursively(visible);
        }
    }

	#region export
    /// <summary>
    /// Adds way_points as an object that maps the keys "0", "1" and so on to each waypoint's
    /// ak_Vector3 string; with no waypoints the key is left out.
    /// </summary>
    public override JsonData ExportAsJson() {
        JsonData jb = base.ExportAsJson();

        if ((WayPoints.Length) > 0) {
            string readableData = string.Empty;
            jb["way_points"] = new JsonData();
            for (int loop = 0; loop < (WayPoints.Length); loop++) {
                readableData = new ak_Vector3(WayPoints[loop].transform.position).ToString();
                jb["way_points"][loop.ToString()] = readableData;
            }
        }

        return jb;
    }
    /// <summary>
    /// Uses the same way_points layout as ExportAsJson on a fresh object, but writes null when
    /// there are no waypoints, and returns JSON text.
    /// </summary>
    public override string MakeReservedField() {
        JsonData jb = new JsonData();

        if ((WayPoints.Length) > 0) {
            string readableData = string.Empty;
            jb["way_points"] = new JsonData();
            for (int loop = 0; loop < (WayPoints.Length); loop++) {
                readableData = new ak_Vector3(WayPoints[loop].transform.position).ToString();
                jb["way_points"][loop.ToString()] = readableData;
            }
        }
        else {
            jb["way_points"] = null;
        }

        return jb.ToJson();
    }
    #endregion
	#region import
    /// <summary>
    /// Rebuilds WayPoints from the layout written above, creating one empty GameObject per entry
    /// under a new archerWayPoints container parented to parent. Entries are read by the string
    /// keys "0" up to Count-1. WakeUp copies WayPoints into the pool, so points loaded here are
    /// picked only after the next WakeUp.
    /// </summary>
    public override void InitAI(JsonData data, Transform parent) {
        base.InitAI(data, parent);

        if (data.Keys.Contains("way_points") && (data["way_points"] != null)) {
            GetComponent<ak_ArcherController>().WayPoints = new Transform[data["way_points"].Count];
            GameObject obj = null;
            GameObject ways = new GameObject("archerWayPoints");
            ways.transform.parent = parent;
            for (int loop = 0; loop < data["way_points"].Count; loop++) {
                obj = new GameObject("archerWayPoint" + loop);
                obj.transform.parent = ways.transform;
                obj.transform.position = new ak_Vector3(data["way_points"][loop.ToString()].ToString()).ToVector3();
                GetComponent<ak_ArcherController>().WayPoints[loop] = obj.transform;
            }
        }
    }    
	#endregion
}
