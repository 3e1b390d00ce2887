/*
 * A look-around tutorial step: it pauses the game, shows the drag hint and a dialog without the
 * dark mask, disables clicks and the reticle, and polls every frame for a drag. The first drag
 * unpauses the game and ends the step after a 1.0 delay; ending restores clicks and the reticle.
 * Its NextTutorial is always the GameplayShoot instance.
 */
using UnityEngine;
using jalriNor.Unity;

public class GameplayDrag:AkTutorial
{
    private bool dirty = false;
	public GameplayDrag()
	{
	
	}

	protected override void onStart ()
	{
		base.onStart ();
        // Reset because the instance is reused between runs.
        dirty = false;
		SingletonScript<AkTutorialManager>.Instance.Show () ;
		SingletonScript<AkTutorialManager>.Instance.ShowGuideDrag () ;
		// Must come after Show, which turns the mask back on.
		SingletonScript<AkTutorialManager>.Instance.HideMask();
		SingletonScript<AkTutorialManager>.Instance.ShowDialog ("[ff0000]Slide[-] to Look Around" , new Vector2(0.0f, 0.32f) , new Vector2(120f , 26f));
		NGUIClick.sIsEnable = false;
		SingletonScript<ak_InGameManager>.Instance.OnPause (true);
		SingletonScript<ak_PlayingUIManager>.Instance.Reticle.SetActive (false);

        SingletonScript<Handler>.Instance.AddUpdateAction(update);
	}

	protected override void onEnd ()
	{
		base.onEnd ();
		SingletonScript<AkTutorialManager>.Instance.Hide () ;
		NGUIClick.sIsEnable = true ;
		SingletonScript<ak_PlayingUIManager>.Instance.Reticle.SetActive (true);
        SingletonScript<Handler>.Instance.RemoveUpdateAction(update);
	}

	public override void OnClick (GameObject go, object obj)
	{
	}

    void update()
    {
        if (!dirty && SingletonScript<ak_SimpleConctrol>.Instance.Dragged)
        {
            // Set first, so later frames where Dragged is still true schedule no second
            // TutorialEnd.
            dirty = true;
            SingletonScript<ak_InGameManager>.Instance.OnPause(false);
            SingletonScript<Handler>.Instance.HandleDelay((message) =>
            {
                TutorialEnd() ;
            }, 1.0f);
        }
    }
    public override ITutorial NextTutorial
    {
        get { return SingletonScript<AkTutorialManager>.Instance.GetOrNew<GameplayShoot>() ; }
        set { nextTutorial = value; }
    }
}
