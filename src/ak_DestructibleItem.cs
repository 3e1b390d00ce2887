/*
 * Sends arrow hits into damage on the ak_ItemHealth found on the same object in Awake, and reports
 * death from that health. Events and reserved fields export as empty text.
 */
using UnityEngine;

/// <summary>
/// An entity arrows can break: hits go into its ak_ItemHealth, and OnItemDestroy runs once when it is empty.
/// </summary>
public class ak_DestructibleItem : ak_BaseGameEntity, IDestructible
{
    public ak_ItemHealth Health;

    protected override void Awake()
    {
        base.Awake();
        Health = GetComponent<ak_ItemHealth>();
        Health.Init();
    }

    public virtual void OnHit(ak_Arrow arrow, bool criticalHit = false)
    {
        TakeDamage(arrow.CalcDamage(this, criticalHit), DamageType.Normal);
    }

    public virtual void OnItemDestroy()
    {
    }

    public override void TakeDamage(float amount, DamageType damageType = DamageType.Normal)
    {
        // Hits on an item that is already empty are ignored. OnItemDestroy therefore fires on the
        // hit that empties it and never again.
        if (Health.IsEmpty())
        {
            return;
        }
        Health.TakeDamage(amount);
        if (Health.IsEmpty())
        {
            OnItemDestroy();
        }
    }

    public override bool IsDead()
    {
        return Health.IsEmpty();
    }

    public override string MakeEventsJson()
    {
        return string.Empty;
    }

    public override string MakeReservedField()
    {
        return string.Empty;
    }
}
