/*
 * Scene component that, unless a subclass reports it handled loading itself, starts loading
 * defaultLoading on Start when no load is in progress.
 */
using UnityEngine;
using jalriNor.Cs;

namespace jalriNor.Unity.Scenes
{
    /// <summary>
    /// Scene loading 
    /// </summary>
    public abstract class AbsSceneLoading : MonoBehaviour 
    {
        public string defaultLoading;

        protected AbsSceneLoading() : base() { }

        // Use this for initialization
        public virtual void Start ()
        {
            if (!LoadingHandled())
            {
                ISceneManager sceneManager = Singleton<SceneManager>.Instance;
                // switch a scene without animation
                if (!sceneManager.IsLoading())
                {
                    // Passes only the scene name, so no loading scene and no start, progress or
                    // finish callbacks are used.
                    sceneManager.LoadLevelAsync(defaultLoading);
                }
            }
        }

        public virtual bool LoadingHandled()
        {
            return false;
        }
    }
}
