/*
 * Runs the main menu: it routes button clicks to other UI states, refreshes new-point markers and
 * LTO buttons, and decides between the daily reward popup and tutorials each time Reset runs. Init
 * adds the top bar and menu panel and registers a per-frame update and a BgTimer listener, and
 * Destroy removes them. Ad requests go through a static Android Java bridge, and several
 * loadInterAd variants show an interstitial with odds that depend on the bridge's media flag. A
 * static field holds the most recently constructed instance.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;

/// <summary>
/// 菜单状态类 - 游戏主菜单界面
/// </summary>
public class ak_MenuState : ak_NGUIPanelState
{
    // 是否首次广告显示
    private static bool firstAd = true;

    // LTO产品信息
    private LtoInfo offeringLtoInfo1;
    private UILabel specialSaleTimeLabel1;
    private LtoInfo offeringLtoInfo2;
    private UILabel specialSaleTimeLabel2;

    // 单例实例
    private static ak_MenuState instance;

    /// <summary>
    /// Every construction overwrites the static instance, so getInstance returns the newest menu
    /// state.
    /// </summary>
    public ak_MenuState()
    {
        instance = this;
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    public override void Init()
    {
        // 添加顶部栏和菜单面板
        this.AddHolder(new ak_TopbarHolder("common_topbar", true));
        this.AddHolder(new ak_NGUIPrefabHolder("MenuPanel"));

        // 注册更新回调和事件监听
        SingletonScript<Handler>.Instance.AddUpdateAction(Update);
        // These delegates are removed in Destroy after base.Destroy runs.
        ak_EventManager.Instance.Register<BgTimer>(OnBgTimer);
    }

    /// <summary>
    /// 销毁状态
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        // 移除更新回调和事件监听
        SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
        ak_EventManager.Instance.Unregister<BgTimer>(OnBgTimer);
    }

    /// <summary>
    /// 处理按钮点击事件
    /// </summary>
    public override void OnClick(GameObject go, object obj)
    {
        // 检查当前状态
        if (Singleton<DoodleLegion>.Instance.UICurrent() != this)
        {
            // Clicks are ignored while another UI state is on top of the menu, so no sound plays
            // and no navigation happens.
            return;
        }

        // 播放按钮音效
        SingletonScript<SoundManager>.Instance.PlayEffect("system_button", false);

        string name = go.name;

        // 根据按钮名称执行相应操作
        switch (name)
        {
            case "main_gift":
                // LTO按钮 - 打开特价商品界面
                if (go.transform.parent.name.Equals("main_gift"))
                {
                    // Both gift buttons are named main_gift, so the parent's name decides which
                    // stored offer is passed to UINext.
                    Singleton<DoodleLegion>.Instance.UINext<ak_LtoState>(offeringLtoInfo1);
                }
                else if (go.transform.parent.name.Equals("main_gift2"))
                {
                    Singleton<DoodleLegion>.Instance.UINext<ak_LtoState>(offeringLtoInfo2);
                }
                break;

            case "main_daily":
                // 每日签到 - 广告场景
                Debug.Log("广告  打开每日签到");
                // The daily screen opens first and an interstitial may follow, with the odds set
                // by loadInterAd3.
                Singleton<DoodleLegion>.Instance.UINext<ak_DailyState>();
                loadInterAd3();
                break;

            case "moregame":
            case "main_blue2":
                // 更多游戏 - 跳转外部
                DoodlePlatform.MoreGames();
                // Storing the visited flag and calling Reset makes activeMoregameNewPoint receive
                // false, which hides the new marker.
                Singleton<GameContext>.Instance.SetKvPref<bool>("MOREGAMES_VISITED", true);
                Reset();
                break;

            case "mission":
            case "main_mission_btn":
            case "main_yellow":
                // 任务模式 - 进入关卡
                Debug.Log("广告  打开任务");
                // All three mission button names open the stage map, may show an interstitial, and
                // request a banner with isTop false.
                Singleton<DoodleLegion>.Instance.UINext<ak_StageMapState>();
                loadInterAd7();
                loadBannerAd(false);
                break;

            case "main_blue":
                // 根据父节点名称判断跳转目标
                if (go.transform.parent.name.Equals("main_achievements"))
                {
                    // 成就系统
                    Debug.Log("广告  打开成就");
                    // The shared main_blue name is resolved by parent: achievements also requests
                    // a banner, while upgrade does not.
                    Singleton<DoodleLegion>.Instance.UINext<ak_AchievementState>();
                    loadBannerAd(false);
                }
                else if (go.transform.parent.name.Equals("main_upgrade"))
                {
                    // 武器升级
                    Singleton<DoodleLegion>.Instance.UINext<ak_WeaponUpgradeState>();
                }
                break;
        }
    }

    /// <summary>
    /// 重置状态 - 刷新UI显示
    /// </summary>
    public override void Reset(params object[] messages)
    {
        // 更新顶部栏显示
        ((ak_TopbarHolder)GetHolderByName("common_topbar")).ResetView();

        // 更新菜单按钮状态
        activeMoregameNewPoint(!Singleton<GameContext>.Instance.GetKvPref<bool>("MOREGAMES_VISITED"));
        // Each marker path ends in main_new under its button, and the sprite is enabled only while
        // its condition holds.
        activeAchievementNewPoint(ak_GameData.Instance.IsAchievemenAvailable());
        activeUpgradeNewPoint(ak_GameData.Instance.IsUpgradeAvailable());
        refreshLtoButtons();

        // 启用摄像机旋转
        SingletonScript<ak_DisplaySceneCamreRot>.Instance.rotate = true;
        SingletonScript<ak_DisplaySceneCamreRot>.Instance.GetComponentInChildren<SimpleBlurEffect>().enabled = false;
        SimpleBlurEffect.setBlurActive(false);

        // 显示每日签到或LTO
        if (SingletonScript<AkTutorialManager>.Instance.GetOrNew<MenuFirstPlay>().Done &&
            SingletonScript<AkTutorialManager>.Instance.GetOrNew<UpgradeFirst>().Done)
        {
            // Popups appear only after both tutorials are done, and the daily reward takes
            // precedence over the LTO.
            if (ak_GameData.Instance.DailyRewardAvailable())
            {
                // 显示每日签到
                showDaily();
            }
            else
            {
                // 显示LTO
                showLtoOnce();
            }
        }

        // 首次游戏引导
        if (!ak_GameData.Instance.GetStageConfig("stage1").StageCleared())
        {
            // Until stage1 is cleared, the first-play tutorial starts; after that, the upgrade
            // tutorial starts.
            SingletonScript<AkTutorialManager>.Instance.StartTutorial<MenuFirstPlay>(null);
        }
        else
        {
            SingletonScript<AkTutorialManager>.Instance.StartTutorial<UpgradeFirst>(null);
        }
    }

    private void refreshLtoButtons()
    {
        // 刷新LTO按钮状态
        if (GetHolderByName("MenuPanel").go && 
            GetHolderByName("MenuPanel").GetGameObject("main_button/main_moregames"))
        {
            // The more-games button is hidden only when the panel and that child both exist.
            GetHolderByName("MenuPanel").GetGameObject("main_button/main_moregames").SetActive(false);
        }

        // 关闭LTO按钮显示
        GetHolderByName("MenuPanel").GetGameObject("main_gift").SetActiveRecursively(false);
        // Both gift buttons are hidden along with all their children.
        GetHolderByName("MenuPanel").GetGameObject("main_gift2").SetActiveRecursively(false);
    }

    /// <summary>
    /// 设置更多游戏新点显示
    /// </summary>
    public void activeMoregameNewPoint(bool active)
    {
        string newPath = "main_button/main_moregames/main_new";
        // Enables or disables the new marker on the more-games button.
        GetHolderByName("MenuPanel").GetComponent<UISprite>(newPath).enabled = active;
    }

    /// <summary>
    /// 设置成就新点显示
    /// </summary>
    public void activeAchievementNewPoint(bool active)
    {
        string path = "main_button/main_achievements/main_new";
        GetHolderByName("MenuPanel").GetComponent<UISprite>(path).enabled = active;
    }

    /// <summary>
    /// 设置升级新点显示
    /// </summary>
    public void activeUpgradeNewPoint(bool active)
    {
        string path = "main_button/main_upgrade/main_new";
        GetHolderByName("MenuPanel").GetComponent<UISprite>(path).enabled = active;
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    private void Update()
    {
    }

    /// <summary>
    /// 背景计时器回调 - 用于处理LTO过期
    /// </summary>
    private void OnBgTimer(BgTimer bgTimer)
    {
        // 检查菜单状态是否激活
        if (SingletonScript<ak_NGUIManager>.Instance.GetState<ak_MenuState>().GetHolderByName("MenuPanel") != null 
            && !GetHolderByName("MenuPanel").go.active)
        {
            // Timer events are ignored while the menu panel is inactive.
            Debug.Log("MenuState is not active");
            return;
        }

        // 检查是否是LTO计时器
        if (bgTimer.key.Contains("TIMER_LTO_"))
        {
            // Any timer key containing "TIMER_LTO_" refreshes the gift buttons; ak_LtoState builds
            // its keys with the same prefix.
            refreshLtoButtons();
        }
    }

    /// <summary>
    /// 显示每日签到
    /// </summary>
    private void showDaily()
    {
        // Input through the NGUI manager stays locked for one second before the daily popup check
        // runs.
        SingletonScript<ak_NGUIManager>.Instance.IsLocked = true;

        SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message message)
        {
            SingletonScript<ak_NGUIManager>.Instance.IsLocked = false;

            // The daily screen opens only if the menu is still the current state after the delay;
            // the lock is released either way.
            if (Singleton<DoodleLegion>.Instance.UICurrent().Key().Equals("ak_MenuState"))
            {
                Singleton<DoodleLegion>.Instance.UINext<ak_DailyState>(true);
                loadInterAd3();
            }
        }, 1f, true);
    }

    /// <summary>
    /// 显示LTO
    /// </summary>
    public static void showLtoOnce()
    {
        _ = GameContext.SHOW_LTO_ONCE;
    }

    /// <summary>
    /// 获取上一个UI状态
    /// </summary>
    public override IUIState LastState
    {
        get
        {
            // The getter always returns the state registered under the ak_ExitState type name,
            // while the setter still stores the value through the base class.
            return SingletonScript<ak_NGUIManager>.Instance.GetState(typeof(ak_ExitState).Name);
        }
        set
        {
            base.LastState = value;
        }
    }

    // 广告相关方法
    public void loadInterAd()
    {
        // AndroidJavaClass only reaches Java on the Android player; mediaLoadInter is called with
        // no arguments.
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        androidJavaClass.CallStatic("mediaLoadInter");
    }

    public void loadBannerAd(bool isTop)
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        Debug.Log("oms  flag = " + androidJavaClass.CallStatic<int>("getMediaFlag"));
        // getMediaFlag is queried once for the log and again for the check, and a banner is
        // requested only when the flag is nonzero.
        if (androidJavaClass.CallStatic<int>("getMediaFlag") != 0)
        {
            androidJavaClass.CallStatic("mediaLoadBanner", isTop);
        }
    }

    public void loadInterAd3()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        int mediaFlag = androidJavaClass.CallStatic<int>("getMediaFlag");
        // RandomRange(0, 10) returns an integer from 0 to 9, so flag 0 shows an ad with odds of 1
        // in 10, and any other flag always shows one.
        if (mediaFlag == 0)
        {
            if (UnityEngine.Random.RandomRange(0, 10) < 1)
            {
                loadInterAd();
                return;
            }
        }
        else
        {
            loadInterAd();
            return;
        }
    }

    public void loadInterAd4_5()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        int mediaFlag = androidJavaClass.CallStatic<int>("getMediaFlag");
        // Flags 0 and 1 give odds of 1 in 10; any other flag draws again and gives odds of 2 in
        // 10.
        if (mediaFlag == 0 || mediaFlag == 1)
        {
            if (UnityEngine.Random.RandomRange(0, 10) < 1)
            {
                loadInterAd();
                return;
            }
        }
        else if (UnityEngine.Random.RandomRange(0, 10) < 2)
        {
            loadInterAd();
            return;
        }
    }

    public void loadInterAd7()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        int mediaFlag = androidJavaClass.CallStatic<int>("getMediaFlag");
        // The odds are (flag + 1) in 10: for example, flag 0 gives 1 in 10 and flag 2 gives 3 in
        // 10.
        if (UnityEngine.Random.RandomRange(0, 10) < mediaFlag + 1)
        {
            loadInterAd();
        }
    }

    public void loadInterAd9()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("org.roid.sharp.ILBridge");
        int mediaFlag = androidJavaClass.CallStatic<int>("getMediaFlag");
        // Flag 0 always shows an ad; otherwise the odds are (flag + 1) in 10, so flag 3 gives 4 in
        // 10 and flags of 9 or more always show one.
        if (mediaFlag == 0)
        {
            loadInterAd();
            return;
        }
        if (UnityEngine.Random.RandomRange(0, 10) < mediaFlag + 1)
        {
            loadInterAd();
            return;
        }
    }

    public static ak_MenuState getInstance()
    {
        if (instance == null)
        {
            // The state is created lazily when no instance has been constructed yet, and the
            // constructor stores it.
            instance = new ak_MenuState();
        }
        return instance;
    }
}
