using jalriNor.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// NGUI对话框状态 - 用于显示弹窗的基类
/// </summary>
public class ak_NGUIDialogState : AbsNGUITweenState
{
    /// <summary>
    /// 初始化状态
    /// </summary>
    public override void Init()
    {
    }

    /// <summary>
    /// 弹入动画
    /// </summary>
    public override IEnumerator PopIn(IUIState state, params object[] messages)
    {
        // PopIn, PushIn and PushOut defer to the base tweens; this class only adds empty Init,
        // Prepare, Reset and OnClick.
        return base.PopIn(state, messages);
    }

    /// <summary>
    /// 关闭弹窗动画
    /// </summary>
    public override IEnumerator PopOut(IUIState state, params object[] messages)
    {
        IEnumerator basePopOut = base.PopOut(state, messages);
        // The base pop-out is stepped through here, yielding each of its values so the close
        // animation plays one frame at a time.
        while (basePopOut.MoveNext())
        {
            yield return basePopOut.Current;
        }
    }

    /// <summary>
    /// 准备状态
    /// </summary>
    public override void Prepare()
    {
    }

    /// <summary>
    /// 推入动画
    /// </summary>
    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {
        return base.PushIn(state, messages);
    }

    /// <summary>
    /// 推出动画
    /// </summary>
    public override IEnumerator PushOut(IUIState state, params object[] messages)
    {
        // This yields the base enumerator as a single value, leaving the runner to step it, unlike
        // PopOut, which steps it here.
        yield return base.PushOut(state, messages);
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public override void Reset(params object[] messages)
    {
    }

    /// <summary>
    /// 处理按钮点击事件
    /// </summary>
    public override void OnClick(GameObject go, object obj)
    {
    }
}
