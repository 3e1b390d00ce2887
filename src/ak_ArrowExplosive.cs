/*
 * Explosive player arrow. Init sets the blast damage and radius from the upgrade data and the bow
 * upgrade. OnHit spawns a hit effect and damages every enemy the game manager reports within
 * ExplosionRadius. Two helpers reuse the same range query to predict outcomes without dealing
 * damage: one counts killable enemies, the other checks whether one hit clears all living enemies.
 */
using jalriNor.Unity;
using System.Collections.Generic;
using UnityEngine;
public class ak_ArrowExplosive : ak_PlayerArrow {

    public float ExplosionDamage = 0.8f;

    public float ExplosionRadius = 10f;

    public override void Init()
    {
        base.Init();
        if (UpgradeInfo != null)
        {
            // ex_atk replaces the inspector damage, while ex_rng multiplies the radius, so 1.5
            // turns 10 into 15. The bow's base_atk then scales the resulting damage.
            ExplosionDamage = UpgradeInfo.ex_atk;
            ExplosionRadius *= UpgradeInfo.ex_rng;
        }
        var bowUpgrade = SingletonScript<ak_InGameManager>.Instance.BowUpgrade;
        if (bowUpgrade != null)
        {
            ExplosionDamage *= bowUpgrade.base_atk;
        }
	}

    public override void OnHit(ak_Enemy enemy)
    {
        base.OnHit(enemy);
        SingletonScript<ak_ArrowFactory>.Instance.NewHitEffect(type, transform.position, Quaternion.identity);
        Explosion(transform);
    }

	void Explosion(Transform center)
	{
		List<ak_Enemy> enemies = ak_InGameManager.Instance.GetEnemiesInRange(center.position, ExplosionRadius);
		foreach (var enemy in  enemies)
        {
            var shield = enemy.GetComponent<ak_SimpleShielderAI>();
            // A live shield takes a 1000000 hit and the enemy plays its hit reaction instead of
            // taking blast damage.
            if (shield != null && shield.ShieldAlived)
            {
                shield.shield.TakeDamage(1000000f, DamageType.Normal);
                enemy.GetComponent<ak_TriggeredAI>().HittedEffect();
            }
            else
            {
                enemy.TakeDamage(ExplosionDamage, DamageType.Explosive);
            }
        }
        SoundManager.Instance.PlayEffect("arrow_explode_a", false);
	}

	public int CalcExKillCount()
	{
        var enemies = ak_InGameManager.Instance.GetEnemiesInRange(transform.position, ExplosionRadius);
        var result = 0;
        foreach (var e in enemies)
        {
            // Dead enemies are skipped so that only new kills are counted.
            if (e.IsDead())
                continue;
            if (e.CanKill(ExplosionDamage, DamageType.Explosive))
                result++;
        }
        return result;
	}

     // 尝试计算击中敌人的伤害
    public bool CanKillAllAliveEnemies(ak_Enemy hitEnemy, Vector3 hitPoint)
    {
        var enemies = ak_InGameManager.Instance.GetEnemiesInRange(hitPoint, ExplosionRadius);
        // Fails at once unless the range holds exactly as many enemies as the wave manager counts
        // alive.
        if (enemies.Count != ak_InGameManager.Instance.WaveManager.getEnemyAliveCount())
            return false;
        int killAbleCount = 0;
        foreach (var e in enemies)
        {
            var directDmg = 0f;
            // The struck enemy counts if damagePerHit alone kills it; otherwise, unless it is
            // shielded, it must die to damagePerHit plus ExplosionDamage. Other enemies face only
            // ExplosionDamage, and any live shield makes the result false.
            if (hitEnemy != null && hitEnemy == e)
            {
                directDmg = damagePerHit;
                if (e.CanKill(directDmg, DamageType.Normal))
                {
                    killAbleCount++;
                }
                else
                {
                    var shield = e.GetComponent<ak_SimpleShielderAI>();
                    if (shield != null && shield.ShieldAlived)
                        continue;
                    if (e.CanKill(directDmg + ExplosionDamage, DamageType.Explosive))
                        killAbleCount++;
                }
            }
            else
            {
                var shield = e.GetComponent<ak_SimpleShielderAI>();
                if (shield != null && shield.ShieldAlived)
                    continue;
                if (e.CanKill(directDmg + ExplosionDamage, DamageType.Explosive))
                    killAbleCount++;
            }
        }
        return killAbleCount == enemies.Count;
    }
}
