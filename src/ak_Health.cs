using UnityEngine;

/// <summary>
/// Simple class that manages the health of a unit.
/// Subclasses may override UpdateHealthBar() and CanBeHurt().
/// </summary>
public class ak_Health:MonoBehaviour
{
	// Member Variables
    /// <summary>
    /// 当前血量;
    /// </summary>
    public float currentHealth = 0;
    /// <summary>
    /// 满血量;
    /// </summary>
    public float StartingHealth = 10f;

    public float GetHpPercentage()
    {
        // With StartingHealth 10 and currentHealth 4, this returns 0.4. It can go below 0, because
        // TakeDamage does not clamp.
        return (1.0f * currentHealth / StartingHealth);
    }
    
    /// <summary>
    /// Determines whether this instance is dead.
    /// </summary>
    /// <returns><c>true</c> if this instance is dead; otherwise, <c>false</c>.</returns>
    public bool IsDead()
    {
        return (currentHealth <= 0);
    }
    /// <summary>
    /// Takes damage.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public virtual void TakeDamage(float amount)
    {
        if (!CanBeHurt())
            return;
        // No lower clamp is applied, so health can go negative; IsDead treats any value of 0 or
        // less as dead.
        currentHealth -= amount;
        UpdateHealthBar();
    }
    /// <summary>
    /// Restores the health.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public virtual void RestoreHealth(float amount)
    {
        // Restoring is capped at StartingHealth: 8 plus 5 with a cap of 10 gives 10.
        currentHealth += amount;
        if (currentHealth > StartingHealth)
            currentHealth = StartingHealth;
        UpdateHealthBar();
    }

    public virtual void UpdateHealthBar()
    {
        //不显示血条
    }

    public virtual bool CanBeHurt()
    {
        return true;
    }
}
