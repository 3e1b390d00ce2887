/*
 * Penetrating player arrow that rolls a critical hit at Init, ignores enemy weapon shields before
 * the base hit handling, and marks non-headshot critical hits on the enemy.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Excel;

public class ak_ArrowPenetration : ak_PlayerArrow {
    public bool HitEnvirenment = false;

    List<ak_Enemy> enemies;

    public override void Init()
    {
        base.Init();
        if (UpgradeInfo != null)
        {
            float rate = 1.5f; // 暴击倍率，这个是配不出来的
            float hitRan = Random.Range(0, 100);
            int critRan = (int)(UpgradeInfo.normal_crt * 100);
            criticalHit = (hitRan < critRan);
            damagePerHit = criticalHit ? (rate * damagePerHit) : damagePerHit;
        }
    }
    protected override void OnTriggerEnter(Collider other)
    {
        // 由于穿透箭会因移动速度过快导致穿透武器盾牌，所以在此处额外判断
        if (other.GetComponent<ak_EnemyWeaponShield>() != null)
            return;

        base.OnTriggerEnter(other);
    }

    public override void OnHit(ak_Enemy enemy)
    {
        base.OnHit(enemy);
        if (enemy != null && !isHeadshot && criticalHit)
        {
            enemy.ShowCritical(true, false);
        }
    }
}
