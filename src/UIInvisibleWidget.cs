/*
 * NGUI widget with fixed geometry and a zero-size texture. Awake fills the geometry once and
 * clears mChanged and fillGeometry. The mainTexture and material setters discard any assigned
 * value, and the getters return the private fields.
 */
using UnityEngine;

public class UIInvisibleWidget : UIWidget {

    private Texture2D mTex;
    private Material mMat;

    protected override void Awake()
    {
        base.Awake();

        mTex = new Texture2D(0, 0);
        mChanged = false;
        fillGeometry = false;

        // 四边形四个顶点
        geometry.verts.Add(new Vector3(1, 0, 0));
        geometry.verts.Add(new Vector3(2, 0, 0));
        geometry.verts.Add(new Vector3(3, 0, 0));
        geometry.verts.Add(new Vector3(4, 0, 0));
        // 矩阵变换参数
        geometry.ApplyTransform(Matrix4x4.identity);
        // 每个点uv
        geometry.uvs.Add(Vector2.zero);
        geometry.uvs.Add(Vector2.up);
        geometry.uvs.Add(Vector2.one);
        geometry.uvs.Add(Vector2.right);
        // 每个顶点颜色
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
        geometry.cols.Add(Color.white);
    }

    override public Texture mainTexture
    {
        get { return mTex; }
        set { return; }
    }

    override public Material material
    {
        get { return mMat; }
        set { return; }
    }
}
