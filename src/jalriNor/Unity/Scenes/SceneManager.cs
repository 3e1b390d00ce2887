using System;
using jalriNor.Cs;
using jalriNor.Devs;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace jalriNor.Unity.Scenes
{
    /// <summary>
    /// Scene manager
    /// </summary>
    public class SceneManager : Singleton<SceneManager>, ISceneManager
    {
        // Loading status
        private bool isLoading;

        // Loading scene name
        private string targetSceneName;

        // Scene Params
        private Dictionary<string, ISceneParam> sceneParams = new Dictionary<string, ISceneParam>();

        public SceneManager()
        {

        }

        /// <summary>
        /// An unknown scene name returns null.
        /// </summary>
        public ISceneParam GetSceneParam(string sceneName)
        {
            ISceneParam sceneParam = null;
            sceneParams.TryGetValue(sceneName, out sceneParam);
            return sceneParam;
        }

        public void SetSceneParam(string sceneName, ISceneParam sceneParam)
        {
            // The indexer adds or replaces, so the last value set for a scene wins.
            sceneParams[sceneName] = sceneParam;
        }

        /// <summary>
        /// Get current scene id
        /// </summary>
        public int GetCurrentSceneId()
        {
            return Application.loadedLevel;
        }

        /// <summary>
        /// Get current scene name
        /// </summary>
        public string GetCurrentSceneName()
        {
            return Application.loadedLevelName;
        }

        /// <summary>
        /// Get target scene name
        /// </summary>
        public string GetTargetSceneName()
        {
            return targetSceneName;
        }

        /// <summary>
        /// Loading Status
        /// </summary>
        public bool IsLoading()
        {
            return isLoading;
        }

        public void LoadLevelAsync(string targetLevelName,
            string loadingLevelName = null,
            Action onStart = null,
            Action<float> onProgress = null,
            Action onFinish = null)
        {
            // Set before any coroutine starts, so GetTargetSceneName gives the final scene even
            // while the loading scene is still loading.
            this.targetSceneName = targetLevelName;
            // When we assign a loading scene, there are two scenes loading process, 
            // otherwise only one scene should be loaded.
            if (string.IsNullOrEmpty(loadingLevelName))
            {
                // The coroutine runs on the Handler singleton's MonoBehaviour, because this class
                // is not a component.
                SingletonScript<Handler>.Instance.StartCoroutine(LoadLevelAsyncC(targetLevelName, onStart, onProgress, onFinish));
            }
            else
            {
                // The loading scene gets no callbacks; onStart and the others fire only for the
                // target scene.
                SingletonScript<Handler>.Instance.StartCoroutine(LoadLevelAsyncC(loadingLevelName, null, null, () =>
                {
                    // To load target scene when the loading scene has been loaded
                    SingletonScript<Handler>.Instance.StartCoroutine(LoadLevelAsyncC(targetLevelName, onStart, onProgress, onFinish));
                }));
            }
        }

        /// <summary>
        /// LoadLevelAsync
        /// </summary>
        private IEnumerator LoadLevelAsyncC(string targetLevelName,
            Action onStart = null,
            Action<float> onProgress = null,
            Action onFinish = null)
        {
            // With a loading scene, isLoading stays true from the start of the loading scene's
            // load to the end of the target scene's load.
            isLoading = true;

            try
            {
                if (onStart != null)
                {
                    onStart();
                }
            }
            catch (Exception e)
            {
                Logger.E(e);
            }

            // Waits one frame so that whatever onStart changed can draw before the load begins.
            yield return null;

            var ao = Application.LoadLevelAsync(targetLevelName);

            // Whole percent, 0 to 100; reported progress only ever goes up by 1 each frame.
            var progress = 0;
            var target = 0;

            // Follow the real loading progress until the scene is done
            while (!ao.isDone || ao.progress <= 0.9f)
            {
                // For example, ao.progress 0.45 gives a target of 45, so steps 1 to 45 are
                // reported one per frame.
                target = (int)(ao.progress * 100);

                while (progress < target)
                {
                    progress++;

                    try
                    {
                        if (onProgress != null)
                        {
                            onProgress(progress / 100f);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.E(e);
                    }

                    // One step per frame, so the bar moves smoothly even when the real progress
                    // jumps.
                    yield return new WaitForEndOfFrame();
                }

                yield return 0;
            }

            // Once the scene is done, the rest up to 100 is counted out, so listeners always see
            // 1.0 before onFinish.
            target = 100;

            while (progress < target)
            {
                progress++;

                try
                {
                    if (onProgress != null)
                    {
                        onProgress(progress / 100f);
                    }
                }
                catch (Exception e)
                {
                    Logger.E(e);
                }
        
                yield return new WaitForEndOfFrame();
            }

            // onFinish runs after the last progress value, 1.0.
            try
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            }
            catch (Exception e)
            {
                Logger.E(e);
            }

            // Set last, so isLoading is still true while onFinish runs; only the target scene's
            // load clears it, since the loading scene's onFinish has already begun that load.
            if (targetLevelName == targetSceneName)
            {
                isLoading = false;
            }
        }
    }
}
