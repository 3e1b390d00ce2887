/*
 * Soldier variant that swaps in RPG animation names, hides the weapon's fire effect on wake, and
 * aims its shots at the main camera when the target is the player.
 */
using UnityEngine;
using jalriNor;
using jalriNor.Unity;

public class ak_SimpleRPGAINew : ak_SimpleSoldierAINew {

    public ak_SimpleRPGAINew()
		: base()
	{
		
	}
    protected override void Awake()
    {
        base.Awake();
        // Several stand names point at crouch clips, so this unit uses crouch animations for
        // aiming, shooting, hits and death.
        rolePrefix = "Enemy_M_RPG";
        strWalk = "_stand_walk_01";
        strRun1 = "_stand_run_01";
        strStandIdle = "_stand_idle_01";
        strCrouchDead = "_crouch_dead_01";
        strStandAim = "_crouch_aim_01";
        strCrouchShot = "_crouch_shoot_01";
        strCrouchHit = "_crouch_hit_01";
        strStandDead = "_crouch_dead_01";
        strStandShot = "_crouch_shoot_01";
        strStandHit = "_crouch_hit_01";
    }

    public override void WakeUp()
    {
        base.WakeUp();
        if (MainWeapon != null)
        {
            ((ak_EnemyWeaponRPG)MainWeapon).GunFire.gameObject.SetActiveRecursively(false);
        }
    }

    protected override void Attack()
    {
        // Falls back to the player when there is no attack target; a Player-tagged target is
        // replaced by the main camera's transform.
        Transform target = attackTarget != null ? attackTarget : player.transform;
        if (target.CompareTag("Player"))
        {
            target = SingletonScript<ak_InGameManager>.Instance.GetMainCamera().transform;
        }
        transform.LookAt(target);
        ak_Character chara = (ak_Character)entity;
        chara.ShorRpgWarn(true);
        // The callback re-aims, plays the shot clip once, hides the warning and starts the attack
        // delay coroutine.
        weapon.Attack(target, () =>
        {
            transform.LookAt(target);
            playAni(rolePrefix + strStandShot, WrapMode.Once);
            chara.ShorRpgWarn(false);
            StartCoroutine("attckingDelay", -1);
        });
    }
}
