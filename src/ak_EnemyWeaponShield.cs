/*
 * Destructible shield for a shielder enemy. It absorbs each arrow by deactivating it and triggers
 * the AI's hit reaction, a camera effect and a sound, and an explosive arrow destroys it outright.
 * On destruction it marks the AI's shield as down, which changes pistol timing, and hides itself
 * after 0.3 s.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_EnemyWeaponShield : ak_DestructibleItem
{
    public ak_SimpleShielderAI triggeredAI;

    public override void OnHit(ak_Arrow arrow, bool criticalHit = false)
    {
        base.OnHit(arrow, criticalHit);
        arrow.OnHit(null);
        arrow.GetComponent<ak_PhysicalArrow>().ActiveArrow(false);
        if (arrow.type == ArrowType.ExplosiveShot)
        {
            // Damage this large destroys the shield in one hit for any health below it.
            TakeDamage(1000000f, DamageType.Normal);
        }
        triggeredAI.HittedEffect();
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<ak_Player>();
        player.EffectCamera.PlayHitEffect();
        SingletonScript<SoundManager>.Instance.PlayEffect("arrow_hitShield");
    }


    public override void OnItemDestroy()
    {
        base.OnItemDestroy();

        triggeredAI.ShieldAlived = false;

        SingletonScript<Handler>.Instance.HandleDelay((message) =>
        {
            gameObject.SetActiveRecursively(false);
        }, 0.3f, false);
    }



    protected override void Awake()
    {
        base.Awake();
    }
}
