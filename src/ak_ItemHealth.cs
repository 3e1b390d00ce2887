using UnityEngine;

/// <summary>
/// 道具自己的血量类。
/// 这个血量类，不会被显示，因为它的单位可能很小。但其实，这个类也可以显示血量条。
/// </summary>
public class ak_ItemHealth : MonoBehaviour
{
    public GameObject HealthBar;
    /// <summary>
    /// 当前血量;
    /// </summary>
    private float CurrentHealth = 0;
    /// <summary>
    /// 满血量;
    /// </summary>
    public float StartingHealth = 10;

    /// <summary>
    /// 把当前血量设为满血量。
    /// </summary>
    public void Init()
    {
        CurrentHealth = StartingHealth;
    }

    /// <summary>
    /// Init the specified hp.
    /// </summary>
    /// <param name="hp">Hp.</param>
    public void InitHp(int hp)
    {
        // This sets both values, so the item starts full at hp.
        CurrentHealth = StartingHealth = hp;
    }

    /// <summary>
    /// Takes damage.单位收到伤害。
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void TakeDamage(float amount)
    {
        // Clamped at 0, so IsEmpty is true once the accumulated damage reaches StartingHealth.
        CurrentHealth -= amount;
        // Make sure that we don't go bellow the minimum.
        if (CurrentHealth < 0f)
        {
            CurrentHealth = 0;
        }
    }

    /// <summary>
    /// Determines whether this instance is empty.判断道具是否已经是空的了。
    /// </summary>
    public bool IsEmpty()
    {
        return CurrentHealth <= 0;
    }
}
