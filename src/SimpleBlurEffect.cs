using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// Renders one blurred frame into an NGUI texture and then disables itself, so the blurred image
/// stays fixed behind menus.
/// </summary>
public class SimpleBlurEffect : PostEffectBase
{
	// 后期处理抵抗的目标贴图控件
	public static UITexture blurTex;
	
	public float BlurRadius = 1.0f;
	
	public int downSample = 2;
	
	public int iteration = 3;
	
	static bool blurWanted;
	
	void Awake()
	{
		// Assumes the NGUI manager holds this exact child path; a missing node throws here.
		blurTex = SingletonScript<ak_NGUIManager>.Instance.transform.Find("UIRoot/Camera/BlurPanel/blurTex").GetComponent<UITexture>();
	}

	/// <summary>
	/// 手动激活或者取消模糊
	/// </summary>
	/// <param name="active"></param>
	public static void setBlurActive(bool active)
	{
		if (blurTex == null) {
			blurTex = SingletonScript<ak_NGUIManager>.Instance.transform.Find("UIRoot/Camera/BlurPanel/blurTex").GetComponent<UITexture>();
		}
		blurWanted = active;
		if (active) {
			// Showing the texture is delayed by 0.04 s, which presumably leaves time for a fresh
			// blur frame to render. Hiding it happens at once, and a hide meanwhile wins.
			SingletonScript<Handler>.Instance.HandleDelay((Handler.Message message) =>
			{
				blurTex.enabled = blurWanted;
			}, 0.04f);
		} else {
			blurTex.enabled = active;
		}
	}
	
	void OnEnable()
	{
		// Re-enabling returns the previous blurred buffer to the temporary pool before a new one
		// is grabbed, so repeated enables do not leak render textures.
		if (blurTex != null && blurTex.mainTexture != null) {
			RenderTexture texture = (RenderTexture)blurTex.mainTexture;
			RenderTexture.ReleaseTemporary(texture);
			blurTex.mainTexture = null;
		}
	}
	
	void OnDisable()
	{

	}
	
	/// <summary>
	/// 执行后期处理
	/// </summary>
	/// <param name="source"></param>
	/// <param name="destination"></param>
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (_Material)
		{
			// Each shift by downSample halves the size per step. With downSample 2, a 1920x1080
			// source becomes 480x270.
			RenderTexture buffer = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);
			RenderTexture buffer2 = RenderTexture.GetTemporary(source.width >> downSample, source.height >> downSample, 0, source.format);
			Graphics.Blit(source, buffer);
			for (int i = 0; i < iteration; i++) {
				_Material.SetFloat("_BlurRadius", BlurRadius);
				Graphics.Blit(buffer, buffer2, _Material);
				Graphics.Blit(buffer2, buffer, _Material);
			}
			RenderTexture.ReleaseTemporary(buffer2);
			if (blurTex != null) {
				blurTex.mainTexture = buffer;
			}
			// The component turns itself off after one frame. buffer stays held by blurTex until
			// OnEnable releases it.
			enabled = false;
		}
		// The camera's own image passes through unchanged.
		Graphics.Blit(source, destination);
	}
}
