/*
 * Shows a "Take down other enemies" dialog with the mask hidden and the game unpaused, then ends
 * itself after a 5 delay.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayKillOthers:AkTutorial
{
	public GameplayKillOthers()
	{
		
	}
	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		// Placed after Show, which raises the mask.
		SingletonScript<AkTutorialManager>.Instance.HideMask () ;
		
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("Take down other enemies", new Vector2(0.0f, 0.32f), new Vector2(140,26));
		SingletonScript<Handler>.Instance.HandleDelay ((obj) => {
			TutorialEnd() ;
		} , 5f) ;
	}

	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
	}

	public override void OnClick (GameObject go, object obj)
	{

	}
	
}
