/*
 * Panel state that stays on screen when the given state is a dialog. In that case push-in only
 * calls Reset and push-out does nothing. For any other state the pooled GameObject is turned on or
 * off.
 */
using System.Collections;
using jalriNor.UI;
using jalriNor.Unity;

public abstract class AbsPanelState : AbsDoodleGameUIState
{
    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {
        if (state is AbsDialogState)
        {
            Reset(state, messages);
        }
        else
        {
            GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(true);
        }
        yield return null;
    }

    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        // A dialog state leaves the panel active underneath it.
        if (state is AbsDialogState)
        {

        }
        else
        {
            GameObjectPool.Instance.Find(GoName()).SetActiveRecursively(false);
        }
        yield return null;
    }
}
