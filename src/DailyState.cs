/*
 * Daily panel state registered under STATE_DAILY. Prepare hides its pooled object, and Reset is
 * empty, so a dialog push leaves it untouched.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public class DailyState : AbsPanelState
{
	public override void Prepare()
	{
        GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(false);
	}
	
	public override string Key()
	{
		return DoodleGameUIManager.STATE_DAILY;
	}

	public override void Reset(IUIState state, params object[] messages)
	{

	}

    public override string GoName()
    {
        return "dailypanel";
    }
}
