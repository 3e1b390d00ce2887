/*
 * First-play menu step: it raises the overlay, copies the main_mission button and points an arrow
 * at it, with no dialog. A click on main_yellow first steps back from the daily screen if that is
 * the current UI, then ends the step and forwards the click to the menu state.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;

public class MenuFirstPlay:AkTutorial
{
	public MenuFirstPlay()
	{
	
	}

	
	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<AkTutorialManager>.Instance.Show () ;
	
		GameObject button =  GetState<ak_MenuState>().GetHolderByName("MenuPanel").GetGameObject("main_button/main_mission");
		copy(button);
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (button, ArrowDirection.TopLeft);	
	}
	
	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
	}


	public override void OnClick (GameObject go, object obj)
	{
		switch (go.name) {
		case "main_yellow":
            if (Singleton<DoodleLegion>.Instance.UICurrent() is ak_DailyState)
            {
                Singleton<DoodleLegion>.Instance.UILast();
            }
			TutorialEnd ();
			GetState<ak_MenuState> ().OnClick (go, obj);
			break;
		}
	}
}
