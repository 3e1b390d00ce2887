/*
 * Aim-and-shoot step that stays unseen until the player first aims at an enemy, as reported by
 * ak_AimAtEntityEvent. That aim pauses the game and points at the gaming_act button with a "Hold
 * to aim" dialog. Per-frame polling then drops the mask and dialog when aiming begins, and
 * unpauses the game and ends the step once any shot is counted. Its NextTutorial is always the
 * GameplayKillOthers instance.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayShoot:AkTutorial
{
	bool aimedFlag = false;
	bool buttonPressed = false;
	bool shootFlag = false;
	public GameplayShoot()
	{
	}
	protected override void onStart ()
	{
		base.onStart ();
		// All three flags reset because the instance is reused.
		aimedFlag = false;
		buttonPressed = false;
		shootFlag = false;
        SingletonScript<Handler>.Instance.AddUpdateAction(update);

		// The update action is already running, but it returns at once until this handler sets
		// aimedFlag.
		ak_EventManager.Instance.Register <ak_AimAtEntityEvent> (onAimAtEnemy) ;
	}

	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
        SingletonScript<Handler>.Instance.RemoveUpdateAction(update);
		// Both the update action and the event handler are removed so neither fires on the ended
		// instance.
		ak_EventManager.Instance.Unregister <ak_AimAtEntityEvent> (onAimAtEnemy) ;
	}
	
	public override void OnClick (GameObject go, object obj)
	{

	}

	void onAimAtEnemy(ak_AimAtEntityEvent _event)
	{		
		if (_event == null) 
			return;
		
		if (aimedFlag) 
			return;	
		
		if (_event.entity is ak_Enemy) {
			aimedFlag = true;
			guideShoot ();
		}
	}

	void  guideShoot()
	{
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		GameObject button =  GetState<ak_PlayingState>().GetHolderByName("PlayingPanel").GetGameObject("gaming_act");
		copy(button);
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (button);	
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("[ff0000]Hold[-] to aim" , new Vector2(0.0f, 0.32f), new Vector2(90,26));
		

}
    void update()
    {
        if (!aimedFlag)
            return;

        if (!buttonPressed && SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().IsAiming)
        {
            buttonPressed = true;
            SingletonScript<AkTutorialManager>.Instance.HideMask();
            SingletonScript<AkTutorialManager>.Instance.HideGuideDialog();
        }
        else if (!shootFlag && SingletonScript<ak_InGameManager>.Instance.GetTotalShootCount() > 0)
        {
            shootFlag = true;
            SingletonScript<ak_InGameManager>.Instance.OnPause(false);

            TutorialEnd();
        }
    }

        public override ITutorial NextTutorial
    {
            get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<GameplayKillOthers>() ; }
        set { nextTutorial = value; }
    }
}
