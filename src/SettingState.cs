/*
 * A UI panel state keyed STATE_SETTING. Prepare deactivates the pooled settingpanel object and its
 * children, and Reset does nothing.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public class SettingState : AbsPanelState
{
	public override void Prepare()
	{
		GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(false);
	}

	public override string Key()
	{
		return DoodleGameUIManager.STATE_SETTING;
	}

	public override void Reset(IUIState state, params object[] messages)
	{

	}

	public override string GoName()
	{
		return "settingpanel";
	}
}
