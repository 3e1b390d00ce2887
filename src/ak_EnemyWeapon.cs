/*
 * Base enemy weapon built around a gated attack cycle. Attack clears IsReady, calls BeforeAttack
 * and starts a countdown coroutine that reports the remaining fraction to countDownAction each
 * frame. When the countdown ends it calls endAction, Shoot, starts the cooldown that restores
 * IsReady, and calls AfterAttack. The default Shoot fires one or two pooled projectiles at
 * jittered points around the target and flashes the child particle emitters, and subclasses
 * override these steps. The static lastCountingEnemy is shared by every weapon, so the RPG
 * countdown sound is stopped only by the enemy that last started it.
 */
using UnityEngine;
using System;
using System.Collections;
using jalriNor.Unity;

public class ak_EnemyWeapon : MonoBehaviour
{
    public string WeaponId = "E_weapon_001";
    public Transform Owner;
    public float Range = 999f;
    /// <summary>
    /// Percentage compared with a roll of 0–99 in GenDamage, so 100 means every roll hits.
    /// </summary>
    public float HitRate = 100f;
    public float MaxDamage;
    public float CountDownTime;
    private GameObject CountDownProgressBar;
    public float AttackCDTime;

    /// <summary>
    /// Stays false from Attack until the cooldown ends; StopAttack and OnEnable set it back to
    /// true.
    /// </summary>
    [HideInInspector]
    public bool IsReady = true;

    //Effect
    private ParticleEmitter[] emitters;
    private Renderer[] renderObjs;

    private ak_Enemy enemy;

    protected Transform firePositionFrom;
    protected Transform firePositionTo;

    /// <summary>
    /// Square of Range, compared with squared distance so no square root is needed; Awake and Init
    /// recompute it, so a new Range takes effect only through them.
    /// </summary>
    private float sqrRange;
    protected bool showCountDown = true;

    static ak_Enemy lastCountingEnemy;

    /// <summary>
    /// enemy is set only if Owner is assigned before Awake runs.
    /// </summary>
    protected virtual void Awake()
    {
        emitters = GetComponentsInChildren<ParticleEmitter>();
        renderObjs = GetComponentsInChildren<Renderer>();
        if (null != Owner)
        {
            enemy = Owner.GetComponent<ak_Enemy>();
        }

        sqrRange = Range * Range;
    }

    // Use this for initialization
    void Start()
    {
        SetEmit(false);
        // CastRay aims from the child "firePositionTo" and spawns at "firePositionFrom", so both
        // children must exist.
        firePositionTo = this.transform.FindChild("firePositionTo");

        firePositionFrom = this.transform.FindChild("firePositionFrom");
    }

    protected virtual void OnEnable()
    {
        SetEmit(false);
        IsReady = true;
    }

    protected void SetEmit(bool emit)
    {
        foreach (var emitter in emitters)
        {
            // Reactivates each emitter's GameObject even when turning emission off.
            emitter.gameObject.active = true;
            emitter.emit = emit;
        }
    }



    public void Init(jalriNor.Excel.EnemyWeaponConfig config)
    {
        // A null config keeps the inspector values.
        if (null == config)
        {
            return;
        }
        this.WeaponId = config.id;
        this.Range = config.range;
        this.sqrRange = Range * Range;
        this.MaxDamage = config.max_damage;
        this.HitRate = config.hit_rate;
        this.CountDownTime = config.countdown_time;
        this.AttackCDTime = config.attackCD;
    }

    public virtual bool TargetInRange(Transform target)
    {
        if (target == null)
            return false;
        // Example: Range 10 gives sqrRange 100; a target offset by (8, 6, 0) has sqrMagnitude 100
        // and counts as in range.
        return (target.position - this.transform.position).sqrMagnitude <= sqrRange;
    }

    private IEnumerator preCountDown(float time, Action action)
    {
        // Example: time 2, after 0.5 s the value passed is 0.75; the last frame can pass a value
        // at or below 0. With time 0 the loop is skipped and action runs at once.
        var currentTime = 0F;

        if(this is ak_EnemyWeaponRPG){
            SingletonScript<SoundManager>.Instance.PlayEffect("rpg_countdown");
            lastCountingEnemy = this.enemy;
        }
        while (currentTime < time)
        {

            currentTime += Time.deltaTime;
            countDownAction((time - currentTime) / time);
            yield return null;
        }

        action();

        if (this is ak_EnemyWeaponRPG)
        {
            // Stops the sound only if no other RPG enemy has started a countdown since this one
            // began.
            if (null != lastCountingEnemy && lastCountingEnemy == enemy)
            {
                SingletonScript<SoundManager>.Instance.StopEffect("rpg_countdown");
            }
        }
    }

    protected virtual void countDownAction(float value)
    {

    }

    public virtual void Attack(Transform target, Action endAction)
    {
        if (!IsReady)
            return;

        BeforeAttack();
        IsReady = false;
        StartCoroutine(preCountDown(CountDownTime, () =>
        {
            if (null != endAction)
            {
                endAction();
            }
            // endAction runs before the shot is fired.
            Shoot(target);
            // The cooldown starts after the shot, so attacks are at least CountDownTime +
            // AttackCDTime apart.
            StartCoroutine(delayToDo(AttackCDTime, () =>
            {
                IsReady = true;
            }));
            AfterAttack();
        }));
    }

    /// <summary>
    /// Also stops a countdown still running, so no shot follows, and its cooldown with it, so the
    /// weapon is ready again.
    /// </summary>
    public void StopAttack()
    {
        StopAllCoroutines();
        IsReady = true;
        // Emitters are turned off because StopAllCoroutines can cut a ShootC flash short before it
        // resets them.
        SetEmit(false);
        if (this is ak_EnemyWeaponRPG)
        {
            enemy.ShorRpgWarn(false);

            if (null != lastCountingEnemy && lastCountingEnemy == enemy)
            {
                SingletonScript<SoundManager>.Instance.StopEffect("rpg_countdown");
            }
        }
    }

    public virtual void BeforeAttack()
    {

    }

    public virtual void AfterAttack()
    {

    }

    public float GenDamage()
    {
        // The int overload excludes 100, so HitRate 70 hits on rolls 0–69, a 70% chance; a hit
        // returns exactly MaxDamage.
        float roll = UnityEngine.Random.Range(0, 100);
        if (roll < HitRate)
        {
            return UnityEngine.Random.Range(MaxDamage, MaxDamage);
        }
        return 0f;
    }

    public virtual void Shoot(Transform target)
    {
        // On a low system level nothing is fired and no sound plays, but the attack cycle and
        // cooldown still run.
        if (!SysInfoManager.IsSysLevelHighOrMid)
        {
            return;
        }

        //随机Shoot数量, 随机Shoot方向
        int shootNum = GetShootNum();
        for (int i = 0; i < shootNum; i++)
        {
            var lookAt = target.position;
            var randomTargetLenX = GetRandomTargetLen();
            // Each projectile aims at a point inside a cube around the target, ±GetRandomTargetLen
            // on each axis (±1 by default).
            lookAt += new Vector3(UnityEngine.Random.Range(-randomTargetLenX, randomTargetLenX), UnityEngine.Random.Range(-randomTargetLenX, randomTargetLenX), UnityEngine.Random.Range(-randomTargetLenX, randomTargetLenX));

            CastRay(lookAt);
        }

        StartCoroutine(ShootC());
        var soundEffName = "fx_enemyAssault_1";
        // Yields 0 or 1, so each sound has an even chance.
        var index = UnityEngine.Random.Range(0, 2);
        if (index == 1)
        {
            soundEffName = "fx_enemyAssault_2";
        }
        SingletonScript<SoundManager>.Instance.PlayEffect(soundEffName);

    }

    protected virtual float GetRandomTargetLen()
    {
        return 1f;
    }

    protected virtual int GetShootNum()
    {
        // The int overload excludes 3, giving one or two shots.
        return UnityEngine.Random.Range(1, 3);
    }

    public virtual void CastRay(Vector3 to)
    {
        // The direction comes from firePositionTo while the projectile spawns at firePositionFrom;
        // it then moves at 70 units per second with gravity off.
        var dir = Vector3.Normalize(to - firePositionTo.transform.position);
        var shootEffect = ak_ObjectPool.GetInstance().GetEffectPrefab(2);

        var obj = ak_ObjectPool.GetInstance().New(shootEffect.name, shootEffect, firePositionFrom.transform.position, Quaternion.identity);
        obj.transform.LookAt(to);
        var rigbody = obj.GetComponent<Rigidbody>();
        // Adds a Rigidbody when the pooled effect has none.
        if (null == rigbody)
            rigbody = obj.AddComponent<Rigidbody>();

        rigbody.useGravity = false;
        rigbody.velocity = dir * 70f;
    }

    protected virtual IEnumerator ShootC()
    {
        // Muzzle flash lasting 0.3 s.
        SetEmit(true);
        yield return new WaitForSeconds(0.3f);
        SetEmit(false);
    }


    private IEnumerator delayToDo(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    void OnDestroy()
    {
    }

    void OnDisable()
    {
    }
}
