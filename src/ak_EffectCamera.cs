/*
 * Keeps this camera on the main camera's local pose each LateUpdate and plays hit particle
 * effects. PlayHitEffect shows the normal or critical entry of HitEffctList, and a coroutine hides
 * it again after the particle system's duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ak_EffectCamera : MonoBehaviour {
    public List<GameObject> HitEffctList;

    private Camera _camera;

    // スクリプト管理のエフェクトはスクリプト側から再生する.
    private void Awake() {
        this._camera = this.GetComponent<Camera>();
        hideAllEffects();
    }

    private void LateUpdate() {
        if (Camera.main == null) {
            // ProductionだとなぜかLateUpdate内のMainCameraがnullになる
            return;
        }

        if (this._camera != null && this._camera.enabled) {
            // Local values are copied, so the poses match only when both cameras sit under
            // equivalent parents.
            this.transform.localPosition = Camera.main.transform.localPosition;
            this.transform.localRotation = Camera.main.transform.localRotation;
        }
    }

    public void PlayHitEffect(bool isCritical = false) {
        if (!this.gameObject.active) {
            // NOTE: 端末の負荷軽減のため、オブジェクトをDisabledにすることで
            // Unityの機能でEffectの負荷を落としている.
            return;
        }

        // Index 1 is the critical effect, so HitEffctList needs at least two entries.
        int effectIndex = isCritical ? 1 : 0;
        hideAllEffects();
        // Stopping by name cancels an earlier playEffectC, whose pending hide would otherwise cut
        // the new effect short; this works because it is also started by name.
        StopCoroutine("playEffectC");
        StartCoroutine("playEffectC", HitEffctList[effectIndex]);
    }

    private IEnumerator playEffectC(GameObject obj) {
        obj.SetActiveRecursively(true);
        float duration = obj.GetComponent<ParticleSystem>().duration;
        yield return new WaitForSeconds(duration); 
        obj.SetActiveRecursively(false);
    }

    private void hideAllEffects() {
        for (int effectIndex = 0; effectIndex < this.HitEffctList.Count; ++effectIndex) {
            this.HitEffctList[effectIndex].SetActiveRecursively(false);
        }
    }
}
