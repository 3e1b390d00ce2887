/*
 * RPG-dodge step that applies only on stage RC0_shoot_01 during wave index 2. After a 0.7 delay it
 * pauses the game and points at the gaming_ack button with a dialog; tapping gaming_ack_icon
 * unpauses the game, ends the step and forwards the click to the playing state. Its NextTutorial
 * is always the GameplayKillRpg instance.
 */
using UnityEngine;
using System;
using jalriNor.Unity;

public class GameplayRpg:AkTutorial
{
	bool handled = false;
	public GameplayRpg()
	{
		
	}
	
	public override bool Condition ()
	{
		if(!ak_StageLoader.Instance.StageId.Equals("RC0_shoot_01"))
			return false;
		
		// Both checks must pass; any other stage or wave index returns false.
		if(SingletonScript<ak_InGameManager>.Instance.WaveManager.CurrentWaveIndex() != 2)
			return false ;
		
		
		return true;
	}
	protected override void onStart ()
	{
		base.onStart ();
		
			// Until the delay fires nothing is paused or shown, so the step is running but
			// invisible.
			SingletonScript<Handler>.Instance.HandleDelay ( (o) =>{
				tutorial();
			} , 0.7f, false) ;
	}

	void tutorial()
	{
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		GameObject button = GetState<ak_PlayingState>().GetHolderByName("PlayingPanel").GetGameObject("gaming_ack");
		copy (button);
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (button, ArrowDirection.TopLeft);	
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("[ff0000]Tap[-] to avoid RPG damage", new Vector2(0.0f, 0.32f), new Vector2(160,26));

	}

	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;

	}
	
	public override void OnClick (GameObject go, object obj)
	{
		switch(go.name)
		{
		case "gaming_ack_icon":
			SingletonScript<ak_InGameManager> .Instance.OnPause (false) ;
			TutorialEnd() ;
			GetState<ak_PlayingState>().OnClick(go , obj) ;

			break;
		}
	}

	public override ITutorial NextTutorial
	{
		get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<GameplayKillRpg>() ; }
		set { nextTutorial = value; }
	}
}
