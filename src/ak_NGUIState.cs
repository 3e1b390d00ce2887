/*
 * Base for NGUI screen states. Each instance creates a root GameObject named after its type and
 * then calls Init, where subclasses load prefab holders through AddHolder. AddHolder parents each
 * holder under the root and routes its NGUIClick events into OnClick. Active and Destroy then act
 * on every registered holder, and Key gives the type name that the UI manager uses to find a
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.UI;

[Serializable]
public abstract class ak_NGUIState : AbsCoroutineUIState
{
	/// <summary>
	/// Root object for this state. Every holder added through AddHolder is parented under it.
	/// </summary>
	public GameObject go;
	
	public abstract void Init();
	public abstract void OnClick(GameObject go, object obj);
	public abstract void Reset (params object[] messages);
	
	public List<ak_NGUIPrefabHolder> PrefabHolders = new List<ak_NGUIPrefabHolder>();
	
	public ak_NGUIState()
	{
		// The root must exist before Init runs, because AddHolder parents holders to it. Init is
		// virtual and runs here, before the body of the derived constructor.
		go = new GameObject(GetType().Name);
		
		Init();
	}

	public virtual void Active(bool active)
	{
		for (int ix = 0; ix < PrefabHolders.Count; ++ix)
		{
			PrefabHolders[ix].go.SetActiveRecursively(active);
		}
	}
	
	/// <summary>
	/// Adding a holder that is already in the list does nothing, so its click handlers are never
	/// subscribed twice.
	/// </summary>
	public void AddHolder(ak_NGUIPrefabHolder holder)
	{
		if (PrefabHolders.Contains (holder) == false)
		{
			PrefabHolders.Add (holder);
			holder.go.transform.parent = go.transform;
			// Places the holder at the origin of the state's root.
			holder.go.transform.localPosition = Vector3.zero;
			
			// Only clickables present at the time of adding are wired. Every one of them reports
			// to this state's OnClick.
			foreach (NGUIClick click in holder.go.GetComponentsInChildren<NGUIClick>())
			{
				click.onClick += OnClick;
			}
		}
	}
	
	public virtual void Destroy()
	{
		// Holders are destroyed before the root so each holder can clean up its own objects first.
		// The list is then emptied.
		for (int ix = 0; ix < PrefabHolders.Count; ++ix)
		{
			PrefabHolders[ix].Destroy();
		}
		PrefabHolders.Clear();
		UnityEngine.Object.Destroy(go);
	}
	
	/// <summary>
	/// Returns the first holder whose PrefabName matches exactly, or null if none does.
	/// </summary>
	public ak_NGUIPrefabHolder GetHolderByName(string prefabName)
	{
		for (int ix = 0; ix < PrefabHolders.Count; ++ix)
		{
			ak_NGUIPrefabHolder holder = PrefabHolders[ix];
			if (holder.PrefabName.Equals (prefabName)) {
				return holder;
			}
		}
		
		return null;
	}
	
	public override string Key ()
	{
		// Lookups such as GetState(typeof(ak_PlayingState).Name) depend on this matching the class
		// name.
		return GetType().Name;
	}
	
	public virtual GameObject GetGameObject(GameObject obj, string path)
	{
		// The path is relative to obj's transform. If nothing is found, Find returns null and
		// reading .gameObject throws.
		return obj.transform.Find(path).gameObject;
	}
	
	public T GetComponent<T>(GameObject obj, string path) where T : Component
	{
		return obj.transform.Find(path).GetComponent<T>();
	}
	
	/// <summary>
	/// Sets all four image-button states to the same sprite so the button keeps its look on hover,
	/// press or disable.
	/// </summary>
	protected void setButtonSprite(UISprite sp, string spName) {
		sp.spriteName = spName;

		var button = sp.GetComponent<UIImageButton>();
		if (button != null) {
			button.normalSprite = spName;
			button.hoverSprite = spName;
			button.pressedSprite = spName;
			button.disabledSprite = spName;
		}
	}
}
