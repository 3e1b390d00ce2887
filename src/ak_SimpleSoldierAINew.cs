/*
 * Runs a soldier enemy's state machine: StateEnter and StateContinue play looping clips named
 * rolePrefix + suffix, and coroutines carry out the timed parts (hit stun, death, one-off
 * animations). While in Attack, StateUpdate calls Attack whenever CanAttack allows. The weapon's
 * callback then deals damage and starts attckingDelay, which returns the enemy to the aim pose.
 * Awake subscribes to ak_EnemyDeath; when this enemy's own death arrives, onAIDeath disables its
 * event agents, stops navigation and stops the weapon. WakeUp resets the enemy to Idle before
 * starting the event loop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主要是武器策略使用
/// </summary>
public class ak_SimpleSoldierAINew : ak_TriggeredAI
{
    public const int FRONT = 1;
    public const int BACK = 2;
    public const int LEFT = 3;
    public const int RIGHT = 4;
    public static string[] deadAnims = new string[] {
        "dead_stand_01",
        "dead_stand_front_01",
		"dead_stand_back_01",
        "dead_stand_left_01",
        "dead_stand_right_01", 
    };
    /// <summary>
    /// These are full clip names, not suffixes; PlayAnimation picks one of them at random when no
    /// clip is given.
    /// </summary>
    public static string[] idleAnims = new string[] { "Enemy_M_idle_clean_01", "Enemy_M_idle_cough_01" };

    private float cachedNavSpeed; //当前速度
    private float cachedNavAccel; //当前加速度

    private Vector3 cachedNavVelocity; //当前位置速度
    /// <summary>
    /// The transform that is fired at, resolved on the first Attack entry; while it is null, Attack
    /// aims at the player.
    /// </summary>
    protected Transform attackTarget;

    /// <summary>
    /// The state before the latest change to a different state; when a hit stun ends, the enemy
    /// returns to it.
    /// </summary>
    protected CharacterStateEnum lastNonDuplicateEnum;

    /// <summary>
    /// Prepended to every suffix field when a clip is played; subclasses reassign it.
    /// </summary>
    protected string rolePrefix = "Enemy_M_assault";

    #region paras
    protected string strCrouchIdle = "aim_crouch_01";
    protected string strCrouchDead = "dead_crouch_01";
    protected string strCrouchShot = "shoot_crouch_01";
    protected string strCrouchHit = "hit_crouch_01";

    protected string strStandIdle = "idle_stand_01";
    protected string strStandAim = "aim_stand_01";
    protected string strStandDead = "dead_stand_01";
    protected string strStandShot = "shoot_stand_01";
    protected string strStandHit = "hit_stand_01";
    protected string strRun1 = "_run_01";
    protected string strRun2 = "_run_02";
    protected string strWalk = "_walk_01";
    #endregion

    #region unity function
    protected override void Awake()
    {
        base.Awake();
        // Replaces the field defaults, turning the crouch clip from the aim pose into the idle
        // pose.
        strCrouchIdle = "idle_crouch_01";
        strStandIdle = "idle_stand_01";

        // Every instance hears every enemy death; OnEnemyDeath filters the events down to its own
        // entity.
        ak_EventManager.Instance.Register<ak_EnemyDeath>(OnEnemyDeath);

    }
    void OnDestroy()
    {
        // Also covers objects that are destroyed before their own death event arrives.
        ak_EventManager.Instance.Unregister<ak_EnemyDeath>(OnEnemyDeath);
    }
    #endregion

    public void PlayIdle()
    {
        // Does nothing until an event agent is assigned.
        if (eventAgent == null)
            return;

        playAni(rolePrefix + strStandIdle, WrapMode.Loop);
    }

    public override void WakeUp()
    {
        base.WakeUp();
        // Puts the machine in Idle before the event loop starts, so the first events act on a
        // known state.
        this.ResetState(CharacterStateEnum.Idle);
        this.eventAgent.StartEventsLoop();
    }

    #region protected function
    #region Fsm State Process
    public override IEnumerator StateEnter(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {
        var aniName = string.Empty;
        if (fsmMachine.LastEnum != state.enumValue)
        {
            lastNonDuplicateEnum = fsmMachine.LastEnum;
        }

        if (fsmMachine.LastEnum != CharacterStateEnum.Dead)
        {
            currentEnum = state.enumValue;
            switch (state.enumValue)
            {
                case CharacterStateEnum.Dead:
                    // With exactly one parameter, that parameter is the death clip suffix, e.g.
                    // "dead_stand_back_01" plays rolePrefix + "dead_stand_back_01". Any other
                    // count, or a null or empty value, falls back to strStandDead.
                    if (state.messageParams.Length == 1)
                    {
                        aniName = (string)state.messageParams[0];
                    }
                    else
                    {
                        aniName = strStandDead;
                    }

                    //子类RPG不需要检测死亡.
                    if ((this is ak_SimpleRPGAINew))
                    {
                        // For ak_SimpleRPGAINew instances, any passed clip is ignored.
                        aniName = strStandDead;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(aniName))
                        {
                            aniName = strStandDead;
                        }
                    }
                    playAni(this.rolePrefix + aniName, WrapMode.Once);
                    yield return new WaitForSeconds(3f);
                    gameObject.SetActiveRecursively(false);
                    break;
                case CharacterStateEnum.PlayAnimation:
                    // This first value is always replaced: a non-empty first parameter is a full
                    // clip name used without rolePrefix, and otherwise a random idleAnims entry
                    // plays.
                    aniName = this.rolePrefix + strStandIdle;
                    if (state.messageParams.Length > 0 &&
                        !string.IsNullOrEmpty((string)state.messageParams[0]))
                    {
                        aniName = (string)state.messageParams[0];
                    }
                    else
                    {
                        aniName = idleAnims[Random.Range(0, idleAnims.Length)];
                    }
                    // The length is read before playing so the wait matches the one-shot clip;
                    // afterwards the looping idle resumes.
                    var len = AnimLength(aniName);
                    playAni(aniName, WrapMode.Once);
                    yield return new WaitForSeconds(len);
                    playAni(this.rolePrefix + strStandIdle, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Idle:
                    playAni(this.rolePrefix + strStandIdle, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Crouch:
                    playAni(this.rolePrefix + strCrouchIdle, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Walk:
                    playAni(this.rolePrefix + strWalk, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Move:
                    playAni(this.rolePrefix + strRun1, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Attack:
                    ChooseWeapon();
                    playAni(this.rolePrefix + strStandAim, WrapMode.Loop);

                    if (attackTarget == null)
                    {
                        attackTarget = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetEnemyById(((ak_Enemy)entity).AttackTargetId);
                    }
                    break;
                case CharacterStateEnum.Hit:
                    // The hit clip plays only when the previous state was Idle, Walk, Move, Hit or
                    // Attack; coming from Crouch or PlayAnimation, no clip plays.
                    playHitted(fsmMachine.LastEnum);
                    nav.updatePosition = false;//不更新位置.这样受击才永远停留在原地.
                    float delay = 1.2f;
                    if (state.messageParams.Length > 0)
                    {
                        // Like the default, this parameter must be a boxed float, since the cast
                        // unboxes it.
                        delay = (float)state.messageParams[0];
                    }
                    eventAgent.ChangeStateDirty = false;
                    yield return new WaitForSeconds(delay);

                    // The enemy returns only if the event agent is still running, no state change
                    // arrived during the stun, and the state before the hit was not Dead.
                    if (!eventAgent.Finished() && !eventAgent.ChangeStateDirty && lastNonDuplicateEnum != CharacterStateEnum.Dead)
                    {
                        ChangeState(lastNonDuplicateEnum);
                    }
                    yield return null;
                    nav.updatePosition = true; //恢复.
                    break;
            }
        }
        yield return null;
    }

    public override IEnumerator StateContinue(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {
        // Resuming a state only restarts its looping clip; Crouch, PlayAnimation, Hit and Dead are
        // left untouched.
        if (fsmMachine.LastEnum != CharacterStateEnum.Dead)
        {
            currentEnum = state.enumValue;

            switch (state.enumValue)
            {
                case CharacterStateEnum.Idle:
                    playAni(this.rolePrefix + strStandIdle, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Walk:
                    playAni(this.rolePrefix + strWalk, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Move:
                    playAni(this.rolePrefix + strRun1, WrapMode.Loop);
                    break;
                case CharacterStateEnum.Attack:
                    playAni(this.rolePrefix + strStandAim, WrapMode.Loop);
                    break;
            }
        }
        yield return null;
    }

    private void playHitted(CharacterStateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case CharacterStateEnum.Idle:
            case CharacterStateEnum.Walk:
            case CharacterStateEnum.Move:
            case CharacterStateEnum.Hit:
            case CharacterStateEnum.Attack:
                playAni(rolePrefix + strStandHit, WrapMode.Once);
                break;
        }
    }

    public override void StateUpdate(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {
        currentEnum = state.enumValue;
        switch (state.enumValue)
        {
            case CharacterStateEnum.Attack:
                // An attack is tried on every update while in Attack; CanAttack decides whether
                // this one fires.
                if (CanAttack(attackTarget))
                {
                    Attack();
                }
                break;
        }
    }

    #endregion

    protected virtual void Attack()
    {
        // Falls back to the player when no target was resolved. The weapon calls the callback,
        // which plays the shot, deals weapon.GenDamage() to an active ak_BaseGameEntity and starts
        // attckingDelay with -1 for the default wait.
        Transform target = attackTarget != null ? attackTarget : player.transform;

        transform.LookAt(target);
        weapon.Attack(target, () =>
        {
            playAni(rolePrefix + strStandShot, WrapMode.Once);

            ak_BaseGameEntity script = target.GetComponent<ak_BaseGameEntity>();
            if (script != null && script.IsActive)
            {
                script.TakeDamage(weapon.GenDamage(), DamageType.Normal);

            }
            // Started by name so that StopWeaponAni can stop it by the same string.
            StartCoroutine("attckingDelay", -1);
        });
    }

    public override void StopWeaponAni()
    {
        base.StopWeaponAni();
        // Cancels the pending return to aim, then ends the weapon's own coroutines and its attack.
        StopCoroutine("attckingDelay");
        if (weapon != null)
        {
            weapon.StopAllCoroutines();
            weapon.StopAttack();
        }
    }

    protected virtual IEnumerator attckingDelay(float delay = -1)
    {
        // -1 stands for "no delay given" and becomes 0.3 seconds.
        if (delay == -1.0f)
        {
            delay = 0.3f;
        }
        yield return new WaitForSeconds(delay);

        // The aim pose is restored only while the enemy is alive and still in Attack, so any other
        // state's clip is not overwritten.
        if (!entity.IsDead() && fsmMachine.CurrentEnum == CharacterStateEnum.Attack)
        {
            playAni(rolePrefix + strStandAim, WrapMode.Loop);
        }
    }
    #endregion

    #region util
    protected IEnumerator delayToDo(ak_AIControllerBase<CharacterStateEnum>.DelayParams param)
    {
        // Waits param.Time seconds, then runs param.Callback if one is set.
        yield return new WaitForSeconds(param.Time);
        if (param.Callback != null) param.Callback();
    }
    #endregion

    #region listen
    public void OnEnemyDeath(ak_EnemyDeath death)
    {
        // Deaths of other enemies are ignored; after handling its own death, the handler
        // unregisters, so it runs at most once per subscription.
        if (death.enemy != (ak_Enemy)entity)
        {
            return;
        }
        onAIDeath();
        ak_EventManager.Instance.Unregister<ak_EnemyDeath>(OnEnemyDeath);
    }
    #endregion

	protected virtual void onAIDeath()
	{
		// Disables every ak_AIEventsAgent on this object and its children. It stops navigation
		// only when the object is active and the agent exists and is enabled, then stops the
		// weapon.
		ak_AIEventsAgent[] scripts = GetComponentsInChildren<ak_AIEventsAgent>();
		foreach(var script in scripts)
			script.enabled = false;

		if(gameObject.active && nav != null && nav.enabled)
		{
			nav.Stop();
		}
        StopWeaponAni();
	}
}
