/*
 * Player character that is placed at a spawn point, forwards damage to its ak_PlayerHealth, and
 * defends by crouching. Defend runs crouchC, which lowers the body and sets the flag that
 * IsDefending reports to ak_PlayerHealth.CanBeHurt, then chains into stand. The NavMeshAgent stays
 * off from the start of the crouch until standing ends.
 */
using System.Collections;
using UnityEngine;

public class ak_Player : ak_Character
{
    public Camera mainCamera;
    public ak_BowCamera BowCamera;
    public ak_EffectCamera EffectCamera;
    public ak_PlayerHealth playerHealth;
    private bool isCrouching;
    private bool isStanding;
    private bool defending;
    public float CrouchSpeed = 8f;

    public static Vector3 OriginalCameraPos = new Vector3(0f, 0.9f, 0f);

    public void Init()
    {
    }

    public void InitPosition(Transform startPos)
    {
        if (startPos != null)
        {
            // The agent is switched off while the transform is set directly, then switched back on
            // so it resumes from the new place.
            GetComponent<NavMeshAgent>().enabled = false;
            transform.position = startPos.position;
            transform.rotation = startPos.rotation;
            GetComponent<NavMeshAgent>().enabled = true;
        }
    }

    public override void TakeDamage(float damage, DamageType damageType = DamageType.Normal)
    {
        // Damage to an already dead player is ignored, so the stage-failure call below runs only
        // on the hit that kills.
        if (playerHealth.IsDead())
        {
            return;
        }

        playerHealth.TakeDamage(damage);

        if (damage > 0f)
        {
            ak_PlayingUIManager.Instance.ShowHurtEffect();
        }

        if (playerHealth.IsDead())
        {
            ak_InGameManager.Instance.OnStageFailed(ak_WaveManager.DEAD_FAIL_DESC);
        }
    }

    public void Defend()
    {
        // Ignored while a crouch or stand is running, so the two coroutines never overlap.
        if (isCrouching || isStanding)
        {
            return;
        }

        StartCoroutine(crouchC());
    }

    private IEnumerator crouchC()
    {
        Vector3 startPos = transform.position;
        Vector3 targetPos = transform.position - new Vector3(0f, 0.9f, 0f);
        // Time to cover the 0.9 drop at CrouchSpeed: 0.9 / 8 = 0.1125 s, so the loop below runs
        // about 2.61 s.
        float duration = Vector3.Magnitude(startPos - targetPos) / CrouchSpeed;

        gameObject.GetComponent<NavMeshAgent>().enabled = false;
        isCrouching = true;

        yield return new WaitForSeconds(0.2f);

        defending = true;
        float elapsed = 0f;
        while (elapsed < 2.5f + duration)
        {
            elapsed += Time.deltaTime;
            // Each frame closes a CrouchSpeed × deltaTime fraction of the remaining gap, e.g. 8 /
            // 60 ≈ 0.13 at 60 fps.
            transform.position = Vector3.Lerp(transform.position, targetPos, CrouchSpeed * Time.deltaTime);
            yield return null;
        }

        transform.position = targetPos;
        isCrouching = false;
        defending = false;
        StartCoroutine(stand());
    }

    private IEnumerator stand()
    {
        Vector3 targetPos = transform.position + new Vector3(0f, 0.9f, 0f);
        isStanding = true;
        float threshold = 0.001f;

        while (Vector3.Magnitude(transform.position - targetPos) > threshold)
        {
            transform.position = Vector3.Lerp(transform.position, targetPos, CrouchSpeed * Time.deltaTime);
            yield return null;
        }

        transform.position = targetPos;
        isStanding = false;
        gameObject.GetComponent<NavMeshAgent>().enabled = true;
    }

    public bool IsDefending()
    {
        return defending;
    }

    public void LiftUp(float speed)
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime, Space.Self);
    }

    public void GoDown(float speed)
    {
        transform.Translate(-Vector3.up * speed * Time.deltaTime, Space.Self);
    }
}
