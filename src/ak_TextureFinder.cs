using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity;

/// <summary>
/// Finds a bow's material by the name in WeaponInfo.material; materials are blank placeholders,
/// one per name.
/// </summary>
public class ak_TextureFinder : SingletonScript<ak_TextureFinder>
{
	private Dictionary<string, Material> bowMats = new Dictionary<string, Material>();

	public Material GetBowMat(string material)
	{
		Material mat;
		if (!bowMats.TryGetValue(material, out mat))
		{
			mat = new Material((Shader)null);
			mat.name = material;
			bowMats[material] = mat;
		}
		return mat;
	}
}
