/*
 * Waits a 2 delay, then shows a dialog telling the player to kill the enemy, with no mask and no
 * pause, and ends the step after a further 3 delay.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayKillRpg:AkTutorial
{
	public GameplayKillRpg()
	{
		
	}
	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<Handler>.Instance.HandleDelay ((message)=>{
			showDialog () ;
		} , 2f, true) ;
	}


	void showDialog()
	{
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		// After Show, since Show turns the mask on.
		SingletonScript<AkTutorialManager>.Instance.HideMask () ;
		
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("Now kill the enemy to clear the mission", new Vector2(0.22f, 0.31f), new Vector2(200,26));
		SingletonScript<Handler>.Instance.HandleDelay ((obj) => {
			TutorialEnd() ;
		} , 3f, true) ;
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
