/*
 * An enemy whose damage handling passes unchanged to ak_Enemy.
 */
using UnityEngine;

public class ak_Driver : ak_Enemy {

    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal) {
        base.TakeDamage(amount, damageType);
    }
}
