/*
 * Coroutine transition hooks for panel screens. Each push or pop that comes from another panel
 * state, or from no state, shows the screen's holders, refills them through Reset and calls
 * ShowAds; the matching out-hooks hide the holders and call HideAds. Subclasses fill in Reset,
 * ShowAds and HideAds.
 */
using UnityEngine;
using System.Collections;
using jalriNor.UI;

public class ak_NGUIPanelState : ak_NGUIState
{
	protected ak_NGUIPanelState ()
	{
	}
	
	public override void Init ()
	{
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		
	}
	
	public virtual void ShowAds()
	{
	}
	
	public virtual void HideAds()
	{
	}

	public override IEnumerator PopIn (IUIState state, params object[] messages)
	{
		// A transition from a state that is not a panel does nothing here, and the coroutine still
		// yields once.
		if (state is ak_NGUIPanelState || state == null)
		{
			Active (true);		
			Reset (messages);
			ShowAds();
		}
		yield return null;
	}

	public override IEnumerator PopOut (IUIState state, params object[] messages)
	{
		// Unlike PopIn, this yields only inside the branch, so a non-panel source state ends the
		// coroutine without yielding.
		if (state is ak_NGUIPanelState || state == null)
		{
			Active (false);
			HideAds();
			yield return null;
		}
	}

	public override void Prepare ()
	{
	}

	public override IEnumerator PushIn (IUIState state, params object[] messages)
	{
		if (state is ak_NGUIPanelState || state == null)
		{
			Active (true);		
			Reset (messages);
			ShowAds();
		}
		yield return null;
	}

	public override IEnumerator PushOut (IUIState state, params object[] messages)
	{
		if (state is ak_NGUIPanelState || state == null)
		{
			Active (false);
			HideAds();
			yield return null;
		}
	}

	public override void Reset (params object[] messages)
	{
	}
}
