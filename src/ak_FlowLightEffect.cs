/*
 * Animates a light sweep over an atlas sprite through its material. Awake measures the sprite's
 * rectangle within the atlas texture as fractions, and Start passes them to the shader. Update
 * then advances a sweep offset by mUvSpeed per real second, wrapping it to zero once it reaches
 * mUvXMax.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_FlowLightEffect : MonoBehaviour
{
    public float IsOpenFlowLight;
    private float lastTime = 0;
    private Material mat;
    private bool mIsPlaying;
    private float mUvAdd;
    public float mUvSpeed = 0.5f;
    public float mUvStart = 0f;
    public float mUvXMax = 1f;

    private float widthRate;
    private float heightRate;
    private float xOffsetRate;
    private float yOffsetRate;
    UISprite sprite;

    private void Awake()
    {
        this.mat = base.GetComponent<UISprite>().material;
        this.mUvAdd = 0f;
        this.mIsPlaying = true;
        sprite = base.GetComponent<UISprite>();

        // Each rate is the sprite's rectangle divided by the atlas size. For example, a 128-wide
        // sprite at x 256 in a 1024-wide atlas gives a width rate of 0.125 and an x offset of
        // 0.25.
        widthRate = sprite.GetAtlasSprite().width * 1.0f / sprite.atlas.spriteMaterial.mainTexture.width;
        heightRate = sprite.GetAtlasSprite().height * 1.0f / sprite.atlas.spriteMaterial.mainTexture.height;
        xOffsetRate = sprite.GetAtlasSprite().x * 1.0f / sprite.atlas.spriteMaterial.mainTexture.width;

        // Atlas y counts from the top and UVs from the bottom, so the offset is measured from the
        // sprite's bottom edge. A 200-tall sprite at y 100 in a 1024-high atlas gives
        // (1024-300)/1024 ≈ 0.707.
        yOffsetRate = (sprite.atlas.spriteMaterial.mainTexture.height - (sprite.GetAtlasSprite().y + sprite.GetAtlasSprite().height)) * 1.0f / sprite.atlas.spriteMaterial.mainTexture.height;
        this.mat.SetFloat("_IsOpenFlowLight", IsOpenFlowLight);
    }

    void Start()
    {
        sprite.material.SetFloat("_WidthRate", widthRate);
        sprite.material.SetFloat("_HeightRate", heightRate);
        sprite.material.SetFloat("_XOffset", xOffsetRate);
        sprite.material.SetFloat("_YOffset", yOffsetRate);
    }
    private void Update()
    {
        if (this.mIsPlaying && sprite.enabled)
        {
            sprite.enabled = false;
            sprite.enabled = true;
            this.mUvAdd += this.mUvSpeed * RealTime.deltaTime;
            this.mat.SetFloat("_FlowLightOffset", this.mUvStart + this.mUvAdd);
            // With speed 0.5 and max 1, the offset runs from mUvStart to mUvStart+1 in about two
            // seconds, then starts again.
            if (this.mUvAdd >= this.mUvXMax)
            {
                this.mUvAdd = 0f;
            }
        }
    }
}
