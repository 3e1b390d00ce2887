/*
 * On the RC1_explo_01 stage, this step pauses the game and highlights the special arrow icon with
 * a guide arrow and a dialog set lower and right of centre. Clicking gaming_di2 unpauses the game,
 * ends the step and forwards the click to the playing state. Its NextTutorial is always the
 * GameplayExploShoot instance.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayExploSelect:AkTutorial
{
	bool handled = false ;
	public GameplayExploSelect()
	{
			
	}

	public override bool Condition ()
	{
		if(!ak_StageLoader.Instance.StageId.Equals("RC1_explo_01"))
			return false;
		
		return true ;
	}
	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<ak_InGameManager> .Instance.OnPause (true) ;
		SingletonScript<AkTutorialManager> .Instance.Show () ;

		GameObject specialArrowIcon = GetState<ak_PlayingState> ().GetHolderByName("PlayingPanel").GetGameObject("gaming_specialArrow_icon") ;
		// The copy has its indicator child turned off, while the guide arrow is anchored on the
		// original icon.
		GameObject clone = copy (specialArrowIcon);
		clone.transform.Find ("indicator").gameObject.SetActiveRecursively (false);
		SingletonScript<AkTutorialManager> .Instance.ShowGuideArrow (specialArrowIcon, ArrowDirection.TopLeft);

		SingletonScript<AkTutorialManager> .Instance.ShowDialog ("Select explosion arrow" , new Vector2( 0.1f, -0.15f) , new Vector2(130,26)) ;
	}
	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
	}
	
	public override void OnClick (GameObject go, object obj)
	{
		switch (go.name) {
		case "gaming_di2":
			SingletonScript<ak_InGameManager>.Instance.OnPause(false);
			TutorialEnd() ;
			GetState<ak_PlayingState>().OnClick(go , obj) ;
			break;
		}
	}
		public override ITutorial NextTutorial
	{
		get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<GameplayExploShoot>() ; }
		set { nextTutorial = value; }
	}
}
