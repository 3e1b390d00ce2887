/*
 * Loads scenes asynchronously and keeps an ISceneParam for each scene name. Callers can ask
 * whether a load is running, which scene is current by id or by name, and which scene is the load
 * target.
 */
using System;

namespace jalriNor.Unity.Scenes
{
    public interface ISceneManager
    {
        ISceneParam GetSceneParam(string sceneName);

        void SetSceneParam(string sceneName, ISceneParam sceneParam);

        bool IsLoading();

        int GetCurrentSceneId();

        string GetCurrentSceneName();

        string GetTargetSceneName();

        /// <summary>
        /// Loads the level async.
        /// </summary>
        /// <param name="onStart">有loading界面字段才有效</param>
        /// <param name="onProgress">有loading界面字段才有效</param>
        void LoadLevelAsync(string targetLevelName,
            string loadingLevelName = null,
            Action onStart = null,
            Action<float> onProgress = null,
            Action onFinish = null);
    }
}
