/*
 * Enemy that takes only explosive damage and ignores arrow hits. It counts as armoured when its
 * spawn config's armoured_level is "armoured".
 */
using UnityEngine;

public class ak_Vehicle : ak_Enemy
{
    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal)
    {
        if (damageType != DamageType.Explosive)
        {
            return;
        }

        base.TakeDamage(amount, damageType);
    }

    public override void OnHit(ak_Arrow arrow, bool criticalHit, DamageType damageType = DamageType.Normal)
    {
        return;
    }

    public override bool IsArmoured()
    {
        return this.SpawnItemConfig.armoured_level == "armoured";
    }
}
