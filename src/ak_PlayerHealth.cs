/*
 * Player health that feeds a UI hp bar and refuses damage outside active play, while Locked, or
 * while the player is defending.
 */
using UnityEngine;

public class ak_PlayerHealth : ak_Health
{
    [SerializeField] private bool Locked;
    private GameObject player;
    private ak_UIHpBar uiHpBar;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        uiHpBar = GetComponent<ak_UIHpBar>();
    }

    public void Init(ak_UIHpBar bar)
    {
        SetHpBar(bar);
        InitHp();
    }

    public void InitHp()
    {
        if (uiHpBar == null)
        {
            // Without a bar, health is not reset either.
            return;
        }

        currentHealth = StartingHealth;
        uiHpBar.MaxHP = StartingHealth;
    }

    public void SetHpBar(ak_UIHpBar bar)
    {
        if (uiHpBar != null)
        {
            // The first bar assigned is kept; later calls leave it unchanged.
            return;
        }

        uiHpBar = bar;
    }

    public override bool CanBeHurt()
    {
        if (!ak_InGameManager.Instance.IsPlaying())
        {
            return false;
        }

        if (Locked)
        {
            return false;
        }

        // Uses the Player-tagged object found in Start, so Start must have run first.
        if (player.GetComponent<ak_Player>().IsDefending())
        {
            return false;
        }

        return true;
    }

    public override void UpdateHealthBar()
    {
        base.UpdateHealthBar();

        if (uiHpBar != null)
        {
            uiHpBar.hp = currentHealth;
        }
    }
}
