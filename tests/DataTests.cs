/*
 * Each test reads and writes the game's tables and save data through the ak_GameData singleton.
 * The constructor calls Support.Reset before each test and then takes ak_GameData.Instance; xUnit
 * builds a new DataTests for every test, so that step runs each time. The assembly turns off
 * parallel runs because the tests share static state such as the singletons, PlayerPrefs and the
 * Time clock. Reopen drops the cached singleton so a second model reads the same save back, as a
 * restart would. The expected numbers follow from the seeded counts, for example item01 at 1000
 * and item04 at its limit of 10.
 */
using System.Globalization;
using System.Reflection;
using jalriNor.Excel;
using jalriNor.Unity;
using UnityEngine;
using Xunit;

// Tables and save data through ak_GameData on a fresh save folder.
public class DataTests
{
    /// <summary>
    /// The model under test; tests that reopen assign the new instance here so later lookups go to
    /// it.
    /// </summary>
    ak_GameData data;

    public DataTests()
    {
        Support.Reset();
        data = ak_GameData.Instance;
    }

    // A new model over the same save folder, as on the next start.
    static ak_GameData Reopen()
    {
        // sInstance is private, so reflection clears it; that is what lets the next Instance call
        // give a fresh model over the saved data.
        typeof(ak_GameData).GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return ak_GameData.Instance;
    }

    [Fact]
    public void TablesAreSeededOnceAndProgressIsKept()
    {
        // The table size before any change, compared after the reopen to show the tables were not
        // seeded a second time on top of the saved rows.
        int stages = data.GetStages().Count;
        Assert.Equal(new[] { "stage1", "stage2", "stage3" }, data.GetStages().ConvertAll(s => s.id).GetRange(0, 3));
        // Repeated lookups give the same object, so changes made to a returned config are changes
        // to the model's own copy.
        Assert.Same(data.GetItemConfig("item01"), data.GetItemConfig("item01"));
        // One change of each saved kind follows: an item count, a weapon level, stage stars, a
        // daily reward claim and an LTO offer.
        data.UpdateItemConfig("item01", 5);
        WeaponInfo arrow = data.GetWeaponInfo("P_weapon_01");
        arrow.level = 2;
        data.Update(arrow);
        data.GetStageConfig("stage1").UpdateStageStarNum(9);
        DailyRewardInfo day = data.GetDailyRewardInfo("DailyRewardInfo_01");
        day.claimed = true;
        data.Update(day);
        data.GetLtoInfoByTrigger("stage2").Offer(true);

        data = Reopen();
        Assert.Equal(stages, data.GetStages().Count);
        // The seeded 1000 plus the 5 added before the reopen.
        Assert.Equal(1005, data.GetItemConfig("item01").count);
        Assert.Equal(2, data.GetWeaponInfo("P_weapon_01").level);
        Assert.Equal(9, data.GetStageConfig("stage1").star_completed);
        Assert.True(data.GetDailyRewardInfo("DailyRewardInfo_01").claimed);
        // Both this and the timer below come from the Offer(true) call, so they show that LTO
        // state and its 24-hour timer are saved too.
        Assert.True(data.GetLtoInfos()[0].triggered);
        Assert.Equal(24, (int)System.Math.Round(TimerManager.Instance.GetBgTimer("TIMER_LTO_lto_eagle").timeSpan.TotalHours));
        // The stars given to stage1 counted it as one cleared stage.
        Assert.Equal(1, GameContext.Instance.achv_cleared_stage);
    }

    [Fact]
    public void EnergyIsSpentRefilledAndGivenBackByTheTimer()
    {
        ItemConfig energy = data.GetItemConfig("item04"), gems = data.GetItemConfig("item02");
        // Energy starts at 10: asking for 11 fails and takes nothing, and asking for 4 succeeds
        // and leaves 6.
        Assert.False(data.UseEnergy(11));
        Assert.True(data.UseEnergy(4));
        Assert.Equal(6, energy.count);
        // Spending energy below its limit starts the refill timer.
        Assert.NotNull(TimerManager.Instance.GetBgTimer(ak_GameData.TIMER_ENERGY));

        // The timer is saved: a restart still finds it and it gives one energy back after 6 minutes.
        Player.Reset();
        // The bounds leave room for a little time to have passed on the 360-second timer.
        Assert.InRange(TimerManager.Instance.GetBgTimer(ak_GameData.TIMER_ENERGY).timeSpan.TotalSeconds, 350, 360);
        // 361 seconds passes the 6-minute mark once, so 6 becomes 7; energy is still under the
        // limit and a timer remains.
        Player.Run(361, 1);
        Assert.Equal(7, energy.count);
        Assert.NotNull(TimerManager.Instance.GetBgTimer(ak_GameData.TIMER_ENERGY));

        // A refill tops energy up to 10 and takes item02 from 50 to 44.
        Assert.True(data.RefillEnergy());
        Assert.Equal(10, energy.count);
        Assert.Equal(50 - 2 * 3, gems.count);
        // With all 10 energy spent and item02 down to 0, the refill can't be paid: it returns
        // false and energy stays at 0.
        data.UseEnergy(10);
        data.UpdateItemConfig("item02", -44);
        Assert.False(data.RefillEnergy());
        Assert.Equal(0, energy.count);
    }

    [Fact]
    public void ItemCountsAreClampedToTheirLimit()
    {
        // Energy is already at its limit of 10, so adding 5 leaves it at 10.
        data.UpdateItemConfig("item04", 5);
        Assert.Equal(10, data.GetItemConfig("item04").count);
        // A count never drops below 0: 1000 - 5000 gives 0.
        data.UpdateItemConfig("item01", -5000);
        Assert.Equal(0, data.GetItemConfig("item01").count);
        // With false as the third argument the limit is not applied, so 10 - 12 gives -2.
        data.UpdateItemConfig("item04", -12, false);
        Assert.Equal(-2, data.GetItemConfig("item04").count);
    }

    [Fact]
    public void StagesOpenInTableOrder()
    {
        StageConfig stage1 = data.GetStageConfig("stage1"), stage2 = data.GetStageConfig("stage2"), stage3 = data.GetStageConfig("stage3");
        // Only the first stage is open on a fresh save.
        Assert.True(data.StageOpened(stage1));
        Assert.False(data.StageOpened(stage2));
        // Stars on stage1 open the next stage in table order but not the one after it.
        stage1.UpdateStageStarNum(8);
        Assert.True(data.StageOpened(stage2));
        Assert.False(data.StageOpened(stage3));
        // The furthest open stage is now stage2, the highest chapter id is 2, and stage3 is the
        // first stage of chapter2.
        Assert.Same(stage2, data.GetMaxStage());
        Assert.Equal(2, data.MAX_CHAPTER_ID);
        Assert.Same(stage3, data.GetChapterStages("chapter2")[0]);
    }

    [Fact]
    public void PlayerLevelFollowsExp()
    {
        Assert.Equal(1, data.GetCurrentLevelup().level);
        Assert.Equal(2, data.GetNextLevelup().level);
        // 150 exp takes the player from level 1 to level 2, and 700 exp maps to level 4.
        data.UpdateItemConfig("item03", 150);
        Assert.Equal(2, data.GetCurrentLevelup().level);
        Assert.Equal(3, data.GetNextLevelup().level);
        Assert.Equal(4, data.GetLeveupByExp(700).level);
        // Reaching level 3 unlocks P_weapon_04.
        data.UnlockWeaponOnLevelup(3);
        Assert.False(data.GetWeaponInfo("P_weapon_04").locked);
    }

    [Fact]
    public void UpgradesCostTheNextLevelRow()
    {
        WeaponInfo arrow = data.GetWeaponInfo("P_weapon_01");
        // Every weapon has an upgrade row for each level from 1 up to its max_level.
        foreach (WeaponInfo weapon in data.GetWeaponInfos())
            for (int level = 1; level <= weapon.max_level; level++)
                Assert.NotNull(data.GetUpgradeInfo(weapon.type, level));
        // The price of the next upgrade comes from the row for level + 1, which for the arrow is
        // 300.
        Assert.Equal(300, data.GetUpgradeInfo(arrow.type, arrow.level + 1).cost_amount);
        Assert.Equal(92, (int)data.CalcPower(data.GetEquipedBowInfo()));
        // The same 92 is found under the player_power key, so computing the power leaves it there.
        Assert.Equal(92, GameContext.Instance.GetKvPref<int>("player_power"));
        // With 1000 of item01 against a cost of 300 the arrow can be upgraded; after taking 800
        // only 200 remain and it can't; at max_level it never can.
        Assert.True(arrow.IsUpgradeAvailable());
        // P_weapon_04 is the weapon that the level test has to unlock first.
        Assert.False(data.GetWeaponInfo("P_weapon_04").IsUpgradeAvailable());
        data.UpdateItemConfig("item01", -800);
        Assert.False(arrow.IsUpgradeAvailable());
        arrow.level = arrow.max_level;
        Assert.False(arrow.IsUpgradeAvailable());
    }

    [Fact]
    public void StarsFollowTheStarConditions()
    {
        ak_InGameManager game = SingletonScript<ak_InGameManager>.Instance;
        // One head shot, four shots and one hit, so accuracy is 1 of 4.
        game.AddHeadShootCount();
        for (int i = 0; i < 4; i++) game.AddShootCount();
        game.AddHitShootCount();
        StageConfig stage = new StageConfig { star_conds = "sc_clear,sc_acc50,sc_headshot,sc_unknown" };
        // 8 | 1 | 4 is 13; the second hit makes accuracy 2 of 4 = 50% and adds the 2 bit, giving
        // 15, which CalcStarCount turns into 3.
        Assert.Equal(8 | 1 | 4, stage.CalcStarNumber());
        game.AddHitShootCount();
        Assert.Equal(8 | 1 | 2 | 4, stage.CalcStarNumber());
        Assert.Equal(3, StageConfig.CalcStarCount(stage.CalcStarNumber()));
        // A fractional threshold reads the same on a device whose decimal separator is a comma.
        var culture = CultureInfo.CurrentCulture;
        // In de-DE the comma is the decimal separator, so a culture-dependent parse would read
        // "0.5" as 5; the result must still be 15.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        data.GetStarCond("sc_headshot").number = "0.5";
        int stars = stage.CalcStarNumber();
        // The culture is put back before asserting, so a failed assert can't leave de-DE set for
        // the tests that follow.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(8 | 1 | 2 | 4, stars);
    }

    [Fact]
    public void DailyRewardIsAvailableWhileAnOpenDayIsUnclaimed()
    {
        // No day is open on a fresh save; dailycount 2 opens two days, and claiming both ends
        // availability.
        Assert.False(data.DailyRewardAvailable());
        GameContext.Instance.dailycount = 2;
        Assert.True(data.DailyRewardAvailable());
        data.GetDailyRewards()[0].claimed = data.GetDailyRewards()[1].claimed = true;
        Assert.False(data.DailyRewardAvailable());
        // The cleared states are saved, so a reopened model sees the reward available again.
        data.ClearDailyRewardStates();
        Assert.True(Reopen().DailyRewardAvailable());
    }

    [Fact]
    public void AchievementIsDoneWhenItsCounterReachesTheTarget()
    {
        Achievements mission = data.GetAchievementById("achv_mission_1");
        // The expression splits into the counter name and its target of 2; Done turns true when
        // achv_cleared_stage reaches 2, and IsAchievemenAvailable follows it.
        Assert.Equal(new[] { "achv_cleared_stage", "2" }, mission.expression.values);
        GameContext.Instance.achv_cleared_stage = 1;
        Assert.False(mission.Done());
        Assert.False(data.IsAchievemenAvailable());
        GameContext.Instance.achv_cleared_stage = 2;
        Assert.True(mission.Done());
        Assert.True(data.IsAchievemenAvailable());
    }

    [Fact]
    public void TriggerCallsItsListenersWhenItTurnsTrue()
    {
        int calls = 0;
        // The listener counts how often this trigger calls it.
        GameContextBoolExpression.Get("group_1_killed>=2").StartListening((key, messages) => calls++);
        GameContext.Instance.SetKv("group_1_killed", 1);
        Assert.Equal(0, calls);
        // Going from 1 to 2 turns the expression true and calls once; 3 keeps it true and does not
        // call again.
        GameContext.Instance.SetKv("group_1_killed", 2);
        GameContext.Instance.SetKv("group_1_killed", 3);
        Assert.Equal(1, calls);
        // After OgReset, reaching 2 again counts as a new turn to true and calls a second time.
        GameContext.Instance.OgReset();
        GameContext.Instance.SetKv("group_1_killed", 2);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void PurchaseIsCreditedOnlyWithThePendingKey()
    {
        GameContext.Instance.lastdailychecktime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // A new handler with no pending AAA key: the purchase of product 7 credits nothing, so
        // item01 stays at 1000 after half a second of play.
        new GameObject("handler").AddComponent<ArcheryUnityHandler>();
        UnityHandler.Instance.PurchaseSuccess("7");
        Player.Run(0.5f);
        Assert.Equal(1000, data.GetItemConfig("item01").count);

        // With AAA holding the product id 7 the purchase credits 1000 more of item01 and removes
        // the key, so it is credited only once.
        PlayerPrefs.SetInt("AAA", 7);
        UnityHandler.Instance.PurchaseSuccess("7");
        Player.Run(0.5f);
        Assert.Equal(2000, data.GetItemConfig("item01").count);
        Assert.False(PlayerPrefs.HasKey("AAA"));

        // A purchase left pending (even product 0) is credited at the next start.
        PlayerPrefs.SetInt("AAA", 0);
        // A handler started while AAA holds 0 credits that product at start: item02 goes from its
        // seeded 50 to 60.
        new GameObject("handler2").AddComponent<ArcheryUnityHandler>();
        Player.Run(0.5f);
        Assert.Equal(60, data.GetItemConfig("item02").count);
    }
}
