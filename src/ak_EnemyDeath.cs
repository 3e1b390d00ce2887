/*
 * Event naming an enemy that died and whether the player killed it.
 */
using UnityEngine;

public class ak_EnemyDeath : ak_Event {
	public ak_Enemy enemy;
    public bool KilledByPlayer;

	public ak_EnemyDeath(ak_Enemy enemy, bool killedByPlayer)
	{
		this.enemy = enemy;
        KilledByPlayer = killedByPlayer;
    }
}
