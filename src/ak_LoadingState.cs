/*
 * Shows the loading panel during scene loads. Both kinds of entry turn the panel on and reset the
 * progress bar, both kinds of exit turn it off, and each yields one frame. OnClick does nothing,
 * and LastState reads as null.
 */
using System.Collections;
using UnityEngine;
using jalriNor.UI;

public class ak_LoadingState : ak_NGUIPanelState
{
	public override void Init ()
	{
		AddHolder(new ak_NGUIPrefabHolder("LoadingPanel"));
	}

	public override void OnClick (GameObject go, object obj)
	{
		
	}
	
	public override IEnumerator PopIn (IUIState state, params object[] messages)
	{
		Active(true);
		Reset(messages);
		yield return null;
	}
	
	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		Active(false);
		yield return null;
	}
	
	public override IEnumerator PushIn (IUIState state, params object[] messages)
	{
		Active(true);
		Reset(messages);
		yield return null;
	}
	
	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		Active(false);
		yield return null;
	}
	
	public override void Reset (params object[] messages)
	{
		// Empties the progress bar so each load starts at zero.
		GetHolderByName("LoadingPanel").GetComponent<UISprite>("loadingbar/fore").fillAmount = 0;
	}

	public override IUIState LastState
	{
		get
		{
			return null;
		}
		set
		{
			base.LastState = value;
		}
	}
}
