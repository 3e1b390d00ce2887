/*
 * Runs one enemy character from spawn to death. Awake caches the health component, defaults the
 * HUD and aim anchors to the enemy's own transform, and adds a shadow on mid or high system
 * levels. Arrow hits go through OnHit into TakeDamage, which lowers health and calls OnDeath once
 * health reports dead. OnDeath updates game-context counters and achievements, chooses a death
 * animation from the arrow's direction, and posts a death event. Sight checks against sqrSight and
 * sightAngle between enemies of the same entity type drive the silent-kill warnings. Static
 * Generate overloads and the export methods choose between the events-agent AI and the auto AI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Utility;
using LitJson;
using UnityEngine;

public class ak_Enemy : ak_Character
{
    public EnemyType EnemyType;
    public Transform HUDAnchor;
    public Transform AimPoint;
    public Transform HeadTrans;
    private SkinnedMeshRenderer meshRenderer;

    public ak_EnemyHealth health;

    private ak_Arrow hitArrow;
    private bool isDead;
    private bool isHeadShot;

    /// <summary>
    /// Split on commas at every death, with one name picked at random, so adding a name to this
    /// list adds it to the pool of death sounds.
    /// </summary>
    private static string deadSounds = "fx_dead3,fx_dead4,fx_dead7";

    protected override void Awake()
    {
        base.Awake();

        health = GetComponent<ak_EnemyHealth>();
        // Falls back to the enemy's own transform when no anchor is assigned, so UI placement and
        // aiming never read a null transform.
        HUDAnchor = HUDAnchor == null ? transform : HUDAnchor;
        AimPoint = AimPoint == null ? transform : AimPoint;

        hitArrow = null;
        isDead = false;
        isHeadShot = false;

        meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        if (meshRenderer != null)
        {
            // The marker component sits on the mesh's object but points back to the enemy root
            // through Parent.
            ak_RenderedObject rObj = meshRenderer.gameObject.AddComponent<ak_RenderedObject>();
            rObj.Parent = transform;
        }

        if (SysInfoManager.IsSysLevelHighOrMid)
        {
            AddShadow();
        }
    }

    private void Start()
    {
        if (SysInfoManager.IsSysLevelHighOrMid)
        {
            // Health bars are attached only on mid or high system levels, half a second after
            // Start. Otherwise HealthBar stays unset unless SetHealthBar is called, and the health
            // component's bar methods return early.
            StartCoroutine(addHealthBarC());
        }

        // If the enemy starts off screen, the not-visible handling runs right away instead of
        // waiting for a visibility change.
        if (!IsInView())
        {
            BecameInvisible();
        }
    }

    private void Update()
    {
        // Only silent-kill targets need warnings, so every other enemy skips the per-frame scan
        // over all enemies.
        if (MissionType != CharacterMissionEnum.KillSilently)
        {
            return;
        }

        // ShowWarn receives whether any living enemy of the same entity type currently has this
        // one in its sight cone. After death the scan and the warning stop.
        bool found = !isDead && FoundByOthers();
        if (!isDead)
        {
            ShowWarn(found);
        }
    }

    private void BecameVisible()
    {
        // Only these three exact tags post visibility events; any other tag, including an empty
        // one, does nothing.
        if (SpawnItemConfig.char_tag.Equals("vip") || SpawnItemConfig.char_tag.Equals("tmp_vip") || SpawnItemConfig.char_tag.Equals("TMP_TAG"))
        {
            ak_TargetVisibleEvent e = new ak_TargetVisibleEvent(this, true);
            ak_EventManager.Instance.Post(e);
        }
    }

    private void BecameInvisible()
    {
        if (SpawnItemConfig.char_tag.Equals("vip") || SpawnItemConfig.char_tag.Equals("tmp_vip") || SpawnItemConfig.char_tag.Equals("TMP_TAG"))
        {
            ak_TargetVisibleEvent e = new ak_TargetVisibleEvent(this, false);
            ak_EventManager.Instance.Post(e);
        }
    }

    public virtual void InitProps()
    {
        ak_InGameManager MGR = ak_InGameManager.Instance;
        // The shielder check comes first, so a shielder that is also Elite or Friend still gets
        // the shield value for its body and shieldHP for its shield object.
        if (GetComponent<ak_TriggeredAI>() is ak_SimpleShielderAI)
        {
            health.InitHp(MGR.EnemyPropertys.shield);
            GetComponent<ak_SimpleShielderAI>().shield.Health.InitHp(MGR.EnemyPropertys.shieldHP);
        }
        else if (SpawnItemConfig.entity_type == "Friend")
        {
            health.InitHp(MGR.EnemyPropertys.friendHP);
        }
        else if (EnemyType == EnemyType.Elite)
        {
            health.InitHp(MGR.EnemyPropertys.elite);
        }
        else
        {
            health.InitHp(MGR.EnemyPropertys.normal);
        }
    }

    IEnumerator addHealthBarC()
    {
        yield return new WaitForSeconds(0.5f);
        ak_PlayingUIManager.Instance.AddHealthBarTo(this);
    }

    /// <summary>
    /// Returns the cached component when set, otherwise looks it up again, so callers still get the
    /// health component if the cached field was never filled.
    /// </summary>
    public ak_Health GetHealth()
    {
        if (health != null)
        {
            return health;
        }
        else
        {
            return GetComponent<ak_EnemyHealth>();
        }
    }

    public virtual void OnHit(ak_Arrow arrow, bool criticalHit, DamageType damageType = DamageType.Normal)
    {
        // A null arrow is ignored completely: no counters, no effect and no damage.
        if (arrow == null)
        {
            return;
        }

        // Held only for the length of this call, so that OnDeath, reached through TakeDamage, can
        // read the arrow's direction for the death animation and report an arrow kill.
        hitArrow = arrow;

        // Set before TakeDamage, which passes this flag to OnDeath as the head-shot kill, and
        // cleared at the end with the arrow, so later damage without a hit is no head shot.
        isHeadShot = criticalHit;

        ak_InGameManager.Instance.AddHitShootCount();
        if (criticalHit)
        {
            ak_InGameManager.Instance.AddHeadShootCount();
            ShowCritical(true, true);
        }

        // The pooled impact effect (prefab index 0) spawns at the arrow's position for every enemy
        // except armoured ones.
        if (SpawnItemConfig.armoured_level != "armoured")
        {
            GameObject eff = ak_ObjectPool.GetInstance().GetEffectPrefab(0);
            ak_ObjectPool.GetInstance().New(eff.name, eff, arrow.transform.position, Quaternion.identity);
        }

        TakeDamage(arrow.CalcDamage(this, criticalHit), DamageType.Normal);
        //检查受击动画
        if (!GetHealth().IsDead()) {
            if (GetComponent<ak_AutoCharacterAIBase>() != null) {
                GetComponent<ak_AutoCharacterAIBase>().ResetState (CharacterStateEnum.Hit);
            } else if (GetComponent<ak_TriggeredAI>() != null) {
                GetComponent<ak_TriggeredAI>().HittedEffect();
            }
        }

        ((ak_PlayerArrow)arrow).isHeadshot = criticalHit;
        arrow.OnHit(this);
        // After this, a death caused by calling TakeDamage directly reports no arrow and gives the
        // triggered AI an empty death animation name.
        hitArrow = null;
        isHeadShot = false;
    }

    public bool CanKill(ak_Arrow arrow, Collider collider)
    {
        // The head shot is decided by the collider name, and damage is computed as for a real hit.
        // Equal damage kills: 30 damage against 30 current health returns true.
        bool isHeadShoot = IsHeadShoot(collider);
        float damage = arrow.CalcDamage(this, isHeadShoot);
        return damage >= health.currentHealth;
    }

    public bool CanKill(float damage, DamageType type)
    {
        // The type is not used; only the amount is compared against current health.
        return damage >= health.currentHealth;
    }

    public bool IsHeadShoot(Collider collider)
    {
        // Only these two exact collider names count as head hits; any other collider is a body
        // hit.
        return collider.name.Equals("Bip001 Head") || collider.name.Equals("Bip002 Head");
    }

    public void SetHealthBar(GameObject bar)
    {
        GetComponent<ak_EnemyHealth>().HealthBar = bar;
        bar.GetComponent<ak_UIHpBar>().SetActive(false);
    }

    public void RestoreHealth(float amount)
    {
        GetHealth().RestoreHealth(amount);
    }

    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal)
    {
        // Once dead, the enemy takes no more damage and posts no more boss-hurt events.
        if (IsDead()) return;

        GetHealth().TakeDamage(amount);

        if (GetHealth().IsDead())
        {
            OnDeath(isHeadShot);
        }

        // Posted after every damage call that passes the guard, including the killing one.
        if (EnemyType == EnemyType.Boss)
        {
            ak_EventManager.Instance.Post(new ak_BossHurt(this));
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void OnDeath(bool headShootKill = false)
    {
        // The guard makes every counter, achievement and event below run once per enemy.
        if (isDead)
        {
            return;
        }

        if (!string.IsNullOrEmpty(SpawnItemConfig.char_tag))
        {
            // The tag of the latest killed enemy with a non-empty tag overwrites the TMP_TAG
            // entry.
            Singleton<GameContext>.Instance.SetKv("TMP_TAG", SpawnItemConfig.char_tag);
        }

            // Only the part before the first dot is used: a group id of "3.2" increments
            // "group_3_killed" by one.
            string group_id = SpawnItemConfig.group_id.Split('.')[0];
            string key = "group_" + group_id + "_killed";
            Singleton<GameContext>.Instance.SetKv(key, Singleton<GameContext>.Instance.GetKv<int>(key)+1);

        //Kill achievement
        Achievements.UpdateAchievementData(AchievementType.Kill, 1);

        //Kill elite
        if (EnemyType == EnemyType.Elite)
        {
            Achievements.UpdateAchievementData(AchievementType.KillElite, 1);
        }

        //Assassin
        if (MissionType == CharacterMissionEnum.KillSilently)
        {
            // At death, a silent-kill target counts as found if another living enemy of the same
            // type sees it; otherwise it earns the assassin achievement.
            if (FoundByOthers())
            {
                Debug.Log("please kill him silently");

                string foundKey = "silent_kill_found";
                Singleton<GameContext>.Instance.SetKv(foundKey, Singleton<GameContext>.Instance.GetKv<int>(foundKey) + 1);
            }
            else
            {
                Achievements.UpdateAchievementData(AchievementType.Assasin, 1);
            }
        }

        if (headShootKill)
        {
            string headShotKey = "head_shoot_kill";
            Singleton<GameContext>.Instance.SetKv(headShotKey, Singleton<GameContext>.Instance.GetKv<int>(headShotKey) + 1);


            //HeadShot achievement
            Achievements.UpdateAchievementData(AchievementType.Headshot, 1);
        }
        else
        {
            string notHeadShotKey = "not_head_shoot_kill";
            Singleton<GameContext>.Instance.SetKv(notHeadShotKey, Singleton<GameContext>.Instance.GetKv<int>(notHeadShotKey) + 1);
        }


        // Set only after all the bookkeeping. From here IsDead is true, which stops TakeDamage,
        // Update's warnings and other enemies' sight scans.
        isDead = true;
        health.Hide();
        HideWarn();

        if (GetComponent<ak_AutoCharacterAIBase>() != null) {
            GetComponent<ak_AutoCharacterAIBase>().ResetState (CharacterStateEnum.Dead);
        } else if (GetComponent<ak_TriggeredAI>() != null) {
            string deadAnim = string.Empty;
            if(hitArrow != null) {
                // Angle ranges pick the animation: beyond ±135 picks FRONT, -45 to 45 picks BACK,
                // -135 to -45 picks LEFT, and 45 to 135 picks RIGHT. For example, an angle of 170
                // chooses FRONT.
                float angle = MathfHelper.AlignedAngle (transform.forward, hitArrow.transform.forward, transform.up);
                if (angle < -135f || angle > 135f)
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[ak_SimpleSoldierAINew.FRONT];
                else if (angle >= -45 && angle < 45)
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[ak_SimpleSoldierAINew.BACK];
                else if (angle >= -135f && angle < -45)
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[ak_SimpleSoldierAINew.LEFT];
                else if (angle >= 45 && angle <= 135)
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[ak_SimpleSoldierAINew.RIGHT];
                else
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[0];

                // Low system levels always use the first death animation, whatever the hit
                // direction.
                if(!SysInfoManager.IsSysLevelHighOrMid)
                    deadAnim = ak_SimpleSoldierAINew.deadAnims[0];
            }
            
            // Navigation is switched off before entering the dead state, so the agent no longer
            // moves the body.
            GetComponent<NavMeshAgent>().enabled = false;
            GetComponent<ak_TriggeredAI>().ResetState(CharacterStateEnum.Dead, deadAnim);
        } else {
            // An enemy with neither AI component is deactivated at once.
            gameObject.SetActiveRecursively (false);
        }

        // The second argument is true only when an arrow hit caused this death.
        ak_EnemyDeath deathEvent = new ak_EnemyDeath(this, (hitArrow != null));
        ak_EventManager.Instance.Post(deathEvent);

        String[] sounds = deadSounds.Split(',');
        // The integer Random.Range excludes its upper bound, so each listed sound can be chosen.
        String sound = sounds[UnityEngine.Random.Range (0, sounds.Length)];

        SoundManager.Instance.PlayEffect(sound, false);
    }

    /// <summary>
    /// Scans from the end of the list and returns on the first living enemy of the same entity type
    /// whose sight cone contains this enemy. FoundAnyOthers below reverses the direction and asks
    /// whether this enemy sees them.
    /// </summary>
    public bool FoundByOthers()
    {

        List<ak_Enemy> others = ak_InGameManager.Instance.enemies;
        for (int i = others.Count - 1; i >= 0; --i)
        {
            ak_Enemy enemy = others[i];
            if (enemy != this &&
                !enemy.IsDead() &&
                enemy.SpawnItemConfig.entity_type == SpawnItemConfig.entity_type &&
                enemy.OthersInView(this))
            {
                return true;
            }
        }
        return false;
    }

    public bool FoundAnyOthers()
    {

        List<ak_Enemy> others = ak_InGameManager.Instance.enemies;
        for (int i = others.Count - 1; i >= 0; --i)
        {
            ak_Enemy enemy = others[i];
            if (enemy != this &&
                !enemy.IsDead() &&
                enemy.SpawnItemConfig.entity_type == SpawnItemConfig.entity_type &&
                OthersInView(enemy))
            {
                return true;
            }
        }
        return false;
    }

    public bool OthersInView(ak_Character other)
    {

        Vector3 dir = other.transform.position - transform.position;
        float angle = Mathf.Abs(Vector3.Angle(transform.forward, dir));
        // Squared distance avoids a square root. The cone extends half of sightAngle to each side
        // of forward: with a sightAngle of 90, anything within 45 degrees counts.
        if (Vector3.SqrMagnitude(dir) <= sqrSight && angle <= sightAngle / 2)
        {
            return true;
        }
        return false;
    }

    public bool IsInView()
    {
        // Both checks must pass: the skinned mesh must be rendered, and the root position must lie
        // in the main camera's viewport. An enemy without a skinned mesh counts as rendered.
        return rendererIsVisible() && IsInView(transform.position);
    }

    public bool IsInView(Vector3 worldPos)
    {
        Camera cam = ak_InGameManager.Instance.GetMainCamera();
        Transform camTrans = cam.transform;
        Vector2 vp = cam.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTrans.position).normalized;
        float dot = Vector3.Dot(camTrans.forward, dir);

        // Viewport x and y lie between 0 and 1 on screen. The positive dot product rejects points
        // behind the camera, which can also project into that range.
        bool inView = (dot > 0 && vp.x >= 0 && vp.x <= 1 && vp.y >= 0 && vp.y <= 1);

        return inView;
    }

    bool rendererIsVisible()
    {
        if (meshRenderer == null) return true;
        return meshRenderer.isVisible;
    }

    public override bool IsDead()
    {
        return isDead;
    }

    /// <summary>
    /// Returns null when neither AI is present. The ai_type values "0" and "1" match the cases
    /// Generate reads back.
    /// </summary>
    public JsonData ExportAsJson()
    {
        JsonData t = null;
       
        if (GetComponent<ak_AIEventsAgent>() != null)
        {
            t = GetComponent<ak_AIEventsAgent>().ExportEventsAsJsonData();
            t["ai_type"] = "0";
        }
        else if (GetComponent<ak_AutoCharacterAIBase>() != null)
        {
            t = GetComponent<ak_AutoCharacterAIBase>().ExportAsJson();
            t["ai_type"] = "1";
        }
        
        return t;
    }

    /// <summary>
    /// A missing ai_type key or an unknown value yields null.
    /// </summary>
    public static ak_Enemy Generate(JsonData data, int index, Transform parent)
    {
        ak_Enemy t = null; 
        if (data.Keys.Contains("ai_type"))
        {
            string ai_type = data["ai_type"].ToString();
            switch (ai_type)
            {
                case "0":
                    t = ak_AIEventsAgent.Generate(data, index, parent);
                    break;

                case "1":
                    t = ak_AutoCharacterAIBase.Generate(data, parent);
                    break;
            }
        }


        return t;
    }

    public static ak_Enemy Generate(SpawnItemConfig itemConfig, int index, Transform parent)
    {
        
        if (null == itemConfig)
        {
            Debug.LogError("SpawnItemConfig is null, update database and try again.");
            return null;
        }

        ak_Enemy t = null;

        // The auto AI is chosen only when ai_events is empty and reserved is not; every other
        // combination, including both empty, builds an events agent.
        if (string.IsNullOrEmpty (itemConfig.ai_events) && !string.IsNullOrEmpty (itemConfig.reserved)) {
            t = ak_AutoCharacterAIBase.Generate (itemConfig, parent);
        } else {
            t = ak_AIEventsAgent.Generate(itemConfig, index, parent);
        }

        return t;
    }

    public override string MakeEventsJson()
    {
        // Null when neither AI is present, and an empty string for the auto AI, which has no
        // events.
        string t = null;
        if (GetComponent<ak_AIEventsAgent>() != null)
        {
            t = GetComponent<ak_AIEventsAgent>().MakeEventsJson();
        }
        else if (GetComponent<ak_AutoCharacterAIBase>() != null)
        {
            t = string.Empty;
        }
        return t;
    }

    public override string MakeReservedField ()
    {
        // Stays null when neither AI component is present.
        string t = null;
        if (GetComponent<ak_AIEventsAgent>() != null)
        {
            t = GetComponent<ak_AIEventsAgent>().MakeReservedField();
        }
        else if (GetComponent<ak_AutoCharacterAIBase>() != null)
        {
            t = GetComponent<ak_AutoCharacterAIBase>().MakeReservedField ();
        }
        return t;
    }
}
