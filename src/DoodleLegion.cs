/*
 * Facade over the legion registry. Init registers one RouterDefault as the IRouter, and each scene
 * and UI shortcut fetches it with Get<IRouter>() and forwards an action constant plus its
 * arguments. Shortcuts that return a value use RouteWithResult, the others use Route. The
 * listening helpers bypass the router and go straight to GameContextBoolExpression.Get with the
 * expression string.
 */
using System;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Common;
using jalriNor.UI;
using jalriNor.Unity.Scenes;

public class DoodleLegion : AbsLegion<DoodleLegion> {
    public DoodleLegion() {
        
    }

    /// <summary>
    /// Registers a single RouterDefault instance, and every shortcut below resolves that same
    /// instance through Get&lt;IRouter&gt;().
    /// </summary>
    override protected void Init(){
        // 单例模块线路
        Register<IRouter, RouterDefault>(new RouterDefault());
    }

    #region ---- 模块page快捷方式 ----
    public T SceneGetSceneParam<T>(string sceneName) where T : ISceneParam{
        return Get<IRouter>().RouteWithResult<T>(SceneProvider.ACTION_SCENE_GET_PARAM, sceneName);
    }

    public bool SceneIsLoading() {
        return Get<IRouter>().RouteWithResult<bool>(SceneProvider.ACTION_SCENE_IS_LOADING);
    }

    /// <summary>
    /// An empty loadingScene and a null sceneParam are forwarded to the router unchanged when the
    /// caller omits them.
    /// </summary>
    public void SceneLoadAsync(string targetSceneName, string loadingScene = "", ISceneParam sceneParam = null) {
        Get<IRouter>().Route(SceneProvider.ACTION_SCENE_LOAD_ASYNC, targetSceneName, loadingScene, sceneParam);
    }

    public void SceneRegister(Action onStart, Action<float> onProgress, Action onFinish) {
        Get<IRouter>().Route(SceneProvider.ACTION_SCENE_REGISTER, onStart, onProgress, onFinish);
    }

    public void SceneSetSceneParam(string sceneName, ISceneParam sceneParam) {
        Get<IRouter>().Route(SceneProvider.ACTION_SCENE_SET_PARAM, sceneName, sceneParam);
    }

    public void SceneUnregister(Action onStart, Action<float> onProgress, Action onFinish) {
        Get<IRouter>().Route(SceneProvider.ACTION_SCENE_UNREGISTER, onStart, onProgress, onFinish);
    }

    public IUIState UICurrent(params object[] messages) {
        return Get<IRouter>().RouteWithResult<IUIState>(UIProvider.ACTION_UI_CURRENT, messages);
    }

    public void UILast(params object[] messages) {
        Get<IRouter>().Route(UIProvider.ACTION_UI_LAST, messages);
    }

    public void UINext<T>(params object[] messages) {
        // The page is named by the simple type name of T: UINext<LoginPage>() routes the string
        // "LoginPage" followed by the messages.
        Get<IRouter>().Route(UIProvider.ACTION_UI_NEXT, typeof(T).Name, messages);
    }
    #endregion

    #region ---- 通用action快捷入口 ----
    /// <summary>
    /// The expression object is looked up by its string on each call, and the handler is attached
    /// to whatever that lookup returns.
    /// </summary>
    public void StartListening(string expressionStr, Action<string, object[]> onTrigger) {
        GameContextBoolExpression.Get(expressionStr).StartListening(onTrigger);
    }

    public void StopListening(string expressionStr, Action<string, object[]> onTrigger) {
        GameContextBoolExpression.Get(expressionStr).StopListening(onTrigger);
    }
    #endregion
}
