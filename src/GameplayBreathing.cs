/*
 * A tutorial step that waits for the player to aim at an enemy, then pauses the game and points at
 * the gaming_ack button with a breath-holding dialog. Tapping gaming_ack_icon unpauses the game,
 * ends the step and passes the click on to the playing state.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayBreathing:AkTutorial
{
	/// <summary>
	/// Ensures only the first aim at an enemy shows the guide.
	/// </summary>
	bool aimedFlag = false;
	public override bool Condition ()
	{
		return base.Condition ();
	}
	protected override void onStart ()
	{
		base.onStart ();
		ak_EventManager.Instance.Register <ak_AimAtEntityEvent> (onAimAtEnemy) ;

	}
	void guideBreathing() {
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("Try [ff0000]Breath[-] Holding to raise Accuracy", new Vector2(0.0f, 0.32f), new Vector2(200,26));

		GameObject button =  GetState<ak_PlayingState>().GetHolderByName("PlayingPanel").GetGameObject("gaming_ack") ;
		copy(button);
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (button, ArrowDirection.TopLeft);	
	}

	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide ();
		// Unregistering here stops later aim events from reaching this instance after it ends.
		ak_EventManager.Instance.Unregister <ak_AimAtEntityEvent>(onAimAtEnemy) ;
	}

	public override void OnClick (GameObject go, object obj)
	{
		switch (go.name) {
		case "gaming_ack_icon":
			SingletonScript<ak_InGameManager>.Instance.OnPause (false);
			TutorialEnd () ;
			GetState<ak_PlayingState> ().OnClick (go, obj);

			break;
		}
	}

	void onAimAtEnemy(ak_AimAtEntityEvent _event)
	{		
		if (_event == null) 
			return;
		
		if (aimedFlag) 
			return;	
		
		if (_event.entity is ak_Enemy) {
			aimedFlag = true;
			guideBreathing ();
		}
	}
	
}
