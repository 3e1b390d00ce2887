using UnityEngine;

public class BindRenderQueueToWidget : MonoBehaviour {

    public UIWidget bindTarget = null;
	
    private Renderer _renderer = null;

    public int renderQueue_ReadOnly = 0;

	// Use this for initialization
	void Start () {
        _renderer = this.gameObject.GetComponent<Renderer>();

        if (bindTarget != null)
        {
            transform.position = bindTarget.transform.position;
        }
	}

    /// <summary>
    /// Runs before each render, so the material's queue follows the widget's draw call even when
    /// NGUI rebuilds its panels.
    /// </summary>
    void OnWillRenderObject()
    {
        if (bindTarget == null || bindTarget.drawCall == null || _renderer == null || _renderer.material == null)
        {
            return;
        }

        // Copied into a public field for inspection only; it is overwritten on every render.
        renderQueue_ReadOnly = bindTarget.drawCall.renderQueue;

        // 修改渲染层级
        _renderer.material.renderQueue = renderQueue_ReadOnly;
    }
	
	// Update is called once per frame
	void Update () {

        if (bindTarget != null)
        {
            // 位置与bindTarget绑定
            // Shown and hidden with it through the renderers, so this Update keeps running.
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = bindTarget.gameObject.active;
            transform.position = bindTarget.transform.position;
        }
	
	}
}
