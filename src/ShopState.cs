/*
 * A UI panel state keyed STATE_SHOP. Prepare deactivates the pooled shoppanel object and its
 * children, and Reset does nothing.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public class ShopState : AbsPanelState
{
	public override void Prepare()
	{
		GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(false);
	}

	public override string Key()
	{
		return DoodleGameUIManager.STATE_SHOP;
	}

	public override void Reset(IUIState state, params object[] messages)
	{

	}

	public override string GoName()
	{
		return "shoppanel";
	}
}
