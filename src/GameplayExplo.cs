/*
 * Offered only on the RC1_explo_01 stage, this step pauses the game, explains the explosion arrow
 * in a dialog and ends itself after a 4 delay. Its NextTutorial is always the GameplayExploSelect
 * instance.
 */
using UnityEngine;
using System;
using jalriNor.Unity;

public class GameplayExplo:AkTutorial
{
	bool handled = false;
	public GameplayExplo()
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
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<AkTutorialManager>.Instance.Show () ;

		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("Explosion arrow makes AOE damage", new Vector2(0.0f, 0.32f), new Vector2(200,26));

		SingletonScript<Handler>.Instance.HandleDelay ((obj)=>{
			TutorialEnd();
		},4f, true);
	}
	
	/// <summary>
	/// The pause from onStart is not lifted here; GameplayExploSelect unpauses only on its own
	/// click.
	/// </summary>
	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide ();
	}
	
	public override void OnClick (GameObject go, object obj)
	{
	
	}

    public override ITutorial NextTutorial
    {
        get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<GameplayExploSelect>(); }
        set { nextTutorial = value; }
    }
	
}
