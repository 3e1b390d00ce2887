/*
 * Tracks an enemy's hit points and drives its optional UI bar. ak_Enemy sets the starting value
 * through InitHp and assigns HealthBar. Each damaging hit on a non-friendly enemy shows the bar
 * for two seconds. A friendly enemy's bar is instead refreshed every frame and shown only while
 * the owner is enabled, on screen and alive. Enabling the object resets current health to
 * StartingHealth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity;
using UnityEngine;

public class ak_EnemyHealth : ak_Health
{
    public GameObject HealthBar;
    ak_Enemy owner;
    bool inited;
    bool isFriend;
    void Awake()
    {
        owner = GetComponent<ak_Enemy>();
    }

    void Start()
    {
        // Read once in Start, so the owner's SpawnItemConfig must be set before the first frame.
        isFriend = owner.SpawnItemConfig.entity_type.Equals("Friend");//"友善生物"
    }

    void Update()
    {
        if (owner == null || HealthBar == null) return;

        if (isFriend)
        {
            bool show = owner.enabled && owner.IsInView() && !IsDead();
            HealthBar.GetComponent<ak_UIHpBar>().SetActive(show);
            return;
        }
    }

    public void Init(int hp)
    {
        if (inited) return;

        InitHp(hp);

        SetHealthUI();
        UpdateHealthBar();
    }

    public void InitHp(int hp)
    {
        // Both values are set so that OnEnable's reset restores this amount.
        currentHealth = StartingHealth = hp;
    }

    void OnEnable()
    {
        currentHealth = StartingHealth;
        SetHealthUI();
    }

    void OnDisable()
    {
        if (HealthBar == null) return;

        Hide();
    }

    public override void TakeDamage(float amount)
    {
        base.TakeDamage(amount);

        if (amount > 0) ShowHpBar();
    }

    public void ShowHpBar()
    {
        if (gameObject.active && !isFriend)
        {
            // Stopping by name restarts the two-second timer on each new hit, so an earlier
            // coroutine cannot hide the bar too soon. Stopping by name only works because the
            // coroutine is also started by name.
            StopCoroutine("showHpBarC");
            StartCoroutine("showHpBarC");
        }
    }

    IEnumerator showHpBarC()
    {
        Show();

        yield return new WaitForSeconds(2);

        Hide();
    }

    public override void UpdateHealthBar()
    {
        base.UpdateHealthBar();

        if (HealthBar != null) HealthBar.GetComponent<ak_UIHpBar>().percent = GetHpPercentage();
    }

    void SetHealthUI()
    {
        if (HealthBar == null) return;

        Hide();
    }

    public void Show()
    {
        if (HealthBar == null) return;

        HealthBar.GetComponent<ak_UIHpBar>().SetActive(true);
    }

    public void Hide()
    {
        if (HealthBar == null) return;

        HealthBar.GetComponent<ak_UIHpBar>().SetActive(false);
    }

}
