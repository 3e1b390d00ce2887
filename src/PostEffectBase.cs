/*
 * Lazily builds a material from the assigned shader for a camera post effect and caches it,
 * returning null when the shader is missing or unsupported. The cached material is destroyed along
 * with the component.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class PostEffectBase : MonoBehaviour {
		
	public Shader shader;
	private Material _material;

	public Material _Material
	{
		get{
			if (_material == null)
			{	
				_material = GenerateMaterial(shader);
			}
			
			return _material;
		}
	}
		
		
	protected Material GenerateMaterial(Shader shader)
	{
		if (shader == null)
		{
			return null;
		}
		
		if (!shader.isSupported)
		{
			return null;
		}

		Material mat = new Material(shader);
		mat.hideFlags = HideFlags.DontSave;
		if (mat)
		{
			return mat;
		}
		
		return null;
	}

	void OnDestroy()
	{
		// A DontSave material is not unloaded with the scene.
		if (_material)
		{
			Destroy(_material);
		}
	}
}
