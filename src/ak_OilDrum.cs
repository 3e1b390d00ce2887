/*
 * Explodes once, on the first arrow hit. It damages each enemy the game manager finds within
 * ExplosionRadius, plays the explosion sound and deactivates itself. CalcKillCount and
 * CanKillAllAliveEnemies predict the blast with the same range and damage, without dealing it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A barrel that explodes when an arrow hits it, dealing the stage's OilDamage to every enemy within ExplosionRadius.
/// </summary>
public class ak_OilDrum : ak_Environment, IDestructible
{
    public float ExplosionRadius = 10f;
    private bool exploded;

    float damage()
    {
        return ak_InGameManager.Instance.EnemyPropertys.OilDamage;
    }

    List<ak_Enemy> enemiesInRange()
    {
        return ak_InGameManager.Instance.GetEnemiesInRange(transform.position, ExplosionRadius);
    }

    public void OnHit(ak_Arrow arrow, bool criticalHit = false)
    {
        if (exploded)
        {
            return;
        }
        // Marked before any damage is dealt, so every later hit returns at once.
        exploded = true;
        foreach (ak_Enemy enemy in enemiesInRange())
        {
            enemy.TakeDamage(damage(), DamageType.Explosive);
        }
        SoundManager.Instance.PlayEffect("arrow_explode_a", false);
        OnItemDestroy();
    }

    public void OnItemDestroy()
    {
        gameObject.SetActiveRecursively(false);
    }

    public int CalcKillCount()
    {
        int count = 0;
        foreach (ak_Enemy enemy in enemiesInRange())
        {
            if (enemy.CanKill(damage(), DamageType.Explosive)) count++;
        }
        return count;
    }

    public bool CanKillAllAliveEnemies()
    {
        List<ak_Enemy> enemies = enemiesInRange();
        // True only when every alive enemy is in range and each would die. With 3 enemies in range
        // and 4 alive, the count check fails and kills are never counted.
        return enemies.Count == ak_InGameManager.Instance.WaveManager.getEnemyAliveCount() && CalcKillCount() == enemies.Count;
    }
}
