/*
 * Bow variant that picks one of three arrow patterns per shot by weighted chance and launches
 * physical arrows with a force aimed through TrajectoryHelper. It reports every target as in range
 * and replaces the base projectile shot entirely.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using jalriNor.Unity;

public class ak_EnemyWeaponBow : ak_EnemyWeapon
{
    public enum EnemyShootType
    {
        Normal = 0,
        Twice,
        Exlpoed
    }
    public List<GameObject> ArrowObjs;
    public float Force = 100f;
    public string AttackChances = string.Empty;
    /// <summary>
    /// Three integer weights read from AttackChances as "a,b,c"; Awake needs at least three
    /// comma-separated integers or int.Parse fails.
    /// </summary>
    private int[] chances = new int[3];
    /// <summary>
    /// The index matches EnemyShootType values, which also select the prefab in ArrowObjs.
    /// </summary>
    private Action<Transform>[] attackAction = new Action<Transform>[3];

    protected override void Awake()
    {
        base.Awake();

        string[] strChanceArr = AttackChances.Split(',');
        for (int i = 0; i < chances.Length; i++)
        {
            chances[i] = int.Parse(strChanceArr[i]);
        }

        attackAction[0] = normalShoot;
        attackAction[1] = shootTwice;
        attackAction[2] = explordeShoot;

    }

    public override bool TargetInRange(Transform target)
    {
        return true;
    }

    public override void BeforeAttack()
    {
        base.BeforeAttack();
        showCountDown = false;
    }

    public override void Shoot(Transform target)
    {
        // Example with weights 50,30,20: seed 65 is not below 50, drops to 15, is below 30, so
        // shootTwice runs. If the weights sum below 100, high seeds fire nothing.
        int seed = UnityEngine.Random.Range(0, 100);
        for (int i = 0; i < chances.Length; i++)
        {
            if (seed < chances[i])
            {
                attackAction[i](target);
                break;
            }
            seed -= chances[i];
        }
    }

    private void normalShoot(Transform target)
    {
        LaunchArrow(EnemyShootType.Normal, target, 1f, this.transform.position, Force);
    }

    private void shootTwice(Transform target)
    {
        // Started by name; the second arrow, 0.5 s later, aims at where the target is then.
        StartCoroutine("shootTwiceC", target);
    }

    private IEnumerator shootTwiceC(Transform target)
    {
        LaunchArrow(EnemyShootType.Twice, target, 1f, this.transform.position, Force);
        yield return new WaitForSeconds(0.5f);
        LaunchArrow(EnemyShootType.Twice, target, 1f, this.transform.position, Force);
    }

    private void explordeShoot(Transform target)
    {
        LaunchArrow(EnemyShootType.Exlpoed, target, 1f, this.transform.position, Force);
    }

    public void LaunchArrow(EnemyShootType type, Transform target, float lerpRate, Vector3 position, float force)
    {
        addArrow(type, target, lerpRate, position, force);
    }

    private GameObject addArrow(EnemyShootType type, Transform target, float lerpRate, Vector3 position, float force)
    {
        // ArrowObjs needs a prefab at each index 0–2; the arrow spawns at position, but the aim is
        // computed from the weapon's own position.
        var arrow = GameObject.Instantiate(ArrowObjs[(int)type], position, this.transform.rotation) as GameObject;
        var tPos = target.position;
        Vector3 aimPos = TrajectoryHelper.CalcAimPoint(this.transform.position, tPos, force, ak_PhysicalArrow.Gravity, this.Range, lerpRate);
        arrow.GetComponent<ak_Arrow>().AddForce((aimPos - arrow.transform.position).normalized * force);
        return arrow;
    }
}
