/*
 * On Awake, if the system level is high or mid, loads the material named by materialName from
 * Materials/High/ and sets it as the renderer's shared material.
 */
using UnityEngine;


[RequireComponent(typeof(Renderer))] // for look-up convenience
public class ak_MaterialLoader : MonoBehaviour
{
	public string materialName;
	public static string HighMatPathRoot = "Materials/High/";
	
	public virtual void Awake()
	{
        try
        {
            if (jalriNor.Unity.SysInfoManager.IsSysLevelHighOrMid)
            {
                // For example, materialName "Rock" gives the path "Materials/High/Rock".
                var path = string.Format("{0}{1}", HighMatPathRoot, materialName);
                var mat = ak_ResourcesProvider.Instantiate<Material>(path);
                GetComponent<Renderer>().sharedMaterial = mat;
            }

        }
        catch (System.Exception)
        {
        }
	}
}
