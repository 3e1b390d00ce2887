/*
 * Spawns a grenade at the weapon on each shot and gives it MaxDamage, ignoring the target.
 */
using UnityEngine;

public class ak_EnemyWeaponGrenade : ak_EnemyWeapon
{
    public GameObject GrenadeObj;
    public override void Shoot(Transform target)
    {
        var go = GameObject.Instantiate(GrenadeObj, this.transform.position, Quaternion.identity) as GameObject;
        go.GetComponent<ak_Grenade>().SetDamage(base.MaxDamage);
    }



}
