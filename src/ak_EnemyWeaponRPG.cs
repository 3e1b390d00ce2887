/*
 * RPG weapon: during the base countdown it fills the owner's warning indicator, and on the shot it
 * plays a 0.3 s gun fire effect and launches a pooled missile from 0.8 units above the weapon. The
 * base class starts and stops the countdown sound for this type.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class ak_EnemyWeaponRPG : ak_EnemyWeapon
{
    public ParticleSystem GunFire;

    protected override void OnEnable()
    {
        base.OnEnable();
        if (null != GunFire)
        {
            GunFire.gameObject.SetActiveRecursively(false);
        }
    }

    protected override void countDownAction(float value)
    {
        base.countDownAction(value);
        // value falls from 1 toward 0, so the fill rises; value 0.25 gives a fill of 0.75.
        Owner.GetComponent<ak_Character>().rpgWarnIndicator.GetComponent<ak_RpgWarnIndicator>().FillAmount = 1f - value;
    }

    public override void Shoot(Transform target)
    {
        StartCoroutine(playGunFire());
        StartCoroutine(fireRPG(target));
    }

    IEnumerator playGunFire()
    {
        GunFire.gameObject.SetActiveRecursively(true);
        GunFire.Play();
        yield return new WaitForSeconds(0.3f);
        GunFire.gameObject.SetActiveRecursively(false);
    }

    IEnumerator fireRPG(Transform target)
    {
        var missilePrefab = ak_ObjectPool.GetInstance().MisslePrefab;
        var firePos = this.transform.position + new Vector3(0, 0.8f, 0);
        var firRotation = this.transform.rotation;
        GameObject missle = ak_ObjectPool.GetInstance().New(missilePrefab.name, missilePrefab, firePos, firRotation);

        var missileAI = missle.GetComponent<ak_Missile>();
		SingletonScript<SoundManager>.Instance.PlayEffect("enemy_launchRPG");
        // Waits one frame before applying force; the target's position is read after that wait.
        yield return null;

        var force = 25f;
        var to = target.position;

        
        // Uses a fixed range of 999 and force 25, not the weapon's Range.
        Vector3 aimPoint = TrajectoryHelper.CalcAimPoint(firePos, to, force, ak_PhysicalArrow.Gravity, 999f, 1f);
        missileAI.AddForce((aimPoint - missle.transform.position).normalized * force);
        SingletonScript<SoundManager>.Instance.PlayEffect("enemy_RPG");
    }
}
