/*
 * Explosion-arrow shooting step: it pauses the game, points at the gaming_act button with a "Press
 * to aim" dialog, and polls every frame. Once aiming starts it drops the mask and dialog but keeps
 * the game paused; once the total shot count is above zero it unpauses the game and ends the step.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayExploShoot:AkTutorial
{
	bool buttonPressed = false;
	bool shootFlag = false;

	public GameplayExploShoot()
	{
	}
	protected override void onStart ()
	{
		base.onStart ();
		// Both flags reset because the instance is reused.
		buttonPressed = false;
		shootFlag = false;
		guideShoot ();

        SingletonScript<Handler>.Instance.AddUpdateAction(update);
	}
	
	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
        SingletonScript<Handler>.Instance.RemoveUpdateAction(update);
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		

	}
	void  guideShoot()
	{

		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		GameObject button =  GetState<ak_PlayingState>().GetHolderByName("PlayingPanel").GetGameObject("gaming_act");
		copy(button);
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (button);	
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("[ff0000]Press[-] to aim" , new Vector2(0.0f, 0.32f), new Vector2(90,26));

		
	}
    void update()
    {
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
       
}
