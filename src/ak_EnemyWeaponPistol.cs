/*
 * Pistol muzzle flash timed by the owner's shield: with the shield up it waits 0.2 s and flashes
 * for 0.2 s, and without it waits 0.1 s and flashes for 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class ak_EnemyWeaponPistol : ak_EnemyWeapon
{

    private ak_SimpleShielderAI simpleShielderAI;
    protected override void Awake()
    {
        base.Awake();
        // Owner must carry an ak_SimpleShielderAI, which ShootC reads.
        simpleShielderAI = Owner.GetComponent<ak_SimpleShielderAI>();
    }

    protected override IEnumerator ShootC()
    {
        var lastTime = !simpleShielderAI.ShieldAlived ? 0.1f : 0.2f;
        var emitTime = !simpleShielderAI.ShieldAlived ? 0.3f : 0.2f;
        yield return new WaitForSeconds(lastTime);
        SetEmit(true);
        yield return new WaitForSeconds(emitTime);
        SetEmit(false);
    }
}
