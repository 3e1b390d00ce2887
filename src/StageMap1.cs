/*
 * First-stage map step, offered only while stage1 is not cleared. It copies the first level
 * button, sets up the copy with stage1's config, points a BottomRight arrow at the original button
 * and shows a dialog. Clicking level_bg ends the step without forwarding the click. Its
 * NextTutorial is always the StageMap2 instance.
 */
using UnityEngine;
using jalriNor.Unity;

public class StageMap1:AkTutorial
{
	public StageMap1()
	{
		
	}
	
	public override bool Condition()
	{
		if(ak_GameData.Instance.GetStageConfig("stage1").StageCleared())
			return false ;
		
		return true ;
	}


	protected override void onStart ()
	{
		base.onStart ();
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		var stageView = GetState<ak_StageMapState>().GetHolderByName("StageMapPanel");
		GameObject level = stageView.GetGameObject("level_level/level_container/level_button1") ;
		GameObject levelCopy = copy(level);
		GetState<ak_StageMapState>().initStageButton(levelCopy, ak_GameData.Instance.GetStageConfig("stage1") ,1,true) ;
		SingletonScript<AkTutorialManager>.Instance.ShowGuideArrow (level, ArrowDirection.BottomRight);	
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("[ff0000]Tap[-] to select a Mission" , new Vector2(0.0f, 0.32f), new Vector2(120,26));

	}
	
	/// <summary>
	/// Only the base onEnd runs here, so the overlay panel is left as it is.
	/// </summary>
	protected override void onEnd ()
	{
		base.onEnd ();
	}

	
	public override void OnClick (GameObject go, object obj)
	{
		switch(go.name)
		{

		case "level_bg":
			TutorialEnd () ;
			break;
		}
	}

    public override ITutorial NextTutorial
    {
        get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<StageMap2>(); }
        set { nextTutorial = value; }
    }
}
