/*
 * Event carrying the enemy that is named as the hurt boss.
 */
using UnityEngine;

public class ak_BossHurt :ak_Event {

    public ak_BossHurt(ak_Enemy e)
    {
        enemy = e;
    }

    public ak_Enemy enemy { get; set; }

}
