/*
 * Root UI holder that caches the prefab's "Camera" child and, on high or mid system levels, adds a
 * TutorialPanel under it at zero local position and unit scale.
 */
using UnityEngine;
public class ak_NGUIRootHolder : ak_NGUIPrefabHolder
{
	Transform cameraTransform;
	public ak_NGUIRootHolder (string prefabName) : base (prefabName)
	{ 
		cameraTransform = go.transform.Find ("Camera");
		if (jalriNor.Unity.SysInfoManager.IsSysLevelHighOrMid) {
			GameObject tutorialPanel = ak_ResourcesProvider.Instantiate<GameObject> (ak_NGUIPrefabHolder.UIPREFAB_ROOT + "TutorialPanel");
			tutorialPanel.transform.parent = cameraTransform;
			tutorialPanel.transform.localPosition = Vector3.zero;
			tutorialPanel.transform.localScale = Vector3.one;
		}
	}
	
	public Transform GetRootTransform ()
	{
		return cameraTransform;
	}
}
