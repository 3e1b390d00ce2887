/*
 * Scenery entity that never dies and ignores damage. When an arrow enters, the arrow is hit and
 * deactivated. A pooled impact effect is placed at the arrow, turned by 180 degrees and scaled up
 * with its distance from the main camera.
 */
using UnityEngine;
using LitJson;
using jalriNor.Unity;

public class ak_Environment : ak_BaseGameEntity
{
    public Transform RootTrans;

    public override bool IsDead()
    {
        return false;
    }

    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal)
    {
    }

    /// <summary>
    /// This is not Unity's OnTriggerEnter message, so another component has to call it with the
    /// entering collider.
    /// </summary>
    public void TriggerEnter(Collider other)
    {
        ak_Arrow arrow = other.GetComponent<ak_Arrow>();
        if (arrow != null)
        {
            arrow.OnHit(null);
            arrow.GetComponent<ak_PhysicalArrow>().ActiveArrow(false);

            var prefab = ak_ObjectPool.GetInstance().GetEffectPrefab(1);

            Quaternion rotation = arrow.transform.rotation;
            GameObject effect = ak_ObjectPool.GetInstance().New(prefab.name, prefab, arrow.transform.position, rotation) as GameObject;
            effect.transform.Rotate(Vector3.up * 180);

            const float minSize = 20 * 20;
            const float maxSize = 60 * 60;
            float sqrDistance = Vector3.SqrMagnitude(effect.transform.position - SingletonScript<ak_InGameManager>.Instance.GetMainCamera().transform.position);

            // The size grows linearly with squared distance, at 1 for 20 units or less. At 40
            // units, d² is 1600, so 1 + 1200/3200 = 1.375; 60 units gives 2, and the clamp caps it
            // at 3.
            float newSize = 1 + (sqrDistance - minSize) / (maxSize - minSize);

            newSize = Mathf.Clamp(newSize, 1, 3);

            effect.GetComponent<ScaleParticles>().ScaleSize = newSize;
        }
    }

    /// <summary>
    /// Both overrides return empty strings, so this entity adds no event data and no reserved
    /// field.
    /// </summary>
    public override string MakeEventsJson()
    {
        return string.Empty;
    }

    public override string MakeReservedField()
    {
       return string.Empty;
    }
}
