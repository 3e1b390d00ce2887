/*
 * Fire button for the bow: pressing draws, holding powers up every frame, and releasing fires and
 * spends an arrow, all while the in-game manager allows shooting.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_SimpleButton : MonoBehaviour
{
    bool isPressing;
    bool buttonDown;

	void Start () {
	    
	}
	
	void LateUpdate () {
		if(isPressing){
			SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().PowerUpBow();
		}
		
		// A press that arrived while shooting was blocked is retried each frame, so the draw
		// starts once CanShoot turns true.
		if(buttonDown && !isPressing){
			OnPress(buttonDown);
		}
	}
	
	void OnPress (bool pressed)
    {
		buttonDown = pressed;

        if (!SingletonScript<ak_InGameManager>.Instance.CanShoot())
        {
            isPressing = false;
            return;
        }

        if (pressed)
        {		
            if(!isPressing){
				isPressing = true;
				SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().DrawBow();
			}		
		}
		else 
		{		
			isPressing = false;
			SingletonScript<ak_InGameManager>.Instance.GetCurrentShootStrategy().ReleaseBow();
			SingletonScript<ak_InGameManager>.Instance.DecreaseCurrentArrowNum();
		}
	}
	
	public void PressButton (bool pressed)
	{
		OnPress(pressed);
	}
	
}
