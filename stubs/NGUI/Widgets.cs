// Stand-in for NGUI 3 (UI library): widgets (UIWidget, UILabel, UISprite, UITexture), atlases and geometry. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public bool fillGeometry = true;
    [System.NonSerialized] public UIGeometry geometry = new UIGeometry();
    public UIDrawCall drawCall;
    protected bool mChanged = true;
    Material mMat;
    Texture mTex;

    public float alpha { get { return color.a; } set { color.a = value; } }
    public virtual Material material { get { return mMat; } set { mMat = value; } }
    public virtual Texture mainTexture
    {
        get { Material m = material; return mTex != null ? mTex : m != null ? m.mainTexture : null; }
        set { mTex = value; }
    }

    protected virtual void Awake() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFill = 1f;

    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
    public override Material material { get { return atlas != null ? atlas.spriteMaterial : null; } set { } }

    public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(spriteName) : null; }
}

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour
{
    Material mMat;

    // Atlases are blank placeholders: a plain material with a blank 1024x1024 texture, and every sprite name answers a default-sized sprite.
    public Material spriteMaterial
    {
        get { return mMat != null ? mMat : (mMat = new Material((Shader)null) { mainTexture = new Texture2D(1024, 1024) }); }
        set { mMat = value; }
    }

    public UISpriteData GetSprite(string name) { return string.IsNullOrEmpty(name) ? null : new UISpriteData(); }
}

public class UISpriteData
{
    public int x, y, width = 64, height = 64;
}

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue = 3000;
}

public class UIGeometry
{
    public BetterList<Vector3> verts = new BetterList<Vector3>();
    public BetterList<Vector2> uvs = new BetterList<Vector2>();
    public BetterList<Color32> cols = new BetterList<Color32>();

    // Would move the vertices into panel space for drawing; nothing is drawn here.
    public void ApplyTransform(Matrix4x4 widgetToPanel) { }
}

public class BetterList<T> : List<T> { }
