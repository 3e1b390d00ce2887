/*
 * Keeps the UI state table. States are keyed by type name, created by reflection the first time
 * they are asked for, parented under the UI root and started inactive. Init builds the root and
 * the loading state once. Scene callbacks clear states when the loading scene starts, and pick the
 * next screen when a load finishes. Escape hides a showing ad or, unless back is locked, calls a
 * native Android exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.UI;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;

public class ak_NGUIManager : AbsUIManager<ak_NGUIManager>
{

    public List<GameObject> UIPrefabs;
    public ak_NGUIRootHolder UIRoot;
    public UISprite LoadingSp;

    private bool inited = false;
    public bool lockBack;

    void Start()
    {
        DoodleLegion.Instance.SceneRegister(OnLoadingStart, OnProgress, OnLoadingFinish);
    }
    public override void Update()
    {
        // An ad on screen takes the back press first. Only with no ad showing and lockBack false
        // does the press reach the exit call.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (DoodlePlatform.IsFullScreenShowing() || DoodlePlatform.IsFullScreenSmallIsShowing())
            {
                Debug.Log("hahahaa--k_NGUIManager--");
                DoodlePlatform.HideAds();
                DoodlePlatform.HideExitAds();


            }
            else if (!lockBack)
            {
                Debug.Log("hahahaa--k_NGUIManager--lockBack");
                // Calls a static exit method on a Java class, passing the current Unity activity;
                // this depends on Android's Java bridge.
                var jc = new AndroidJavaClass("org.roid.sharp.ILBridge");
                jc.CallStatic("exit", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
            }

        }
    }

    public override void Init()
    {
        // Repeated Init calls do nothing, so the root and loading state are built once.
        if (inited) return;
        this.UIRoot = new ak_NGUIRootHolder("UIRoot");
        this.UIRoot.go.transform.parent = this.transform;

        // The table has to exist before AddState, which writes into it.
        uiStates = new Dictionary<string, IUIState>();

        ak_LoadingState loading = new ak_LoadingState();
        this.AddState(loading);

        inited = true;
        // setLoadingProgress does nothing until this sprite is found.
        LoadingSp = loading.go.transform.Find("LoadingPanel/loadingbar/fore").GetComponent<UISprite>();
    }

    public T GetState<T>() where T : IUIState
    {
        // Keys are short type names, so GetState<ak_MenuState>() looks up "ak_MenuState".
        return (T)GetState(typeof(T).Name);
    }

    public override IUIState GetState(string key)
    {
        var state = base.GetState(key);
        if (state == null)
        {
            // Type.GetType with a bare name finds only types outside any namespace in the calling
            // assembly. The new state is registered so later lookups return the same instance.
            state = Activator.CreateInstance(Type.GetType(key)) as ak_NGUIState;
            this.AddState((ak_NGUIState)state);
        }
        return state;
    }


    public void Next<T>(params object[] messages)
    {
        this.Next(typeof(T).Name, messages);
    }

    public override void Next(string key, params object[] messages)
    {
        if (this.GetState(key) == null)
        {
            Debug.Log(key);
            this.AddState(Activator.CreateInstance(Type.GetType(key)) as ak_NGUIState);
        }
        base.Next(key, messages);
    }

    /// <summary>
    /// Same as Next, but passes isParallel through to the base manager.
    /// </summary>
    public void Next(string key, bool isParallel, params object[] messages)
    {
        if (this.GetState(key) == null)
        {
            this.AddState(Activator.CreateInstance(Type.GetType(key)) as ak_NGUIState);
        }
        base.Next(key, null, null, null, null, isParallel, messages);
    }

    public void OnLoadingStart()
    {
        switch (Application.loadedLevelName)
        {
            case "LoadingScene":

                // Entering the loading scene drops every state except the loading one, so the next
                // scene rebuilds its screens.
                ClearState();

                SingletonScript<SoundManager>.Instance.StopAllEffect();
                break;
        }
    }
    public void OnProgress(float amount)
    {
        setLoadingProgress(amount);
    }

    public void OnLoadingFinish()
    {
        switch (Application.loadedLevelName)
        {
            case "Main":
                // Menu music starts only if it isn't already playing, so returning to the menu
                // doesn't restart it.
                if (!SingletonScript<SoundManager>.Instance.IsPlaying("main_menu"))
                {
                    SingletonScript<SoundManager>.Instance.PlayMusic("main_menu");
                }
                setLoadingProgress(1);

                // On high or mid devices, GetState creates the map and upgrade states now, so
                // opening them later finds them ready.
                if (SysInfoManager.IsSysLevelHighOrMid)
                {
                    GetState<ak_StageMapState>();
                    GetState<ak_WeaponUpgradeState>();
                }
                  

                var sceneParam = SceneManager.Instance.GetSceneParam(SceneManager.Instance.GetCurrentSceneName()) as MainSceneParam;
                if (null != sceneParam)
                {
                    // A null or unknown NextState falls through to the menu.
                    switch (sceneParam.NextState)
                    {
                        case "stagemap":
                            DoodleLegion.Instance.UINext<ak_StageMapState>();
                            break;
                        case "upgrade":
                            DoodleLegion.Instance.UINext<ak_WeaponUpgradeState>();
                            break;
                        default:
                            DoodleLegion.Instance.UINext<ak_MenuState>();
                            break;
                    }
                    if (!String.IsNullOrEmpty(sceneParam.DialogState))
                    {
                        // The UI stays locked until the handler runs 0.3 seconds later. Only
                        // "energy" opens a dialog; any other value just unlocks.
                        this.IsLocked = true;
                        SingletonScript<Handler>.Instance.HandleDelay((Handler.Message message) =>
                        {
                            this.IsLocked = false;

                            switch (sceneParam.DialogState)
                            {
                                case "energy":
                                    DoodleLegion.Instance.UINext<ak_EnergyDialog>();
                                    break;
                            }

                        }, 0.3f);
                    }

                }
                else
                {
                    DoodleLegion.Instance.UINext<ak_MenuState>();
                }


                break;
            case "PlayingScene":
                transform.Find("UIRoot/Camera/BlurPanel/blurTex").GetComponent<UITexture>().enabled = false;
                SingletonScript<SoundManager>.Instance.StopMusic("main_menu");
                setLoadingProgress(1);
                var arrowList = ak_Singleton<ak_GlobalConfig>.Instance().ArrowList;


                // The arrow list is passed as the single message for the playing state.
                var param = new object[1];
                param[0] = arrowList;


                // The callback is set before Init, so it is in place however soon Init finishes.
                SingletonScript<ak_InGameManager>.Instance.DidInitDoneCallback = () =>
                {
                    DoodleLegion.Instance.UINext<ak_PlayingState>(param);
                };
                SingletonScript<ak_InGameManager>.Instance.Init();

                break;
        }

    }

    void setLoadingProgress(float amount)
    {
        if (LoadingSp == null)
        {
            return;
        }
        // Max keeps the bar from moving back: a report of 0.4 after 0.6 leaves it at 0.6.
        LoadingSp.fillAmount = Mathf.Max(LoadingSp.fillAmount, amount);
    }
    public GameObject GetPrefabWithName(string name)
    {
        // Linear search by exact name; the first match is returned, or null if none.
        for (int i = 0; i < UIPrefabs.Count; i++)
        {
            GameObject prefab = UIPrefabs[i];
            if (prefab.name.Equals(name))
            {
                return prefab;
            }
        }
        return null;
    }

    public void AddState(ak_NGUIState nguiState)
    {
        // Indexer assignment replaces any state already stored under that type name instead of
        // throwing.
        uiStates[nguiState.GetType().Name] = nguiState;

        nguiState.go.transform.parent = this.UIRoot.GetRootTransform();

        nguiState.go.transform.localScale = Vector3.one;
        nguiState.go.transform.localPosition = Vector3.zero;

        // A new state stays hidden until navigation activates it.
        nguiState.Active(false);

    }

    public void ClearState()
    {
        // Keys are copied first because RemoveState removes entries from the dictionary during the
        // loop.
        var keys = uiStates.Keys.ToArray();
        foreach (var key in keys)
        {
            var state = (ak_NGUIState)GetState(key);

            // The loading state is kept so its bar stays usable across scene loads.
            if (state is ak_LoadingState)
                continue;

            RemoveState(state);
        }

    }
    public void RemoveState(ak_NGUIState nguiState)
    {
        // Destroys the state, then removes its entry by type name.
        nguiState.Destroy();
        uiStates.Remove(nguiState.GetType().Name);
    }
}
