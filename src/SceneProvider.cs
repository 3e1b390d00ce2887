/*
 * Exposes scene loading to the router as named actions and passes loading callbacks on to
 * registered listeners. A caller routes an action name with an object array, and the matching
 * action class unpacks it by position and calls this provider or its SceneManager. Loads go
 * through LoadAsync, which hands the manager three private callbacks; each one walks its listener
 * list and calls every entry in order. Scene parameters are stored in the manager keyed by scene
 * name, so a scene can fetch the param that was set before it was loaded.
 */
using jalriNor.Legion.Routers;
using jalriNor.Cs;
using jalriNor.Unity.Scenes;
using System;
using System.Collections.Generic;
using jalriNor.Legion.Routers.Action;

/// <summary>
/// Scene Provider
/// </summary>
public class SceneProvider : AbsSingletonProvider<SceneProvider>
{
    // Provider Name
    public const string PROVIDER_SCENE = "PROVIDER_SCENE";
    public const string ACTION_SCENE_GET_CURRENT = "ACTION_SCENE_GET_CURRENT";
    public const string ACTION_SCENE_GET_PARAM = "ACTION_SCENE_GET_PARAM";
    public const string ACTION_SCENE_GET_TARGET = "ACTION_SCENE_GET_TARGET";
    public const string ACTION_SCENE_IS_LOADING = "ACTION_SCENE_IS_LOADING";
    public const string ACTION_SCENE_LOAD_ASYNC = "ACTION_SCENE_LOAD_ASYNC";
    public const string ACTION_SCENE_REGISTER = "ACTION_SCENE_REGISTER";
    public const string ACTION_SCENE_SET_PARAM = "ACTION_SCENE_SET_PARAM";
    public const string ACTION_SCENE_UNREGISTER = "ACTION_SCENE_UNREGISTER";

    /// <summary>
    /// Each provider builds its own SceneManager, and the actions reach it through this public
    /// field, so params, target name and loading flag belong to this instance.
    /// </summary>
    public ISceneManager sceneManager;
    public List<Action> onStartListeners;
    public List<Action<float>> onProgressListeners;
    public List<Action> onFinishListeners;

    public SceneProvider(): base()
    {
        sceneManager = new SceneManager();
        onStartListeners = new List<Action>();
        onProgressListeners = new List<Action<float>>();
        onFinishListeners = new List<Action>();

        // AbsSingletonProvider's constructor does not register actions, so this call is what makes
        // the eight action names resolvable; it runs after the lists and the manager exist.
        RegisterActions();
    }

    /// <summary>
    /// Each list is checked on its own, so a delegate already present in one list is skipped there
    /// while the others are still added; delegate equality treats the same method on the same
    /// target as a duplicate.
    /// </summary>
    public void Register(Action onStart, Action<float> onProgress, Action onFinish)
    {
        if (!onStartListeners.Contains(onStart))
        {
            onStartListeners.Add(onStart);
        }

        if (!onProgressListeners.Contains(onProgress))
        {
            onProgressListeners.Add(onProgress);
        }

        if (!onFinishListeners.Contains(onFinish))
        {
            onFinishListeners.Add(onFinish);
        }
    }

    /// <summary>
    /// A delegate that was never registered is ignored for its list while the other two are still
    /// removed.
    /// </summary>
    public void Unregister(Action onStart, Action<float> onProgress, Action onFinish)
    {
        if (onStartListeners.Contains(onStart))
        {
            onStartListeners.Remove(onStart);
        }

        if (onProgressListeners.Contains(onProgress))
        {
            onProgressListeners.Remove(onProgress);
        }

        if (onFinishListeners.Contains(onFinish))
        {
            onFinishListeners.Remove(onFinish);
        }
    }

    /// <summary>
    /// With a loading scene name, the manager first loads that scene with no callbacks and only
    /// then loads the target, so listeners hear start, progress and finish for the target scene
    /// alone.
    /// </summary>
    public void LoadAsync(string targetSceneName, string loadingSceneName = null)
    {
        sceneManager.LoadLevelAsync(targetSceneName, loadingSceneName,
            OnLoadingStart,
            OnLoadingProgress,
            OnLoadingFinish);
    }

    /// <summary>
    /// Listeners run by index in registration order; if one throws, the manager's coroutine catches
    /// and logs it, and the listeners after it are not called in that round.
    /// </summary>
    private void OnLoadingStart()
    {
        for (int i = 0; i < onStartListeners.Count; i++)
        {
            onStartListeners[i]();
        }
    }

    /// <summary>
    /// Called once per percent step with values 0.01, 0.02 … 1.0, so a completed load gives each
    /// listener 100 calls.
    /// </summary>
    private void OnLoadingProgress(float progress)
    {
        for (int i = 0; i < onProgressListeners.Count; i++)
        {
            onProgressListeners[i](progress);
        }
    }

    /// <summary>
    /// Runs after progress reaches 1.0; the manager clears its loading flag only after this
    /// returns, so IsLoading still reports true inside these listeners.
    /// </summary>
    private void OnLoadingFinish()
    {
        for (int i = 0; i < onFinishListeners.Count; i++)
        {
            onFinishListeners[i]();
        }
    }

    /// <summary>
    /// Registration keeps the first action under a name, so a second action added here under an
    /// existing constant would be ignored.
    /// </summary>
    protected override void RegisterActions()
    {
        RegisterAction(ACTION_SCENE_LOAD_ASYNC, new LoadSceneAsyncAction(this));
        RegisterAction(ACTION_SCENE_SET_PARAM, new SetSceneParamAction(this));
        RegisterAction(ACTION_SCENE_GET_PARAM, new GetSceneParamAction(this));
        RegisterAction(ACTION_SCENE_REGISTER, new RegisterSceneAction(this));
        RegisterAction(ACTION_SCENE_UNREGISTER, new UnregisterSceneAction(this));
        RegisterAction(ACTION_SCENE_GET_CURRENT, new GetCurrentSceneAction(this));
        RegisterAction(ACTION_SCENE_GET_TARGET, new GetTargetSceneAction(this));
        RegisterAction(ACTION_SCENE_IS_LOADING, new IsLoadingAction(this));
    }
}

public abstract class AbsSceneAction
{
    public SceneProvider sceneProvider;

    public AbsSceneAction(SceneProvider sceneProvider)
    {
        this.sceneProvider = sceneProvider;
    }
}

public class LoadSceneAsyncAction : AbsSceneAction, IAction_Void_0
{
    public LoadSceneAsyncAction(SceneProvider sceneProvider) : base(sceneProvider)
    {
        
    }

    public void Act(params object[] data)
    {
        // Expects data[0] target scene name, data[1] loading scene name or null, data[2] the
        // ISceneParam; fewer than three entries throws IndexOutOfRangeException.
        var sceneParam = (ISceneParam)data[2];

        // The param is stored under the target name before the load starts, so the target scene
        // can read it through ACTION_SCENE_GET_PARAM; routing "Main", null, new
        // MainSceneParam("Shop") stores it under "Main".
        sceneProvider.sceneManager.SetSceneParam((string)data[0], sceneParam);
        sceneProvider.LoadAsync((string)data[0], (string)data[1]);
    }
}

public class SetSceneParamAction : AbsSceneAction, IAction_Void_0
{
    public SetSceneParamAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public void Act(params object[] data)
    {
        // data[0] is the key; setting a param again for the same scene name replaces the earlier
        // one.
        string sceneName = (string)data[0];
        ISceneParam sceneParam = (ISceneParam)data[1];
        sceneProvider.sceneManager.SetSceneParam(sceneName, sceneParam);
    }
}

public class GetSceneParamAction : AbsSceneAction, IAction_Result_0
{
    public GetSceneParamAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public object ActWithResult(params object[] data)
    {
        // Returns null when nothing was stored for this name, because the manager's TryGetValue
        // leaves its out value null.
        var sceneName = (string)data[0];
        return sceneProvider.sceneManager.GetSceneParam(sceneName);
    }
}

public class RegisterSceneAction : AbsSceneAction, IAction_Void_0
{
    public RegisterSceneAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public void Act(params object[] data)
    {
        // Positions match Register: start, progress, finish; each entry must be exactly that
        // delegate type or the cast throws InvalidCastException.
        sceneProvider.Register((Action)data[0],
            (Action<float>)data[1],
            (Action)data[2]);
    }
}

public class UnregisterSceneAction : AbsSceneAction, IAction_Void_0
{
    public UnregisterSceneAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public void Act(params object[] data)
    {
        sceneProvider.Unregister((Action)data[0],
            (Action<float>)data[1],
            (Action)data[2]);
    }
}

public class GetCurrentSceneAction : AbsSceneAction, IAction_Result_0
{
    public GetCurrentSceneAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public object ActWithResult(params object[] data)
    {
        // Ignores data; the name comes from the Unity scene loaded now, not from the target of a
        // pending load.
        return sceneProvider.sceneManager.GetCurrentSceneName();
    }
}

public class GetTargetSceneAction : AbsSceneAction, IAction_Result_0
{
    public GetTargetSceneAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public object ActWithResult(params object[] data)
    {
        // Returns the name given to the most recent load request, which is set when that request
        // starts, before loading finishes.
        return sceneProvider.sceneManager.GetTargetSceneName();
    }
}

public class IsLoadingAction : AbsSceneAction, IAction_Result_0
{
    public IsLoadingAction(SceneProvider sceneProvider)
        : base(sceneProvider)
    {

    }

    public object ActWithResult(params object[] data)
    {
        // Comes back as a boxed bool, so callers read it with RouteWithResult<bool>.
        return sceneProvider.sceneManager.IsLoading();
    }
}
