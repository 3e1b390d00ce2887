/*
 * Shows a floating critical or headshot label whose scale grows with camera distance. It restarts
 * its move and shrink tweens and hides itself once the move tween's duration has passed.
 */
using UnityEngine;
using System.Collections;

public class ak_CriticalEffect : MonoBehaviour {

    [SerializeField]
    GameObject criticalTex;
    [SerializeField]
    GameObject headshotTex;

    public void Show(bool show, bool isHeadshot = false) {
        gameObject.SetActiveRecursively(show);

        // calc screen distance.
        float minDistance = 100.0f;
        float maxDistance = 60.0f * 60.0f;
        float distance = Vector3.SqrMagnitude(transform.position - ak_InGameManager.Instance.GetMainCamera().transform.position);
        // Both distances are squared, so 100 and 3600 mean 10 and 60 units. At 30 units, 900 gives
        // 1 + 4*800/3500 ≈ 1.91, and the clamp caps the scale at 3 from about 43 units.
        float maxScale = 1.0f + 4.0f * (distance - minDistance) / (maxDistance - minDistance);   // [x ~ 5x] 
        maxScale = Mathf.Clamp(maxScale, 1.0f, 3.0f);

        criticalTex.transform.parent.localScale = maxScale * Vector3.one;

        // Activating the whole object turns both labels on, so a headshot leaves only headshotTex
        // showing and a normal critical leaves only criticalTex.
        if (show) {
            headshotTex.active = isHeadshot;
            if (isHeadshot) {
                criticalTex.active = false;
            }

            GetComponentInChildren<TweenPosition>().ResetToBeginning();
            GetComponentInChildren<TweenPosition>().enabled = true;
            GetComponentInChildren<TweenScale>().from = maxScale * Vector3.one;
            GetComponentInChildren<TweenScale>().to = 0.8f * maxScale * Vector3.one;
            GetComponentInChildren<TweenScale>().ResetToBeginning();
            GetComponentInChildren<TweenScale>().enabled = true;

            // Restarting by name means a repeated Show restarts the hide timer, so an earlier
            // timer cannot hide the new effect.
            StopCoroutine("effectEndC");
            StartCoroutine("effectEndC");
        }
    }

    IEnumerator effectEndC() {
        yield return new WaitForSeconds(GetComponentInChildren<TweenPosition>().duration);

        gameObject.SetActiveRecursively(false);
    }
}
