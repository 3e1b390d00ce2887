/*
 * NGUI helpers that take paths of the form "resource.sprite". The part before the first dot names
 * the atlas prefab to load from Resources, and the part after it names the sprite. Example:
 * "Atlas/Icons.sword" loads "Atlas/Icons" and shows sprite "sword". PlayParticleAt moves an effect
 * onto the UIEffect layer over a UI anchor and destroys it one second later.
 */
using System;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// NGUI资源加载工具类
/// </summary>
public class ak_NGUIResHelper {
    /// <summary>
    /// 经过自定义封装后获得Atlas
    /// </summary>
    /// <param name="path">资源路径</param>
    public static UIAtlas GetAtlas(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Only the first two dot-separated parts are used, so "a.b.c" loads "a" and shows
            // sprite "b".
            return ((GameObject) Resources.Load(path.Split('.')[0])).GetComponent<UIAtlas>();
        }
        return null;
    }

    /// <summary>
    /// 解析SpriteName
    /// </summary>
    /// <param name="path">资源路径</param>
    public static string GetSpriteName(string path) {
        if (!string.IsNullOrEmpty(path)) {
            return path.Split('.')[1];
        }
        return null;
    }

    /// <summary>
    /// 设置icon UISprite v2.3
    /// </summary>
    public static void SetIcon(string goName, string path) {
        // Looks the object up by name in the scene.
        UISprite us = GameObject.Find(goName).GetComponent<UISprite>();
        if (us != null) {
            us.atlas = GetAtlas(path);
            us.spriteName = GetSpriteName(path);
        }
    }

    public static void SetIcon(UISprite us, string path) {
        if (us != null) {
            us.atlas = GetAtlas(path);
            us.spriteName = GetSpriteName(path);
        }
    }

    public static void SetText(UILabel ul, string text) {
        if (ul != null) {
            ul.text = text;
        }
    }

    public static void PlayParticleAt(GameObject anchor, GameObject particle,
                             Action<GameObject> callback) {
        // Children need the layer too, or they are drawn by a different camera.
        particle.layer = LayerMask.NameToLayer("UIEffect");
        foreach (ParticleSystem ps in particle.GetComponentsInChildren<ParticleSystem>()) {
            ps.gameObject.layer = LayerMask.NameToLayer("UIEffect");
        }

        Camera newLayerCamera = NGUITools.FindCameraForLayer(particle.layer);
        Camera oldLayerCamera = NGUITools.FindCameraForLayer(anchor.layer);
        // If no camera renders either layer, nothing is placed, no destroy is scheduled and the
        // callback is never called.
        if (newLayerCamera == null || oldLayerCamera == null) return;

        // Projects the anchor through its own camera and back through the effect camera at depth
        // 1, so the effect appears over the anchor on screen.
        Vector3 screenFrom = oldLayerCamera.WorldToScreenPoint(anchor.transform.position);
        screenFrom.z = 1.0f;
        Vector3 to = newLayerCamera.ScreenToWorldPoint(screenFrom);

        particle.transform.position = new Vector3(to.x, to.y, to.z);
        SingletonScript<Handler>.Instance.HandleDelay(
            delegate(Handler.Message message) {
                UnityEngine.Object.Destroy(particle);
            },
            1.0f);

        // The callback runs right away; the destroy waits one second.
        if (callback != null)
            callback(particle);
    }
}
