/*
 * Stealth briefing step: it pauses the game and shows a dialog plus a silentTips prefab loaded
 * from Resources inside the overlay panel. After a 4 delay it ends, unpausing the game and
 * destroying that prefab instance.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplaySilentKill:AkTutorial
{
	GameObject silentTips;
	public GameplaySilentKill()
	{
		
	}
	
	public override bool Condition ()
	{			
		return base.Condition ();
	}
	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;


		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("Take down All Enemies [ff0000]Undetected[-]!", new Vector2(0.0f, 0.32f), new Vector2(200,26));
		
		GameObject silentTipsPrefab = Resources.Load("Prefabs/UI/silentTips") as GameObject  ;
		silentTips = GameObject.Instantiate (silentTipsPrefab) as GameObject;
		// Parenting to the manager's panel and using the panel as anchor and stretch container
		// lays the tips out over the overlay, so deactivating the panel hides them too.
		silentTips.transform.parent = SingletonScript<AkTutorialManager>.Instance.panel ;
		silentTips.GetComponent<UIAnchor>().container = SingletonScript<AkTutorialManager>.Instance.panel.gameObject;
		silentTips.GetComponent<UIStretch>().container = SingletonScript<AkTutorialManager>.Instance.panel.gameObject;
		SingletonScript<Handler>.Instance.HandleDelay ((obj)=>{
			TutorialEnd();
		},4f, true);
	}
	
	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<ak_InGameManager>.Instance.OnPause (false);
        // Each run instantiates a new copy, so it is destroyed here.
        GameObject.Destroy(silentTips);
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		
	}
	
}
