using System;
using UnityEngine;

/// <summary>
/// 事件的类型。
/// </summary>
[Serializable]
public class ak_EntityEvent
{
    /// <summary>
    /// 事件类型。
    /// </summary>
    public EntityEventType Type;
    /// <summary>
    /// 持续时间。
    /// </summary>
    public float Duration;
    /// <summary>
    /// 移动的标的。
    /// </summary>
    public Transform MoveTarget;
    /// <summary>
    /// 子代理，单位群攻击，标的无效的时候，单位根据子代理的事件继续表演，当子代理的事件用完后，则返回其父代理。
    /// </summary>
    public ak_AIEventsAgent SubAgent;
    /// <summary>
    /// 附加参数。
    /// </summary>
    public string Param = string.Empty;

    public ak_EntityEvent() { }

    /// <summary>
    /// 构造。
    /// </summary>
    /// <param name="t">类型.</param>
    /// <param name="duration">时间.</param>
    /// <param name="moveTarget">标的.</param>
    /// <param name="subAgent">子代理.</param>
    /// <param name="param">附加参数，攻击的标的.</param>
    public ak_EntityEvent(EntityEventType t, float duration, Transform moveTarget, ak_AIEventsAgent subAgent, string param = "")
    {
        Type = t;
        Duration = duration;
        MoveTarget = moveTarget;
        SubAgent = subAgent;

        // Param defaults to an empty string and never to null when the full constructor is used.
        Param = param;
    }
}
