/*
 * Every spawned creature derives from this class. On Awake it reads a sight distance from its
 * spawn config and keeps that distance squared. On request it attaches indicator prefabs from
 * Resources as children: a sight cone, a warning mark, a rocket warning, critical-hit text, a VIP
 * mark and a shadow. The show and hide methods then switch those children on and off. The cone,
 * the two warnings and the critical text are only created on high- or mid-level systems. Because
 * of that, every method that uses their fields first checks the field for null.
 */
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// 万物皆生物。
/// </summary>
public class ak_Character : ak_BaseGameEntity
{
    public string AttackTargetId = string.Empty;

    public CharacterMissionEnum MissionType;
    
    public Transform SightIndicator;
    
    [HideInInspector]
    public Transform WarnIndicator;
    
    public Transform rpgWarnIndicator;
    
    protected Transform criticalHeadshotTex;
   
    /// <summary>
    /// Awake overwrites this value on both of its branches, so the default of 5 is replaced once
    /// Awake has run.
    /// </summary>
    private float sight = 5;
    
    /// <summary>
    /// Opening angle of the sight cone, written into the cone material's "_Angle" property by
    /// AddSightIndicator.
    /// </summary>
    protected int sightAngle = 100;

    /// <summary>
    /// Square of sight, set in Awake right after sight itself.
    /// </summary>
    protected float sqrSight;
    
    protected override void Awake()
    {
        base.Awake();

        // A configured sight (written with a decimal point) is kept; without one sight is 8, so
        // sqrSight is 64.
        if (!string.IsNullOrEmpty(SpawnItemConfig.sight))
            sight = float.Parse(SpawnItemConfig.sight, System.Globalization.CultureInfo.InvariantCulture);
        else
            sight = 8;
        sqrSight = sight * sight;
    }

    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal)
    {

    }

    public virtual bool IsArmoured()
    {
        // Exact, case-sensitive string match; any other value, including null, gives false.
        return SpawnItemConfig.armoured_level == "armoured";
    }

    /// <summary>
    /// 生物是否死亡。
    /// </summary>
    /// <returns><c>true</c> if this instance is dead; otherwise, <c>false</c>.</returns>
    public override bool IsDead()
    {
        return false;
    }

    #region Indicator
    /// <summary>
    /// 挂视锥附加
    /// </summary>
    public void AddSightIndicator()
    {
        // On lower system levels no cone is created and SightIndicator keeps whatever it held
        // before.
        if (!SysInfoManager.IsSysLevelHighOrMid)
            return;
        
        string path = "Prefabs/FanSightIndicator";
        GameObject orig = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;

        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 0.02f, 0);
        inst.transform.localEulerAngles = Vector3.zero;
        SightIndicator = inst.transform;

        // The cone's horizontal scale is proportional to the sight diameter: with the default
        // sight of 8, scale = 2 * 8 / 10 = 1.6 on x and z, while y stays 1.
        float scale = 2 * sight / 10;
        SightIndicator.localScale = new Vector3(scale, 1, scale);
        // sharedMaterial is the material asset shared by every renderer that uses it. Setting the
        // angle here therefore changes it for all cones built from this prefab, and the last
        // character to call this sets the angle for all of them.
        SightIndicator.GetComponent<Renderer>().sharedMaterial.SetFloat("_Angle", sightAngle);

        // The cone is created hidden; nothing in this class turns it on again.
        SightIndicator.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// 挂警示附加
    /// </summary>
    public void AddWarnIndicator()
    {
        if (!SysInfoManager.IsSysLevelHighOrMid)
            return;

        string path = "Prefabs/WarnIndicator";
        GameObject orig = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;

        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 2.4f, 0);
        // The warning is created inactive, and ShowWarn is what activates it. If this method is
        // skipped on a low system level, WarnIndicator stays null and ShowWarn and HideWarn return
        // at once.
        inst.SetActiveRecursively(false);
        WarnIndicator = inst.transform;
    }
    /// <summary>
    /// 挂火箭炮警示
    /// </summary>
    public void AddRpgWarnIndecator()
    {
        if (!SysInfoManager.IsSysLevelHighOrMid)
            return;

        string path = "Prefabs/RedWarnIndicator";
        GameObject orig = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;

        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 2.2f, 0);
        // Created hidden; ShorRpgWarn toggles it, and the check there keeps repeated calls with
        // the same value from re-activating it recursively.
        inst.SetActiveRecursively(false);
        rpgWarnIndicator = inst.transform;
    }
    
    /// <summary>
    /// 添加暴击/爆头字样
    /// </summary>
    public void AddCriticalIndicator()
    {
        if (!SysInfoManager.IsSysLevelHighOrMid)
            return;

        string path = "Prefabs/criticalIndicator";
        GameObject orig = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;
        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 2.2f, 0);
        // Starts inactive; ShowCritical passes visibility and the headshot flag to the
        // ak_CriticalEffect on this object.
        inst.SetActiveRecursively(false);

        criticalHeadshotTex = inst.transform;
    }
    
    /// <summary>
    /// 添加VIP目标标识
    /// </summary>
    public void AddVipIndicator()
    {
        // Unlike the other indicators, the VIP mark and the shadow are added on every system level
        // and shown at once. No field keeps a reference to them, so later code in this class
        // cannot toggle them.
        GameObject orig = Resources.Load("Prefabs/vipIndicator") as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;
        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 2.2f, 0);

        inst.SetActiveRecursively(true);
    }
    /// <summary>
    /// 添加影子
    /// </summary>
    public void AddShadow()
    {
        // Vehicles get the car shadow prefab; every other character gets the enemy shadow.
        string path = !(this is ak_Vehicle) ? "Prefabs/enemyShadow" : "Prefabs/enemyCarShadow";
        GameObject orig = Resources.Load(path) as GameObject;
        GameObject inst = GameObject.Instantiate(orig) as GameObject;

        inst.transform.parent = transform;
        inst.transform.localPosition = new Vector3(0, 0, 0.1f);
        // This sets world rotation, not local rotation, so the shadow starts unrotated whatever
        // way the character faces.
        inst.transform.rotation = Quaternion.identity;

        inst.SetActiveRecursively(true);
    }
    /// <summary>
    /// 显示警示
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowWarn(bool show)
    {
        if (WarnIndicator == null)
            return;
        // Only the root is activated, without recursion; then exactly one of the two child
        // textures is enabled. show = true displays "warnTex1", and false displays "warnTex2".
        WarnIndicator.gameObject.active = true;
        WarnIndicator.Find("warnTex1").gameObject.active = show;
        WarnIndicator.Find("warnTex2").gameObject.active = !show;
    }
    /// <summary>
    /// 隐藏警示
    /// </summary>
    public void HideWarn()
    {
        if (WarnIndicator == null)
            return;
        // A recursive deactivation also turns off both child textures. The next ShowWarn sets both
        // of them again explicitly, so nothing depends on their earlier state.
        WarnIndicator.gameObject.SetActiveRecursively(false);

    }
    
    public void ShorRpgWarn(bool show)
    {
        if (rpgWarnIndicator == null)
            return;
        // Only the root's own active flag is compared, so a call that matches the current state
        // does nothing.
        if (rpgWarnIndicator.gameObject.active == show)
            return;
        rpgWarnIndicator.gameObject.SetActiveRecursively(show);
    }
    
    /// <summary>
    /// 显示暴击
    /// </summary>
    public void ShowCritical(bool show, bool isHeadshot = false)
    {
        // An enemy without AI is switched off at once by the hit that kills it, and has no marker to show then.
        if (criticalHeadshotTex == null || !gameObject.active)
            return;
        criticalHeadshotTex.GetComponent<ak_CriticalEffect>().Show(show, isHeadshot);
    }

    #endregion

    #region DATA CONVERT
    /// <summary>
    /// Characters add no event or reserved-field data to the serialised form; both overrides return
    /// an empty string.
    /// </summary>
    public override string MakeEventsJson()
    {
        return string.Empty;
    }

    public override string MakeReservedField()
    {
        return string.Empty;
    }
    #endregion
}
