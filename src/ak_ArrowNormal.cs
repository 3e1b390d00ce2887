using UnityEngine;
using jalriNor.Excel;
public class ak_ArrowNormal : ak_PlayerArrow {
    public override void Init()
    {
        base.Init();
        if (UpgradeInfo != null)
        {
            // A critical hit is rolled once per arrow at Init and multiplies base damage by a
            // fixed 1.5. For example, normal_crt 0.2 gives critRan 20, so any roll from 0 to 19
            // counts as critical.
            float rate = 1.5f; // 暴击倍率，这个是配不出来的
            float hitRan = Random.Range(0, 100);
            int critRan = (int)(UpgradeInfo.normal_crt * 100);
            criticalHit = (hitRan < critRan);
            damagePerHit = criticalHit ? (rate * damagePerHit) : damagePerHit;
        }
    }
    public override void OnHit(ak_Enemy enemy)
    {
        base.OnHit(enemy);
        // A head shot has its own feedback, so the critical marker is shown only for body hits.
        if (enemy != null && !isHeadshot && criticalHit)
        {
            enemy.ShowCritical(true, false);
        }
    }
}
