/*
 * A singleton script that runs coroutines and callbacks on this object: it runs chained or
 * flattened coroutines, runs callbacks after a scaled or real-time delay, dispatches Message
 * objects to one registered action per integer code, and calls registered actions once per frame
 * from Update. The message table and the update list are the only shared state. Both are changed
 * only through the Add and Remove methods, and the Update list can also change while Update is
 * iterating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Unity;

/// <summary>
/// 完全复制Android风格的消息处理类
/// 让大家可以用着最舒服的Android的使用风格
/// </summary>
public class Handler : SingletonScript<Handler>
{

    /// <summary>
    /// Holds one action per what code. Registering the same code again overwrites the earlier
    /// action instead of chaining both.
    /// </summary>
    private Dictionary<int, Action<Message>> actionDict = new Dictionary<int, Action<Message>>();

    /// <summary>
    /// Holds the actions that Update runs every frame, in the order they were added.
    /// </summary>
    private List<Action> updateActions = new List<Action>();

    public CoroutineTask StartCoroutineWrapper(IEnumerator coroutine)
    {
        return new CoroutineTask(coroutine, true);
    }

    #region 改写Coroutine
    public void StartCoroutineCustom(IEnumerator coroutine)
    {
        StartCoroutine(CoroutineCustomC(coroutine));
    }

    /// <summary>
    /// Flattens nested custom coroutines. When the wrapped coroutine yields an AbsCustomCoroutine,
    /// that object's CoroutineMethod enumerator is stepped inline, so Unity only ever sees ordinary
    /// yield values. The outer coroutine resumes once the inner one finishes.
    /// </summary>
    private IEnumerator CoroutineCustomC(IEnumerator coroutine)
    {
        while (coroutine.MoveNext())
        {
            object yeildObj = coroutine.Current;
            if (yeildObj is AbsCustomCoroutine)
            {
                IEnumerator customCoroutine = ((AbsCustomCoroutine)yeildObj).CoroutineMethod();
                // The recursion expands custom coroutines nested to any depth.
                IEnumerator innerCorotine = CoroutineCustomC(customCoroutine);
                while (innerCorotine.MoveNext())
                {
                    yield return innerCorotine.Current;
                }
            }
            else
            {
                yield return yeildObj;
            }
        }
    }
    #endregion


    #region 执行协程

    /// <summary>
    /// 执行一个协程
    /// </summary>
    /// <param name="coroutines">执行逻辑</param>
    public void Handle(params IEnumerator[] coroutines)
    {
        StartCoroutine(HandleC(coroutines));
    }

    /// <summary>
    /// 执行一个协程
    /// </summary>
    /// <param name="coroutines">执行逻辑</param>
    public IEnumerator HandleC(params IEnumerator[] coroutines)
    {
        // Runs the coroutines one after another, never in parallel. Each one is drained before the
        // next starts, and an empty array finishes at once.
        for (int i = 0; i < coroutines.Length; i++)
        {
            IEnumerator coroutine = coroutines[i];
            while (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
        }
    }

    #endregion
    #region Handle Action

    /// <summary>
    /// 执行一个行为
    /// </summary>
    /// <param name="action"></param>
    public void Handle(Action<Message> action)
    {
        Handle(action, null);
    }

    /// <summary>
    /// 执行一个行为
    /// </summary>
    /// <param name="action"></param>
    public void Handle(Action<Message> action, Message message)
    {
        // Runs synchronously in the caller's frame. Unlike the delayed path, any exception reaches
        // the caller.
        action(message);
    }

    /// <summary>
    /// 执行一个延迟动作
    /// </summary>
    public void HandleDelay(Action<Message> action, float time, bool ignoreTimeScale = false)
    {
        HandleDelay(action, null, time, ignoreTimeScale);
    }

    /// <summary>
    /// 执行一个延迟动作
    /// </summary>
    public void HandleDelay(Action<Message> action, Message message, float time, bool ignoreTimeScale = false)
    {
        StartCoroutine(HandleDelayC(action, message, time, ignoreTimeScale));
    }

    /// <summary>
    /// When ignoreTimeScale is false, WaitForSeconds is used, so the wait scales with
    /// Time.timeScale. Otherwise the WaitForRealSeconds enumerator is stepped inline.
    /// </summary>
    private IEnumerator HandleDelayC(Action<Message> action, Message message, float time, bool ignoreTimeScale = false)
    {
        if (ignoreTimeScale == false)
        {
            yield return new WaitForSeconds(time);
        }
        else
        {
            IEnumerator waitEnumerator = null;
            // If CoroutineMethod returns null, the null check ends the loop and the action runs
            // with no wait.
            for (waitEnumerator = new WaitForRealSeconds(time).CoroutineMethod(); waitEnumerator != null && waitEnumerator.MoveNext(); )
            {
                yield return waitEnumerator.Current;
            }
        }

        // A null action still waits out the full delay. Exceptions thrown by the action are caught
        // and logged here, so they do not end this coroutine.
        if (action != null)
        {
            try
            {
                action(message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
    #endregion


    #region 消息处理

    public class Message
    {
        public int what;
        public object message;
    }

    public void AddHandleAction(int what, Action<Message> action)
    {
        actionDict[what] = action;
    }

    public void RemoveHandleAction(int what)
    {
        actionDict.Remove(what);
    }

    public Action<Message> GetHandleAction(int what)
    {
        Action<Message> action;
        // TryGetValue leaves action null for an unregistered code, so callers get null instead of
        // an exception.
        actionDict.TryGetValue(what, out action);
        return action;
    }

    public void ClearHandleAction()
    {
        actionDict.Clear();
    }

    public void SendMessage(int what)
    {
        Action<Message> action = GetHandleAction(what);
        if (action != null)
        {
            // The handler receives null here, not a Message with what filled in.
            action(null);
        }
    }

    public void SendMessage(Message message)
    {
        // message must be non-null. Its what field picks the handler, and the same object is
        // passed to it.
        Action<Message> action = GetHandleAction(message.what);
        if (action != null)
        {
            action(message);
        }
    }

    #endregion

    #region Update

    public void AddUpdateAction(Action action)
    {
        // Contains compares delegates by method and target, so registering the same callback twice
        // is ignored.
        if (!updateActions.Contains(action))
        {
            updateActions.Add(action);
        }
    }

    public void RemoveUpdateAction(Action action)
    {
        if (updateActions.Contains(action))
        {
            updateActions.Remove(action);
        }
    }

    void Update()
    {
        // Count is re-read on every pass, so actions added during the loop run in this same frame.
        // An action that takes itself out shifts the next one onto its index, which is run next.
        for (int i = 0; i < updateActions.Count; i++)
        {
            Action action = updateActions[i];
            action();
            // Worked case: with the list [A, B, C], A removes itself at i = 0. updateActions[0] is
            // now B, which differs from A, so i becomes -1, the loop increments it to 0, and B
            // runs next.
            if (i < updateActions.Count && updateActions[i] != action)
            {
                i--;
            }
        }
    }

    #endregion
}
