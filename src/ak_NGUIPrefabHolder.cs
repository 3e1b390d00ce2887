/*
 * Wraps one NGUI prefab instance: Init reuses a GameObject from ak_NGUIManager or instantiates it
 * from Resources, then wires the click, drag and press events of every child Collider to the
 * virtual handlers that subclasses override.
 */
using UnityEngine;
public class ak_NGUIPrefabHolder
{
	public static string UIPREFAB_ROOT = "Prefabs/UI/";
	public GameObject go;
	public string PrefabName;
	
	public ak_NGUIPrefabHolder (string prefabName)
	{
		PrefabName = prefabName;
		// Runs from the base constructor, so an overriding Init runs before any derived
		// constructor body.
		Init ();
	}
	
	public virtual void Destroy ()
	{
		if (go != null) {
			Object.Destroy (go);
		}
	}
	
	public virtual void Init ()
	{
		if (!string.IsNullOrEmpty (PrefabName) && go == null) {
			go = ak_NGUIManager.Instance.GetPrefabWithName (PrefabName);
			if (go == null) {
				go = Object.Instantiate (Resources.Load (UIPREFAB_ROOT + PrefabName)) as GameObject;
				// Strips the "(Clone)" suffix that Instantiate adds, so the object's name equals
				// PrefabName.
				go.name = go.name.Replace ("(Clone)", string.Empty);
			}
		}
		
		Collider[] buttons = go.GetComponentsInChildren<Collider> ();
		
		for (int i = 0; i < buttons.Length; i++) {
			Collider button = buttons [i];
			
			UIEventListener.Get (button.gameObject).onClick += this.OnClick;
			
			UIEventListener.Get (button.gameObject).onDrag += this.OnDrag;
			
			UIEventListener.Get (button.gameObject).onPress += this.OnPress;
		}
	}
	
	public virtual GameObject GetGameObject (string path)
	{
		// If no child matches path, Find returns null and the .gameObject access throws.
		return go.transform.Find (path).gameObject;
	}
	
	public virtual T GetComponent<T> (string path) where T:Component
	{
		return go.transform.Find (path).GetComponent<T> ();
	}
	
	public virtual void OnClick (GameObject go)
	{
	}
	
	public virtual void OnDrag (GameObject go, Vector2 delta)
	{
	}
	
	public virtual void OnPress (GameObject go, bool pressed)
	{
	}
}
