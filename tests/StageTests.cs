/*
 * Plays stages 1 to 3 from boot to result and checks game rules directly on the game's classes.
 * The static helpers here (Start, WaitFor, Run, Enemy, Alive, ShootAt, ClearWave) are shared with
 * the other test classes through "using static". Start must come first, because every other helper
 * reaches the game through M, which finds the live ak_InGameManager on each access. Input goes
 * through the host's text commands ("click", "drag", "press", "release", "screen") or straight to
 * controller methods. Time moves only through Game.Wait, so each wait is what lets the game react.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ArcheryHost;
using jalriNor.Excel;
using LitJson;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A stage from the stage map to its result, through the game's classes and the host's commands.
public class StageTests
{
    /// <summary>
    /// The PlayerPrefs tutorial flags that Start marks as done ("T_" + name set to 1) when a test
    /// runs without tutorials.
    /// </summary>
    static readonly string[] Tutorials = { "GameplayDrag", "GameplayShoot", "GameplayKillOthers", "GameplayRpg", "GameplayKillRpg", "GameplayExplo", "GameplayExploSelect", "GameplayExploShoot", "GameplayBreathing", "GameplaySilentKill" };

    /// <summary>
    /// Looked up anew on each use, so it is null until PlayingScene has loaded and follows any
    /// reload after a restart.
    /// </summary>
    internal static ak_InGameManager M { get { return (ak_InGameManager)Object.FindObjectOfType(typeof(ak_InGameManager)); } }
    internal static string Screen { get { return Scenes.CurrentScreen(); } }
    /// <summary>
    /// Any host reply beginning with "!" fails the test, with the reply as the message. Otherwise
    /// the reply text is returned, for example the "screen" dump that tests search.
    /// </summary>
    internal static string Run(string line) { string r = Commands.Run(line); Assert.False(r.StartsWith("!"), r); return r; }

    internal static void WaitFor(Func<bool> done, float max = 30f)
    {
        // Polls every 0.1 s of game time until done holds or max seconds have passed, then asserts
        // done once more. A condition met right at the deadline still passes, and a max of 0
        // checks only once.
        for (float t = 0; t < max && !done(); t += 0.1f) Game.Wait(0.1f);
        Assert.True(done());
    }

    // Boots a fresh save, clears the stages before id, starts it as the map's start button does, and waits for play.
    static int energy;

    internal static StageConfig Start(string id, bool tutorials = false)
    {
        Game.Boot(Support.Reset());
        // Records the item04 count before the stage is paid for. Tests then expect energy - 2
        // after a start.
        energy = ak_GameData.Instance.GetItemConfig("item04").count;
        if (!tutorials) foreach (string t in Tutorials) PlayerPrefs.SetInt("T_" + t, 1);
        // TakeWhile stops at id, so only the stages before it get 8 stars. An id not in the list
        // would mark every stage.
        foreach (StageConfig s in ak_GameData.Instance.GetStages().TakeWhile(s => s.id != id)) s.star_completed = 8;
        StageConfig config = ak_GameData.Instance.GetStageConfig(id);
        // Stage 1 is started by clicking through the menu and map buttons. Other stages close the
        // menu's first-play tutorial and call StageStart directly, which must return true.
        if (id == "stage1")
        {
            Run("click main_yellow");
            Run("click level_button1/level_level/level_bg");
            Run("click level_yellow");
        }
        else
        {
            AkTutorialManager.Instance.GetOrNew<MenuFirstPlay>().TutorialEnd();
            Assert.True(ak_StageMapState.StageStart(config));
        }
        // && binds tighter than ||, so with tutorials on, a running tutorial also counts as
        // started even while play is paused.
        WaitFor(() => Application.loadedLevelName == "PlayingScene" && M != null && M.WaveManager != null && M.WaveManager.CurrentWaveIndex() == 0
            && (M.IsPlaying() || tutorials && AkTutorialManager.Instance.IsRunning()));
        return config;
    }

    // A stage's enemy (or friend) by its SpawnItemConfig id.
    internal static ak_Enemy Enemy(string id)
    {
        // First throws if no enemy in the scene has that id, which fails the test.
        return M.enemies.First(e => e.SpawnItemConfig.id == id);
    }

    internal static ak_Enemy[] Alive()
    {
        // Inactive enemies are left out, so a point that has not spawned yet adds nothing to the
        // count.
        return M.WaveManager.GetCurrentWaveEnemies().Where(e => e.gameObject.activeInHierarchy && !e.IsDead()).ToArray();
    }

    // Turns the view to a point (as a drag does) and shoots with a full draw.
    internal static void ShootAt(Vector3 point)
    {
        var move = M.player.GetComponent<ak_PlayerMoveController>();
        Vector3 d = point - move.mainCamera.transform.position;
        // DeltaAngle gives the signed shortest turn. A target at yaw 350 seen from 10 gives -20,
        // not 340.
        float yaw = Mathf.DeltaAngle(move.PlayerEulerAngles.y, Quaternion.LookRotation(d).eulerAngles.y);
        ak_SimpleConctrol.Instance.SetX(yaw);
        // Pitch is the negated elevation. A target 3 m up and 4 m away horizontally gives atan2(3,
        // 4) ≈ 36.9°, so SetY(-36.9).
        ak_SimpleConctrol.Instance.SetY(-Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg);
        Game.Wait(0.1f);
        Run("press gaming_act");
        // The 0.5 s hold is the full draw. The 1.5 s after release gives the arrow time to land
        // before the caller checks its effect.
        Game.Wait(0.5f);
        Run("release gaming_act");
        Game.Wait(1.5f);
    }

    // Shoots the heads of the wave's enemies until they are all down.
    internal static void ClearWave(int wave)
    {
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == wave && M.IsPlaying() && Alive().Length > 0);
        // Caps at 8 shots, and stops as soon as the wave index moves on or nobody is left, so a
        // missed shot cannot loop forever.
        for (int shot = 0; shot < 8 && M.WaveManager.CurrentWaveIndex() == wave && Alive().Length > 0; shot++) ShootAt(Alive()[0].HeadTrans.position);
    }

    [Fact]
    public void StageOneStartsFromTheMapAndTheFirstWaveSpawns()
    {
        Start("stage1");
        Assert.Equal("ak_PlayingState", Screen);
        // Starting stage 1 costs 2 of item04.
        Assert.Equal(energy - 2, ak_GameData.Instance.GetItemConfig("item04").count);
        Assert.True(Vector3.Distance(M.player.transform.position, M.WaveManager.Waves[0].ActionPosition.position) < 0.5f);
        WaitFor(() => Alive().Length == 2, 3);
        Assert.Contains("enemy s1_w0_a hp 20/20", Run("screen"));
    }

    [Fact]
    public void DragTurnsTheViewAndAHeadshotKillsAndCountsForTheWave()
    {
        Start("stage1");
        float yaw = M.player.transform.eulerAngles.y;
        Run("drag gaming_drag 10 0");
        Game.Wait(0.2f);
        // A drag of 10 units is expected to turn the player by 16 degrees, checked to 1 decimal
        // place.
        Assert.Equal(16f, Mathf.DeltaAngle(yaw, M.player.transform.eulerAngles.y), 1);
        ak_Enemy target = Alive()[0];
        ShootAt(target.HeadTrans.position);
        Assert.True(target.IsDead());
        Assert.Equal(1, GameContext.Instance.GetKv<int>("group_1_killed"));
        Assert.Equal(1, GameContext.Instance.GetKv<int>("head_shoot_kill"));
        Assert.Equal(1, M.GetHeadShootCount());
    }

    [Fact]
    public void ClearingEveryWaveCompletesTheStageWithStarsRewardsAndLevelUp()
    {
        StageConfig config = Start("stage1");
        int money = ak_GameData.Instance.GetItemConfig("item01").count;
        // Stage 1 has three waves. ClearWave waits for each to start before shooting.
        for (int wave = 0; wave < 3; wave++) ClearWave(wave);
        WaitFor(() => Screen == "ak_LevelUpDialog", 20);
        Assert.True(config.StageCleared());
        // Alongside clearing, the stage must have its first star, stage 2 must open and the item01
        // count must rise.
        Assert.True(config.StarClearAt(1));
        Assert.True(ak_GameData.Instance.StageOpened(ak_GameData.Instance.GetStageConfig("stage2")));
        Assert.True(ak_GameData.Instance.GetItemConfig("item01").count > money);
        Run("click tanchuang_yellowbutton");
        Assert.Equal("ak_CompleteState", Screen);
        // The level-up button is gone once the complete screen shows. The 5 s wait lets its next
        // button become usable.
        Assert.DoesNotContain("tanchuang_yellowbutton", Run("screen"));
        Game.Wait(5f);
        Run("click win_bluebutton");
        WaitFor(() => Application.loadedLevelName == "Main" && Screen == "ak_MenuState");
    }

    [Fact]
    public void WithoutAStageConfigTheCompleteScreensNextButtonStillOpensTheMap()
    {
        Start("stage1");
        // With the current stage id cleared, the complete screen is opened by hand. Its next
        // button must still lead to the map.
        ak_Global.Instance.CurrentStageId = "";
        DoodleLegion.Instance.UINext<ak_CompleteState>(true);
        Game.Wait(5f);
        Run("click win_yellowbutton");
        WaitFor(() => Application.loadedLevelName == "Main" && Screen == "ak_StageMapState");
    }

    [Fact]
    public void ExplosiveArrowSplashKillsTheSquadAndNextOpensTheMap()
    {
        Start("stage2");
        WaitFor(() => Alive().Length == 3);
        Run("click gaming_di2");
        // On stage 2 the first gaming_di2 click selects the explosive arrow. After the shot the
        // arrow type is expected back on normal.
        Assert.Equal(ArrowType.ExplosiveShot, M.CurrentArrowType);
        // Aims at the first enemy's aim point. The splash then has to take down all three.
        ShootAt(Alive()[0].AimPoint.position);
        WaitFor(() => Alive().Length == 0, 10);
        Assert.Equal(ArrowType.NormalShot, M.CurrentArrowType);
        WaitFor(() => Screen == "ak_LevelUpDialog", 20);
        Run("click tanchuang_yellowbutton");
        Game.Wait(5f);
        Run("click win_yellowbutton");
        WaitFor(() => Application.loadedLevelName == "Main" && Screen == "ak_StageMapState");
    }

    [Fact]
    public void ShieldStopsANormalArrowAndAPenetrationArrowPassesIt()
    {
        Start("stage3");
        WaitFor(() => Alive().Length == 2);
        ak_Enemy shielder = Alive().First(e => e.GetComponent<ak_SimpleShielderAI>() != null);
        ShootAt(shielder.HeadTrans.position);
        // A normal headshot leaves the shielder at its full 20, while on stage 3 the special arrow
        // is a penetration arrow that kills through the shield.
        Assert.Equal(20f, shielder.health.currentHealth);
        Run("click gaming_di2");
        Assert.Equal(ArrowType.Penetration, M.CurrentArrowType);
        ShootAt(shielder.HeadTrans.position);
        Assert.True(shielder.IsDead());
    }

    [Fact]
    public void TheSplitArrowHitsWithItsOwnUpgradeAndItsLastKillHasNoSlowMotion()
    {
        Start("stage2");
        WaitFor(() => Alive().Length == 3);
        // Kills two of the three outright, so the split shot's target is the last one.
        Alive()[0].TakeDamage(100f);
        Alive()[0].TakeDamage(100f);
        Run("click gaming_di2");
        Run("click gaming_di2");
        Assert.Equal(ArrowType.SplitShot, M.CurrentArrowType);
        ak_Enemy last = Alive()[0];
        ShootAt(last.HeadTrans.position);
        // Expects exactly two split hits, each worth the split upgrade's arrow_atk times the bow's
        // base_atk, taken off starting health, checked to 3 decimals.
        Assert.Equal(last.health.StartingHealth - 2 * ak_GameData.Instance.GetArrowUpgrade(ArrowType.SplitShot).arrow_atk * M.BowUpgrade.base_atk, last.health.currentHealth, 3);
        ShootAt(last.HeadTrans.position);
        Assert.True(last.IsDead());
        // The state goes straight to Completed, with no last-shot effect state in between.
        Assert.Equal(ak_PlayingStateEnum.Completed, M.playingState);
    }

    [Fact]
    public void AForcedLastShotEffectLeavesAShotThatHitsNothingFlyingOnItsPath()
    {
        Start("stage1");
        // Sets the factory's private flag by reflection, so every shot is handled as a last shot.
        typeof(ak_ArrowFactory).GetField("alwaysPlayLastShootEffect", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ak_ArrowFactory.Instance, true);
        // No ground: the shot, over the enemies' heads, hits nothing.
        GameObject.Find("Ground").GetComponent<Collider>().enabled = false;
        Transform cam = M.player.GetComponent<ak_PlayerMoveController>().mainCamera.transform;
        // Aims 30 m right, 5 m up and 10 m ahead of the camera, over the enemies.
        ShootAt(cam.position + new Vector3(30f, 5f, 10f));
        var arrow = (ak_PhysicalArrow)Object.FindObjectOfType(typeof(ak_PhysicalArrow));
        Assert.Null(arrow.GetComponent<ak_LastShootArrow>());
        // The aim point lies 30·3 + 10·1 = 100 along (3, 0, 1). A dot product above 100 means the
        // arrow has flown past that point and is not stopped at it.
        Assert.True(Vector3.Dot(arrow.transform.position - cam.position, new Vector3(3f, 0f, 1f)) > 100f);
    }

    [Fact]
    public void DefendCrouchesAndNoDamageGetsThrough()
    {
        Start("stage1");
        var player = M.player.GetComponent<ak_Player>();
        Run("click gaming_ack_icon");
        Assert.True(player.IsDefending());
        float hp = player.playerHealth.currentHealth;
        player.TakeDamage(30f);
        // While defending, 30 damage leaves health unchanged. The defence is expected to end
        // within 3 s.
        Assert.Equal(hp, player.playerHealth.currentHealth);
        Game.Wait(3f);
        Assert.False(player.IsDefending());
    }

    [Fact]
    public void PauseResumesRestartsForEnergyAndGoesHome()
    {
        Start("stage1");
        Run("click gaming_pause");
        Assert.Equal("ak_PauseState", Screen);
        // Pause stops game time and resume brings it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Run("click resume");
        Assert.True(M.IsPlaying());
        Assert.Equal(1f, Time.timeScale);
        // Re-read here so the restart's cost is measured from this point: 2 of item04.
        energy = ak_GameData.Instance.GetItemConfig("item04").count;
        Run("click gaming_pause");
        Run("click pause_yellowbutton");
        Assert.Equal(energy - 2, ak_GameData.Instance.GetItemConfig("item04").count);
        WaitFor(() => Application.loadedLevelName == "PlayingScene" && M != null && M.WaveManager != null);
        // The restarted stage is expected to show wave 0 of 3 waiting before play begins.
        Assert.Contains("wave 0/3 Waiting", Run("screen"));
        WaitFor(() => M.IsPlaying());
        Run("click gaming_pause");
        Run("click pause_bluebutton");
        WaitFor(() => Application.loadedLevelName == "Main" && Screen == "ak_MenuState");
    }

    [Fact]
    public void TimeLimitFailsTheStageAndRetrySpendsEnergy()
    {
        Start("stage3");
        // Stage 3 has a time limit. Doing nothing fails it within 50 s.
        WaitFor(() => Screen == "ak_FailedState", 50);
        Assert.Contains("Time's Up!", Run("screen"));
        energy = ak_GameData.Instance.GetItemConfig("item04").count;
        Run("click win_yellowbutton");
        // A retry from the failed screen costs 3 of item04, not the 2 of a start or pause restart.
        Assert.Equal(energy - 3, ak_GameData.Instance.GetItemConfig("item04").count);
        WaitFor(() => Application.loadedLevelName == "PlayingScene" && M != null && M.IsPlaying());
    }

    [Fact]
    public void TheEnemiesGunsKillThePlayerAndTheFailedScreenLeadsToUpgrade()
    {
        Start("stage1");
        // Every enemy gun found at this point hits every time for up to 60.
        foreach (ak_EnemyWeapon w in Object.FindObjectsOfType(typeof(ak_EnemyWeapon)))
        {
            w.HitRate = 100;
            w.MaxDamage = 60;
        }
        WaitFor(() => Screen == "ak_FailedState", 20);
        Assert.Contains("You Are Dead!", Run("screen"));
        Run("click win_greenbutton");
        WaitFor(() => Application.loadedLevelName == "Main" && Screen == "ak_WeaponUpgradeState");
    }

    [Fact]
    public void AnEnemyGunReachesOnlyAsFarAsItsConfiguredRange()
    {
        Start("stage1");
        WaitFor(() => Alive().Length == 2, 3);
        ak_EnemyWeapon gun = Alive()[0].GetComponent<ak_TriggeredAI>().MainWeapon;
        Assert.True(gun.TargetInRange(M.player.transform));
        EnemyWeaponConfig config = ak_GameData.Instance.GetEnemyWeaponInfo(gun.WeaponId);
        // Edits the config returned for the gun's id in place and re-initialises the gun with it.
        // At range 10 the player is out of reach.
        config.range = 10f;
        gun.Init(config);
        Assert.False(gun.TargetInRange(M.player.transform));
    }

    [Fact]
    public void StageOneTutorialsRunOnce()
    {
        Start("stage1", true);
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial is GameplayDrag);
        // The first tutorial needs a drag, even one of 0 by 0, before it moves on to the shoot
        // tutorial.
        Run("drag gaming_drag 0 0");
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial is GameplayShoot);
        ShootAt(Alive()[0].HeadTrans.position);
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial is GameplayKillOthers);
        // The kill-others tutorial is expected to end by itself within 10 s.
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial == null, 10);
        Assert.Equal(1, PlayerPrefs.GetInt("T_GameplayShoot"));
        ClearWave(0);
        ClearWave(1);
        // After waves 0 and 1 the RPG tutorial pauses play. The defend button then hands over to
        // the kill-RPG tutorial.
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial is GameplayRpg && !M.IsPlaying(), 5);
        Run("click gaming_ack_icon");
        Assert.IsType<GameplayKillRpg>(AkTutorialManager.Instance.CurrentTutorial);
        Assert.DoesNotContain("Now kill the enemy", Run("screen"));
        Game.Wait(1.6f);
        // Its text is expected only after a delay: absent at once and present after 1.6 s. About 3
        // s later the tutorial is over and the text gone.
        Assert.Contains("guideDialog/text: Now kill the enemy to clear the mission", Run("screen"));
        Game.Wait(3f);
        Assert.Null(AkTutorialManager.Instance.CurrentTutorial);
        Assert.DoesNotContain("Now kill the enemy", Run("screen"));
        Run("click gaming_pause");
        Run("click pause_yellowbutton");
        WaitFor(() => Application.loadedLevelName == "PlayingScene" && M != null && M.IsPlaying());
        Game.Wait(1f);
        // Restarting the stage must not run any of these tutorials again, since their flags are
        // already set.
        Assert.Null(AkTutorialManager.Instance.CurrentTutorial);
    }

    // Rules

    [Fact]
    public void HeadshotDoublesDamageAndArmourDoesNotStack()
    {
        Start("stage1");
        ak_Enemy enemy = Alive()[0];
        var arrow = new GameObject("arrow").AddComponent<ak_Arrow>();
        arrow.damagePerHit = 10f;
        arrow.ArmouredDamageRate = 0.5f;
        // An arrow of 10 does 20 on the head and 10 on the body.
        Assert.Equal(20f, arrow.CalcDamage(enemy, true));
        Assert.Equal(10f, arrow.CalcDamage(enemy, false));
        enemy.SpawnItemConfig.armoured_level = "armoured";
        // With the armoured level set, a body hit of 10 at rate 0.5 gives 5. A headshot stays at
        // 20, so the armour rate is not applied to it.
        Assert.Equal(5f, arrow.CalcDamage(enemy, false));
        Assert.Equal(20f, arrow.CalcDamage(enemy, true));
        Assert.True(enemy.IsHeadShoot(enemy.HeadTrans.GetComponent<Collider>()));
        Assert.False(enemy.IsHeadShoot(enemy.GetComponent<Collider>()));
    }

    [Fact]
    public void WithoutGravityAShotFliesStraightForDistanceOverSpeed()
    {
        // 4 over a speed of 2 gives the 2 in y. The 3, 4 offset is 5 long, and at 5 that gives 1.
        Assert.Equal(new Vector2(0f, 2f), TrajectoryHelper.CalcLaunchTheta(4f, 0f, 2f, 0f));
        Assert.Equal(1f, TrajectoryHelper.CalcLaunchTheta(3f, 4f, 5f, 0f).y, 4);
    }

    [Fact]
    public void SpawnPointKeepsItsAliveCapAndReachesEndAfterTheLastEnemy()
    {
        Start("stage2");
        ak_EnemySpawnPoint point = M.WaveManager.GetCurrentWave().SpawnPoints[0];
        // Reaching END means the point has spawned all it will. It is still not clear while its
        // enemies live.
        WaitFor(() => point.Mode == SpawnMode.END);
        Assert.False(point.IsClear());
        Assert.Equal(3, point.aliveCount);
        // Here the wave's alive count equals the single point's count: 3, then 2 after a kill.
        Assert.Equal(3, M.WaveManager.getEnemyAliveCount());
        Alive()[0].TakeDamage(100f);
        Assert.Equal(2, point.aliveCount);
        Assert.Equal(2, M.WaveManager.getEnemyAliveCount());
    }

    [Fact]
    public void AliveCountIsUnknownWhileAPointStillSpawns()
    {
        Start("stage1");
        ak_EnemySpawnPoint point = M.WaveManager.GetCurrentWave().SpawnPoints[0];
        // A point put back into spawning mode makes the wave's count 999 in the test's
        // expectation, and no enemy counts as the last target.
        point.Mode = SpawnMode.Default;
        Assert.Equal(999, M.WaveManager.getEnemyAliveCount());
        Assert.False(M.WaveManager.isLastTarget(Alive()[0]));
    }

    // Exports a spawn point's data on a machine of one culture and loads it back on one of another.
    static ak_EnemySpawnPoint ExportAndLoad(ak_EnemySpawnPoint point, string from, string to)
    {
        // The caller's culture is restored in finally, even when the export or load throws.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo(from);
            string json = point.ExportEventsAsJsonData().ToJson();
            CultureInfo.CurrentCulture = new CultureInfo(to);
            // Serialises under one culture and parses under another, so a number written with a
            // culture's decimal comma must still load correctly.
            return ak_EnemySpawnPoint.Generate(JsonMapper.ToObject(json), point.transform.parent).GetComponent<ak_EnemySpawnPoint>();
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void AnExportedSpawnPointLoadsBackWithItsTimingsAndEnemiesOrNone()
    {
        Start("stage1");
        // Runs German to US and US to German, since the two cultures use a different decimal
        // separator.
        foreach (string[] cultures in new[] { new[] { "de-DE", "en-US" }, new[] { "en-US", "de-DE" } })
        {
            ak_EnemySpawnPoint point = ExportAndLoad(M.WaveManager.GetCurrentWave().SpawnPoints[0], cultures[0], cultures[1]);
            // Stage 1's first point is expected to load back with start delay 0.5, spawn time 1,
            // limit 30 and two enemies.
            Assert.Equal(new[] { 0.5f, 1f, 30f }, new[] { point.StartDelay, point.SpawnTime, point.LimitedTime });
            Assert.Equal(2, point.Enemys.Length);
        }
        var empty = new GameObject("empty point", typeof(ak_EnemySpawnPoint)).GetComponent<ak_EnemySpawnPoint>();
        // A point with no enemies must round-trip to an empty array.
        Assert.Empty(ExportAndLoad(empty, "en-US", "en-US").Enemys);
    }
}
