/*
 * Shows a dialog by turning its pooled GameObject (found by GoName()) on at push-in and off at
 * push-out. Each coroutine ends after yielding one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public abstract class AbsDialogState : AbsDoodleGameUIState
{
	public override IEnumerator PushIn(IUIState state, params object[] messages)
	{
        GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(true);
        yield return null;
	}

	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(false);
        yield return null;
	}
}
