/*
 * Plays the screens outside a stage through the host's text commands, then checks game data,
 * player prefs and the current screen: the stage map, the energy and shop dialogs, weapon
 * upgrades, achievements, daily rewards, reward dialogs, offers, tutorials and some rendering
 * helpers. Run concatenates each command's output, so a trailing "screen" yields a text dump of
 * widget paths and labels that assertions search with Contains. Judging by these tests, item04 is
 * energy, item02 is gold and item01 is bucks.
 */
using System;
using System.IO;
using System.Linq;
using ArcheryHost;
using jalriNor.Excel;
using jalriNor.Unity;
using UnityEngine;
using Xunit;

// The screens outside a stage, played through the host's commands as a player would.
public class ScreenTests
{
    /// <summary>
    /// Full paths under MenuPanel pick the menu's own buttons. The tutorial tests below use
    /// panel/... paths instead, which reach the copies shown by a tutorial.
    /// </summary>
    const string Upgrade = "click MenuPanel/main_button/main_upgrade/main_blue";
    const string Missions = "click MenuPanel/main_button/main_mission/main_yellow";

    // A returning player: the first-play, map and upgrade-screen tutorials are done (a tutorial's mask catches every other touch).
    public ScreenTests()
    {
        Game.Boot(Support.Reset());
        EndMenuTutorial();
        // A tutorial counts as done when its "T_" pref is 1, the same keys the tutorial tests
        // below assert after playing them.
        foreach (string t in new[] { "StageMap1", "StageMap2", "UpgradeBowUp", "UpgradeSwitch", "UpgradeArrowUp" }) PlayerPrefs.SetInt("T_" + t, 1);
    }

    static ak_GameData Data { get { return ak_GameData.Instance; } }

    static int Count(string item) { return Data.GetItemConfig(item).count; }

    static string Current() { return Scenes.CurrentScreen(); }

    /// <summary>
    /// Output of every command is kept, not only that of "screen", so a failing command's text also
    /// ends up in what assertions search.
    /// </summary>
    static string Run(params string[] lines) { return string.Concat(lines.Select(Commands.Run)); }

    static void EndMenuTutorial() { AkTutorialManager.Instance.GetOrNew<MenuFirstPlay>().TutorialEnd(); }

    [Fact]
    public void ALockedStageDoesNothingAndShortEnergyOpensTheEnergyDialog()
    {
        // On a fresh save stage2 is locked, so starting it returns false and leaves energy at 10.
        // With energy cut to 1, stage1 is also refused: after a second the energy dialog is open
        // and energy is still 1.
        Assert.False(ak_StageMapState.StageStart(Data.GetStageConfig("stage2")));
        Assert.Equal(10, Count("item04"));
        Data.UpdateItemConfig("item04", -9);
        Assert.False(ak_StageMapState.StageStart(Data.GetStageConfig("stage1")));
        Game.Wait(1f);
        Assert.Equal("ak_EnergyDialog", Current());
        Assert.Equal(1, Count("item04"));
    }

    [Fact]
    public void PagingShowsTheNextChapterLocked()
    {
        // Paging forward sets the current chapter to chapter2 and shows it with its lock tip.
        string screen = Run(Missions, "click level_chapterSelect_after", "wait 1", "screen");
        Assert.Equal("chapter2", ak_Global.Instance.CurrentChapterId);
        Assert.Contains("level_chapter99: CHAPTER2", screen);
        Assert.Contains("lock_tip: UNLOCK UNTILL CHAPTER 1", screen);
    }

    [Fact]
    public void EachStageCardShowsThePictureOfItsBlock()
    {
        foreach (StageConfig stage in Data.GetStages().Take(2))
        {
            // The changed star count takes effect only once written back with Data.Update.
            stage.star_completed = 8;
            Data.Update(stage);
        }
        string screen = Run(Missions, "wait 1", "screen");
        Assert.Contains("level_chapter99: CHAPTER2", screen);
        // Stages 3-8 are on scene-g4, g5, g1, g4, g2, g5: the open card shows its picture, the locked ones their lock picture.
        Assert.Contains(" level_pic=level_pic5 ", screen);
        Assert.Contains(string.Concat(new[] { 8, 2, 6, 4, 8 }.Select(n => " level_levellock/level_pic2=level_pic" + n)), screen);
    }

    static void OpenWarningOnStage2()
    {
        StageConfig stage1 = Data.GetStageConfig("stage1");
        stage1.star_completed = 8;
        Data.Update(stage1);
        // With stage1 completed, stage2's card and the red button lead to the warning dialog
        // instead of starting the stage.
        Run(Missions, "click level_button2/level_level/level_bg", "click level_red");
        Assert.Equal("ak_WarningDialog", Current());
    }

    [Fact]
    public void TheWarningDialogStartsADangerousStageAnyway()
    {
        OpenWarningOnStage2();
        Run("click level3_start");
        // Starting anyway pays stage2's energy_count out of the fresh 10.
        Assert.Equal(10 - Data.GetStageConfig("stage2").energy_count, Count("item04"));
        Assert.Equal("stage2", ak_Global.Instance.CurrentStageId);
    }

    [Fact]
    public void TheWarningDialogsUpgradeButtonOpensTheUpgradeScreen()
    {
        OpenWarningOnStage2();
        Run("click level3_upgrade");
        Assert.Equal("ak_WeaponUpgradeState", Current());
    }

    [Fact]
    public void RefillingEnergyPaysItsPriceAndFillsIt()
    {
        ItemConfig energy = Data.GetItemConfig("item04");
        Data.UpdateItemConfig("item04", -4);
        int gold = Count(energy.price1);
        // With 4 energy missing, the shown price is 4 times price1_count, for example 20 if
        // price1_count were 5. Paying fills energy to count_limit and deducts that amount from the
        // item named by price1.
        Assert.Contains("rate_rate/rate_rate: " + 4 * energy.price1_count, Run("click level_energy", "screen"));
        Run("click rate_ratebutton");
        Assert.Equal(energy.count_limit, Count("item04"));
        Assert.Equal(gold - 4 * energy.price1_count, Count(energy.price1));
    }

    [Fact]
    public void RefillWithoutEnoughGoldOpensTheGoldShop()
    {
        Data.UpdateItemConfig("item04", -4);
        Data.UpdateItemConfig("item02", -Count("item02"));
        // With no gold the refill is refused and the shop opens a second later; energy stays at
        // 10-4=6.
        Run("click level_energy", "click rate_ratebutton", "wait 1");
        Assert.Equal("ak_ShopState", Current());
        Assert.Equal(6, Count("item04"));
    }

    [Fact]
    public void BuyingInTheShopAsksForThePurchaseIdAndCreditsNothingUnpaid()
    {
        // The second shop card shows the count of the second Golds row.
        string shop = Run("click level_gold", "screen");
        Assert.Contains("shop_item2/shop_count: x" + Data.SelectAll<Golds>()[1].count, shop);
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Standard output is captured to read the purchase call, and restored in finally so a
        // failing command cannot leave it redirected.
        Console.SetOut(log);
        try { Run("click shop_item2/shop_buy", "wait 1"); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("Purchase(1)", log.ToString());
        // No gold is credited by the request alone: the count stays at 50.
        Assert.Equal(50, Count("item02"));
        Run("click level_back");
        Assert.Equal("ak_MenuState", Current());
    }

    [Fact]
    public void UpgradingAnArrowRaisesItsLevelAndSpendsItsCost()
    {
        UpgradeConfig next = Data.GetUpgradeInfo("arrow_normal", 2);
        int money = Count(next.cost_type);
        // Selecting the arrow and upgrading raises P_weapon_01 from 1 to 2, deducts the level-2
        // cost_amount from cost_type, and shows "LV. 2/3".
        string screen = Run(Upgrade, "click upgrade_bow_blue_bg", "click upgrade_start_green", "screen");
        Assert.Equal(2, Data.GetWeaponInfo("P_weapon_01").level);
        Assert.Equal(money - next.cost_amount, Count(next.cost_type));
        Assert.Contains("upgrade_level: LV. 2/3", screen);
    }

    [Fact]
    public void DraggingTheBowPreviewPastItsTiltLimitStopsAtThatLimit()
    {
        Run(Upgrade, "drag bowArrowTexture 0 -331");
        // Dragging 331 down tilts the preview's parent to 30 degrees and no further, compared to
        // two decimal places.
        Assert.Equal(30f, SingletonScript<ak_BowArrowCamera>.Instance.target.parent.eulerAngles.x, 2);
    }

    [Fact]
    public void UpgradingWithoutEnoughBucksOpensTheBucksShop()
    {
        Data.UpdateItemConfig("item01", -Count("item01"));
        // With no bucks the upgrade opens the bucks shop and P_weapon_05 stays at level 1.
        Assert.Contains("shop_title: BUCKS", Run(Upgrade, "click upgrade_start_green", "wait 1", "screen"));
        Assert.Equal(1, Data.GetWeaponInfo("P_weapon_05").level);
    }

    [Fact]
    public void BuyingTheSecondBowWithEnoughGoldEquipsIt()
    {
        int gold = Count("item02"), price = Data.GetItemConfig("P_weapon_06").price2_count;
        // Buying P_weapon_06 costs its price2_count in gold, unlocks and equips it, and takes the
        // equipped flag from P_weapon_05.
        string screen = Run(Upgrade, "click upgrade_btn01/upgrade_bowblue/upgrade_bow1_bg", "click upgrade_start_yellow", "screen");
        WeaponInfo bow = Data.GetWeaponInfo("P_weapon_06");
        Assert.True(bow.equipped && !bow.locked);
        Assert.False(Data.GetWeaponInfo("P_weapon_05").equipped);
        Assert.Equal(gold - price, Count("item02"));
        Assert.Contains("upgrade_equip: EQUIPED", screen);
    }

    [Fact]
    public void WithoutEnoughGoldTheBowStaysLockedAndTheGoldShopOpens()
    {
        Data.UpdateItemConfig("item02", -Count("item02"));
        // With no gold the gold shop opens and P_weapon_06 stays locked.
        string screen = Run(Upgrade, "click upgrade_btn01/upgrade_bowblue/upgrade_bow1_bg", "click upgrade_start_yellow", "wait 1", "screen");
        Assert.Contains("shop_title: GOLDS", screen);
        Assert.True(Data.GetWeaponInfo("P_weapon_06").locked);
    }

    [Fact]
    public void EquippingAnOwnedBowMovesTheEquippedFlag()
    {
        Data.UnlockWeapon("P_weapon_06");
        Run(Upgrade, "click upgrade_btn01/upgrade_bowblue/upgrade_bow1_bg", "click upgrade_blue");
        Assert.True(Data.GetWeaponInfo("P_weapon_06").equipped);
        Assert.False(Data.GetWeaponInfo("P_weapon_05").equipped);
        // Equipping is also saved under the player_equiped_bow pref.
        Assert.Equal("P_weapon_06", GameContext.Instance.GetKvPref<string>("player_equiped_bow"));
    }

    [Fact]
    public void ClaimingADoneAchievementSavesItAndGrantsTheReward()
    {
        Achievements kill = Data.GetAchievementById("achv_kill_1");
        int had = Count(kill.reward_id);
        // Claiming before the kill total is reached leaves the achievement unclaimed. The screen
        // is then left and reopened after the total is set to 5, and the second claim succeeds.
        Run("click MenuPanel/main_button/main_achievements/main_blue", "click achievement_start_yellow");
        Assert.False(kill.claimed);
        GameContext.Instance.achv_killed_total = 5;
        Run("click level_back", "click MenuPanel/main_button/main_achievements/main_blue", "click achievement_start_yellow");
        Assert.True(kill.claimed);
        Assert.Equal(had + kill.reward_count, Count(kill.reward_id));
        // The reward dialog shows the granted count and closes back to the achievement screen.
        Assert.Contains("tanchuang_num: x" + kill.reward_count, Run("screen"));
        Run("click tanchuang_yellowbutton");
        Assert.Equal("ak_AchievementState", Current());
    }

    // The claim needs the network (DoodlePlatform.IsNetworkOk: a network interface up on this machine).
    [Fact]
    public void ClaimingDay1GrantsItsRewardWhenOnline()
    {
        bool online = DoodlePlatform.IsNetworkOk();
        DailyRewardInfo day1 = Data.GetDailyRewardInfo("DailyRewardInfo_01");
        int had = Count(day1.reward_id);
        Run("click main_daily", "click 7days_day1/7days_daily");
        // The online and offline results are both asserted, so this test passes on a machine
        // either way.
        Assert.Equal(online, day1.claimed);
        Assert.Equal(had + (online ? day1.reward_count : 0), Count(day1.reward_id));
        Assert.Equal(online ? "ak_CollectionDialog" : "ak_DailyState", Current());
    }

    [Fact]
    public void EveryDayReachedCanBeClaimedButNotTheNext()
    {
        GameContext.Instance.dailycount = 2;
        // With dailycount 2, day 3 cannot be claimed yet while day 2 can, provided the network
        // check passes.
        Run("click main_daily", "click 7days_day3/7days_daily", "click 7days_day2/7days_daily");
        Assert.False(Data.GetDailyRewardInfo("DailyRewardInfo_03").claimed);
        Assert.Equal(DoodlePlatform.IsNetworkOk(), Data.GetDailyRewardInfo("DailyRewardInfo_02").claimed);
    }

    [Fact]
    public void ADayAfterTheLastCheckTheDailyCountMovesOnAndWrapsAfterDay7()
    {
        long now = GameContext.Instance.lastdailychecktime;
        DailyRewardInfo day1 = Data.GetDailyRewardInfo("DailyRewardInfo_01");
        day1.claimed = true;
        // Times are in seconds. One hour after the last check nothing is shown; a day after it,
        // with the count at 7, the count wraps to 1 and day 1's claim is cleared.
        Assert.False(ak_DailyState.ShouldShowDaily(now + 3600));
        GameContext.Instance.dailycount = 7;
        Assert.True(ak_DailyState.ShouldShowDaily(now + 86400));
        Assert.Equal(1, GameContext.Instance.dailycount);
        Assert.False(day1.claimed);
    }

    [Fact]
    public void TheLevelUpDialogShowsBothLevelsAndRunsItsCallback()
    {
        int confirmed = 0;
        // The callback is cast to Action so it is passed among the params as a delegate; levels 1
        // and 2 go in before it.
        DoodleLegion.Instance.UINext<ak_LevelUpDialog>(new ak_RewardAdpter("item01", "UI/all_01.bucks_2_pic", 100), 1, 2, (Action)(() => confirmed++));
        string screen = Run("wait 1", "screen");
        Assert.Contains("level_before: LV.1", screen);
        Assert.Contains("level_after: LV.2", screen);
        Run("click tanchuang_yellowbutton");
        Assert.Equal(1, confirmed);
        Assert.Equal("ak_MenuState", Current());
        // Shown again with a reward alone, it keeps neither the levels nor the callback of the first showing.
        DoodleLegion.Instance.UINext<ak_LevelUpDialog>(new ak_RewardAdpter("item01", "UI/all_01.bucks_2_pic", 100));
        // The second showing passes only a reward, so "LV.2" is absent and the count stays at 1.
        Assert.DoesNotContain("LV.2", Run("wait 1", "screen", "click tanchuang_yellowbutton"));
        Assert.Equal(1, confirmed);
    }

    /// <summary>
    /// Counts the icons still flying in the effect panel; zero after a dialog closes means none was
    /// left on screen.
    /// </summary>
    static int Flying() { return ak_NGUIManager.Instance.transform.Find("UIRoot/Camera/EffectPanel").childCount; }

    [Fact]
    public void TheRewardDialogRunsOnlyItsOwnCallbackOnceAndLeavesNoIconOnScreen()
    {
        int confirmed = 0;
        DoodleLegion.Instance.UINext<ak_CollectionDialog>(new ak_RewardAdpter("item01", "UI/all_01.bucks_2_pic", 100), (Action)(() => confirmed++));
        Run("wait 1", "click tanchuang_yellowbutton", "wait 1");
        Assert.Equal(1, confirmed);
        Assert.Equal(0, Flying());
        // Exp does not fly to the top bar; a later showing without a callback runs none.
        DoodleLegion.Instance.UINext<ak_CollectionDialog>(new ak_RewardAdpter("item03", "UI/all_01.bucks_2_pic", 5));
        Run("wait 1", "click tanchuang_yellowbutton", "wait 1");
        Assert.Equal(1, confirmed);
        Assert.Equal(0, Flying());
    }

    // The free video of the shop: the first request of a day reaches the ad bridge, and its reward the manager it names.
    [Fact]
    public void AFreeVideoIsRequestedOnTheDaysFirstAskAndItsRewardIsGiven()
    {
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try { ak_PlayingUIManager.getInstance().loadVideoAd(ShopType.Gold); }
        finally { Console.SetOut(stdout); }
        Assert.Contains("ILBridge.mediaLoadConfirmVideo()", log.ToString());
        // The receiver name is parsed from the console line that assigns rewardObject. Sending
        // watchVideoCallBack to that object plays the ad's reply and credits 50 gold.
        string receiver = log.ToString().Split('\n').First(l => l.Contains(".rewardObject = ")).Split(" = ")[1].Trim();
        int gold = Count("item02");
        GameObject.Find(receiver).SendMessage("watchVideoCallBack", "product_id");
        Assert.Equal(gold + 50, Count("item02"));
    }

    [Fact]
    public void TheOfferShowsPriceAndCountdownAndBuyingCreditsNothingUnpaid()
    {
        LtoInfo offer = Data.GetLtoInfos()[0];
        // The offer is activated before opening its screen, which shows its price and a countdown.
        offer.Offer(true);
        DoodleLegion.Instance.UINext<ak_LtoState>(offer);
        string screen = Run("wait 1", "screen");
        Assert.Contains("LTO_just499: JUST $" + offer.price_count, screen);
        Assert.Contains("LTO_time: TIME LEFT: ", screen);
        Run("click LTO_yellowbutton", "wait 1");
        // The buy button neither unlocks P_weapon_06 nor leaves the offer screen.
        Assert.True(Data.GetWeaponInfo("P_weapon_06").locked);
        Assert.Equal("ak_LtoState", Current());
    }

    [Fact]
    public void TheStageMapTutorialsLeadToTheStartOnce()
    {
        // A fresh boot without ending any tutorial, so every click targets the tutorial's panel
        // copies. Finishing marks both stage-map tutorials done and pays stage1's energy.
        Game.Boot(Support.Reset());
        Run("click panel/main_mission/main_yellow", "click panel/level_button1/level_level/level_bg", "click panel/level_start/level_yellow");
        Assert.Equal(1, PlayerPrefs.GetInt("T_StageMap1"));
        Assert.Equal(1, PlayerPrefs.GetInt("T_StageMap2"));
        Assert.Equal(10 - Data.GetStageConfig("stage1").energy_count, Count("item04"));
    }

    [Fact]
    public void TheUpgradeTutorialsUpgradeTheBowThenAnArrow()
    {
        Game.Boot(Support.Reset());
        EndMenuTutorial();
        StageConfig stage1 = Data.GetStageConfig("stage1");
        stage1.star_completed = 8;
        Data.Update(stage1);
        // The upgrade tutorials upgrade the bow first, then the arrow, raising both to level 2 and
        // marking all four tutorials done.
        Run(Missions, "click level_back", "click panel/main_upgrade/main_blue", "click panel/upgrade_upgrade/upgrade_start_green",
            "wait 1", "click panel/upgrade_arrow/upgrade_bow_blue_bg", "click panel/upgrade_upgrade/upgrade_start_green");
        Assert.Equal(2, Data.GetWeaponInfo("P_weapon_05").level);
        Assert.Equal(2, Data.GetWeaponInfo("P_weapon_01").level);
        foreach (string t in new[] { "UpgradeFirst", "UpgradeBowUp", "UpgradeSwitch", "UpgradeArrowUp" })
            Assert.Equal(1, PlayerPrefs.GetInt("T_" + t));
    }

    [Fact]
    public void AnEffectBoundToAWidgetHidesAndShowsAgainWithIt()
    {
        UISprite widget = new GameObject("widget").AddComponent<UISprite>();
        var bound = new GameObject("effect", typeof(MeshRenderer)).AddComponent<BindRenderQueueToWidget>();
        bound.bindTarget = widget;
        // Deactivating the bound widget hides the effect's renderer, and reactivating it shows the
        // renderer again, each after a short wait.
        widget.gameObject.SetActive(false);
        Game.Wait(0.1f);
        Assert.False(bound.GetComponent<Renderer>().isVisible);
        widget.gameObject.SetActive(true);
        Game.Wait(0.1f);
        Assert.True(bound.GetComponent<Renderer>().isVisible);
    }

    [Fact]
    public void AQuadsNormalsPointToTheSideItsTrianglesFace()
    {
        var quad = new GameObject("quad", typeof(Quad));
        Game.Wait(0.1f);
        Mesh mesh = quad.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] v = mesh.vertices;
        // Every normal equals the normalized cross product of the first triangle's edges, so it
        // points to the side that triangle's winding faces.
        Assert.All(mesh.normals, n => Assert.Equal(Vector3.Cross(v[1] - v[0], v[2] - v[0]).normalized, n));
    }

    [Fact]
    public void TheLegacyUIManagerShowsOnePanelAtATime()
    {
        string[] panels = { "mainpanel", "levelpanel", "specialofferpanel", "coinpanel", "dailypanel", "upgradepanel", "shoppanel", "settingpanel" };
        foreach (string p in panels) new GameObject(p);
        DoodleGameUIManager ui = new GameObject("ui").AddComponent<DoodleGameUIManager>();
        Game.Wait(0.1f);
        // The manager finds its panels by name through GameObjectPool and hides them all at start.
        // Moving to the shop state then hides the main panel, so only one panel is shown at a
        // time.
        Assert.All(panels, p => Assert.False(GameObjectPool.Instance.Find(p).activeSelf));
        ui.Next(DoodleGameUIManager.STATE_MAIN);
        Game.Wait(0.1f);
        ui.Next(DoodleGameUIManager.STATE_SHOP);
        Game.Wait(0.1f);
        Assert.False(GameObjectPool.Instance.Find("mainpanel").activeSelf);
        Assert.True(GameObjectPool.Instance.Find("shoppanel").activeSelf);
    }
}
