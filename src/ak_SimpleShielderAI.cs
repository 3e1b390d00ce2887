/*
 * Drives a shield-carrying enemy through the soldier state machine, choosing animation clips from
 * one of two prefixes: shield clips while ShieldAlived is true and pistol clips otherwise. Awake
 * sets the suffix strings and registers a copy of the pistol idle clip tied to the spine bone
 * path. Walk and Move play that copy over the shield leg clips once the shield is gone. Attack and
 * attckingDelay override the base pair so the return to the aim pose waits the shoot clip's
 * length. StateEnter re-reads ShieldAlived on every entry, so changing it takes effect at the next
 * state change.
 */
using UnityEngine;
using System.Collections;

public class ak_SimpleShielderAI : ak_SimpleSoldierAINew
{
    const string shieldPrefix = "Enemy2_M_shield";
    const string pistolPrefix = "Enemy2_M_pistol";
    
    public ak_EnemyWeaponShield shield;
    private bool shieldDroped = false;

    /// <summary>
    /// Selects the clip set; it is read on StateEnter, in Attack entry and in attckingDelay, so
    /// changing it never restarts a clip that is already playing.
    /// </summary>
    public bool ShieldAlived = true;
    protected override void Awake()
    {
        base.Awake();

        // The suffixes below are appended to shieldPrefix or pistolPrefix, e.g. shieldPrefix +
        // strWalk gives "Enemy2_M_shield_walk_stand_01".
        rolePrefix = shieldPrefix;

        strDropStand = "_drop_stand_01";

        strStandIdle = "_idle_stand_01";
        strStandAim = "_aim_stand_01";
        strStandDead = "_dead_stand_01";
        strStandShot = "_shoot_stand_01";
        strStandHit = "_hit_stand_01";
        strWalk = "_walk_stand_01";
        strRun1 = "_run_stand_01";


        // Adds the pistol idle clip again under the name pistolPrefix + "_idleUpperBody", then
        // binds that copy to the spine path, so Walk and Move can play it together with a leg
        // clip.
        animationController.AddClip(pistolPrefix + "_idle_stand_01", pistolPrefix + "_idleUpperBody");
        animationController.AddMixTransformWithPath(pistolPrefix + "_idleUpperBody", "Bip002/Bip002 Pelvis/Bip002 Spine/Bip002 Spine1");


        // Sets layer -1 on the shield run and walk clips, which are the leg clips the upper-body
        // pistol copy is played with.
        animationController.SetAniLayer(shieldPrefix + "_run_stand_01", -1);
        animationController.SetAniLayer(shieldPrefix + "_walk_stand_01", -1);

        shieldDroped = false;
    }
    string strDropStand = string.Empty;


    #region Fsm State Process
    public override IEnumerator StateEnter(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {
        // Recomputed on each entry, so the Hit and Dead clips and the shot clip in Attack switch
        // to the pistol set from the first state change after the shield is lost.
        this.rolePrefix = ShieldAlived? shieldPrefix : pistolPrefix;

        var aniName = string.Empty;
        // lastNonDuplicateEnum keeps the last distinct state, so Attack -> Hit -> Hit still
        // returns to Attack when the second stun ends.
        if (fsmMachine.LastEnum != state.enumValue)
        {
            lastNonDuplicateEnum = fsmMachine.LastEnum;
        }

        // If the previous state was Dead, no branch runs and the corpse stays as it is.
        if (fsmMachine.LastEnum != CharacterStateEnum.Dead)
        {
            currentEnum = state.enumValue;
            switch (state.enumValue)
            {
                case CharacterStateEnum.Idle:
                    // Idle uses the pistol idle whatever ShieldAlived is.
                    playAni(pistolPrefix + strStandIdle, WrapMode.Loop);
                    break;

                case CharacterStateEnum.Walk:
                    // The legs always use the shield walk clip; without a shield the pistol
                    // upper-body copy is started as well.
                    playAni(shieldPrefix + strWalk, WrapMode.Loop);

                    if (!ShieldAlived)
                    {
                        animationController.Play(pistolPrefix + "_idleUpperBody", WrapMode.Loop);
                    }

                    break;

                case CharacterStateEnum.Move:
                    playAni(shieldPrefix + strRun1, WrapMode.Loop);
                    if (!ShieldAlived)
                    {
                        animationController.Play(pistolPrefix + "_idleUpperBody", WrapMode.Loop);
                    }

                    break;

                case CharacterStateEnum.Attack:
                    ChooseWeapon();
                    if (ShieldAlived)
                        playAni(shieldPrefix + strStandAim, WrapMode.Loop);
                    else
                        playAni(pistolPrefix+ strStandIdle, WrapMode.Loop);

                        // The target is resolved once from the entity's AttackTargetId and then
                        // kept; Attack falls back to the player while it is still null.
                        if (attackTarget == null)
                        {
                            attackTarget = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetEnemyById(((ak_Enemy)entity).AttackTargetId);
						}
                        
                    break;

                case CharacterStateEnum.Hit:

                    aniName = this.rolePrefix + strStandHit;
                    playAni(aniName, WrapMode.Once);
                    nav.updatePosition = false;//不更新位置.这样受击才永远停留在原地.

                    // The stun lasts 1.2 seconds unless the first message parameter gives another
                    // length; that parameter must be a boxed float, e.g. 0.5f ends the stun after
                    // half a second.
                    float delay = 1.2f;
                    if (state.messageParams.Length > 0)
                    {
                        delay = (float)state.messageParams[0];
                    }

                    // Cleared before the wait, so any state change requested during the stun sets
                    // it again and cancels the return below.
                    eventAgent.ChangeStateDirty = false;

                    yield return new WaitForSeconds(delay);




                    if (!eventAgent.Finished() && !eventAgent.ChangeStateDirty && lastNonDuplicateEnum != CharacterStateEnum.Dead)
                    {
                        ChangeState(lastNonDuplicateEnum);
                    }

                    yield return null;

                    // Position updates resume only after one more frame has passed.
                    nav.updatePosition = true; //恢复.
                    break;

                case CharacterStateEnum.Dead:
                    playAni(rolePrefix + strStandDead, WrapMode.Once);
                    // The body stays visible for three seconds, then the whole object tree is
                    // deactivated.
                    yield return new WaitForSeconds(3f);
                    gameObject.SetActiveRecursively(false);
                    break;
            }
        }
        yield return null;
    }

    public override IEnumerator StateContinue(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {
        if (fsmMachine.LastEnum != CharacterStateEnum.Dead)
        {
            currentEnum = state.enumValue;

            //覆盖掉基类代码. 2013.1.11
            switch (state.enumValue)
            {
                // On resume, Idle plays the pistol idle, while Walk, Move and Attack play shield
                // clips.
                case CharacterStateEnum.Idle:
                    playAni(pistolPrefix + strStandIdle, WrapMode.Loop);
                    break;

                case CharacterStateEnum.Walk:
                    playAni(shieldPrefix + strWalk, WrapMode.Loop);
                    break;

                case CharacterStateEnum.Move:
                    playAni(shieldPrefix + strRun1, WrapMode.Loop);
                    break;

                case CharacterStateEnum.Attack:
                    playAni(shieldPrefix + strStandAim, WrapMode.Loop);
                    break;
            }
        }
        yield return null;
    }

    public override IEnumerator StateExit(ak_AIControllerBase<CharacterStateEnum>.ControllerFSMState state)
    {

        // Every branch is empty, so exiting any state only yields one frame.
        switch (state.enumValue)
        {
            case CharacterStateEnum.Idle:   
                break;

            case CharacterStateEnum.Move:
                break;

            case CharacterStateEnum.Attack:
                break;

            default:

                break;
        }

        yield return null;
    }
    #endregion

    protected override void Attack()
    {
        // Faces the target, then lets the weapon fire. The callback plays the shot, damages the
        // target only if it carries an active ak_BaseGameEntity, and waits the shot clip's length
        // before returning to aim.
        Transform target = attackTarget != null ? attackTarget : player.transform;
        transform.LookAt(target);
        weapon.Attack(target, () =>
        {
            playAni(rolePrefix + strStandShot, WrapMode.Once);
            var script = target.GetComponent<ak_BaseGameEntity>();
            if (script != null && script.IsActive)
            {
                script.TakeDamage(weapon.GenDamage(), DamageType.Normal);
                
            }
            float delay = AnimLength(rolePrefix + strStandShot);
            // Started by name so that StopWeaponAni can cancel it with the same string.
            StartCoroutine("attckingDelay", delay);
        });
    }

    protected override IEnumerator attckingDelay(float delay = -1)
    {
        // -1 means no length was given; the shielder then waits 0.4 seconds, against 0.3 seconds
        // in the base class.
        if (delay == -1.0f)
        {
            delay = 0.4f;
        }
        yield return new WaitForSeconds(delay);

        // The pose is restored only if the enemy is alive and still attacking, so a hit or death
        // during the wait keeps its own clip.
        if (!entity.IsDead() && fsmMachine.CurrentEnum == CharacterStateEnum.Attack)
        {
            if (ShieldAlived)
                playAni(shieldPrefix + strStandAim, WrapMode.Loop);
            else
                playAni(pistolPrefix + strStandIdle, WrapMode.Loop);
        }
    }
}
