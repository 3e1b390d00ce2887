/*
 * Base UI state that links each state to a named pooled GameObject and a Reset refresh hook. Pop
 * transitions simply replay the push transitions, so subclasses define only PushIn, PushOut,
 * GoName and Reset.
 */
using System.Collections;
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;

public abstract class AbsDoodleGameUIState : AbsCoroutineUIState
{
    public abstract string GoName();

	
	/// <summary>刷新指定界面</summary>
    /// <param name="state"></param>
    /// <param name="messages"></param>
	public abstract void Reset(IUIState state, params object[] messages);

	public override IEnumerator PopIn(IUIState state, params object[] messages)
	{
		// Steps the push coroutine by hand and forwards each yielded value, so popping back to
		// this state runs exactly the same steps as pushing it.
		IEnumerator inner = PushIn(state, messages);
		while (inner.MoveNext())
		{
			yield return inner.Current;
		}
	}
	
	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		IEnumerator inner = PushOut(state, messages);
		while (inner.MoveNext())
		{
			yield return inner.Current;
		}
	}
}
