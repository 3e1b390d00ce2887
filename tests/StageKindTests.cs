/*
 * Drives stages 4 to 6 through the shared helpers of StageTests, each test booting a fresh save
 * with Start and then steering play with ShootAt, Run and WaitFor. Assertions read live game
 * objects, the host's "screen" text and the GameContext counters, so each step waits for the state
 * it needs before acting. EscortWave and AngleFromView are local helpers: the first brings stage 6
 * to its second wave, and the second measures how far a point lies off the camera's line of sight.
 */
using System;
using System.Linq;
using ArcheryHost;
using jalriNor.Excel;
using UnityEngine;
using Xunit;
using static StageTests;
using Object = UnityEngine.Object;

// The kinds of play of stages 4-6: silent kill, snipe, two fronts, a vehicle, friends to protect and a VIP.
public class StageKindTests
{
    /// <summary>
    /// Returns 0 when the point is dead centre in the main camera's view and grows as it moves
    /// off-axis; the tests treat under 3 or 4 degrees as "focused on".
    /// </summary>
    static float AngleFromView(Vector3 point)
    {
        Transform cam = M.GetMainCamera().transform;
        return Vector3.Angle(cam.forward, point - cam.position);
    }

    // Stage 6 past its jeep (an explosion, the only damage it takes), with the friends and enemies of wave 2 spawned.
    static void EscortWave()
    {
        Start("stage6");
        // The jeep is the wave's only living target, so index 0 is it.
        WaitFor(() => Alive().Length == 1);
        Alive()[0].TakeDamage(100f, DamageType.Explosive);
        // Wave 2 is expected to bring four living targets at once, friends and enemies counted
        // together by Alive.
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == 1 && M.IsPlaying() && Alive().Length == 4);
    }

    [Fact]
    public void TheSilentKillTutorialEndsOnItsOwnAndUnseenKillsClearTheStageForTheAssassin()
    {
        Start("stage4", true);
        // Runs with tutorials on. The silent-kill tutorial is expected to pause play within 2 s
        // and then resume within 6 s with no input, marking its PlayerPrefs flag as done.
        WaitFor(() => AkTutorialManager.Instance.CurrentTutorial is GameplaySilentKill && !M.IsPlaying(), 2);
        WaitFor(() => M.IsPlaying(), 6);
        Assert.Equal(1, PlayerPrefs.GetInt("T_GameplaySilentKill"));
        WaitFor(() => Alive().Length == 2);
        Assert.All(Alive(), e => Assert.True(e.SightIndicator.gameObject.activeInHierarchy));
        // The screen line that mentions being seen by an ally names s4_w0_a. That is why b is shot
        // first: a would be found if it died while b still lives.
        Assert.Contains("enemy s4_w0_a hp 20/20", Run("screen").Split('\n').First(l => l.Contains("seen by an ally")));
        ShootAt(Enemy("s4_w0_b").HeadTrans.position);
        ShootAt(Enemy("s4_w0_a").HeadTrans.position);
        WaitFor(() => M.playingState == ak_PlayingStateEnum.Completed, 10);
        // Both kills count toward the assassin total and none is found, which the counter of 0
        // confirms.
        Assert.Equal(2, GameContext.Instance.achv_assassin_kill_total);
        Assert.Equal(0, GameContext.Instance.GetKv<int>("silent_kill_found"));
    }

    [Fact]
    public void AKillInAnAllysSightIsFoundAndFailsTheStage()
    {
        Start("stage4");
        WaitFor(() => Alive().Length == 2);
        // Shooting a first, while b still sees it, is the found case: the counter becomes 1 and
        // the assassin total stays 0.
        ShootAt(Enemy("s4_w0_a").HeadTrans.position);
        Assert.Equal(1, GameContext.Instance.GetKv<int>("silent_kill_found"));
        Assert.Equal(0, GameContext.Instance.achv_assassin_kill_total);
        WaitFor(() => StageTests.Screen == "ak_FailedState", 5);
    }

    [Fact]
    public void AnEndlessPointsCopyOfASentryKeepsItsConfiguredSight()
    {
        Start("stage4");
        WaitFor(() => Alive().Length == 2);
        ak_EnemySpawnPoint point = M.WaveManager.GetCurrentWave().SpawnPoints[0];
        // Edits the spawn point's first config in place and switches the point to endless mode.
        // Killing b then makes the point spawn a copy from that config.
        point.Enemys[0].SpawnItemConfig.sight = "5";
        point.Mode = SpawnMode.Inifity;
        Enemy("s4_w0_b").TakeDamage(100f);
        // The copy is any ak_Enemy in the scene that is not one of the point's original enemies.
        // It is null until the respawn appears.
        Func<ak_Enemy> copy = () => Object.FindObjectsOfType(typeof(ak_Enemy)).Cast<ak_Enemy>().FirstOrDefault(e => !point.Enemys.Contains(e));
        WaitFor(() => copy() != null, 3);
        // Compares to 3 decimal places. The configured sight of "5" is expected to give an
        // indicator x scale of 1 on the copy.
        Assert.Equal(1f, copy().SightIndicator.localScale.x, 3);
    }

    [Fact]
    public void ASnipeWaveZoomsAndFocusesOnTheFirstLivingEnemyThenOnTheNext()
    {
        Start("stage5");
        ak_Enemy first = Enemy("s5_w0_a"), next = Enemy("s5_w0_b");
        WaitFor(() => M.IsPlaying() && AngleFromView(first.transform.position) < 4f, 5);
        Assert.True(M.GetMainCamera().fieldOfView < 30f);
        // The effect camera must follow the main camera's zoom, or the two views would disagree.
        Assert.Equal(M.GetMainCamera().fieldOfView, ak_CameraManager.Instance.EffectCamera.fieldOfView);
        Assert.Contains("zoom 2.5x", Run("screen"));
        ShootAt(first.HeadTrans.position);
        Assert.True(first.IsDead());
        // After the first dies, the focus is expected to move on to the next living enemy with the
        // zoom kept.
        WaitFor(() => M.IsPlaying() && AngleFromView(next.transform.position) < 4f, 5);
        Assert.True(M.GetMainCamera().fieldOfView < 30f);
    }

    [Fact]
    public void ASnipeFocusOnALevelPointEndsAsSoonFromBelowAsFromAbove()
    {
        Start("stage5");
        var move = M.player.GetComponent<ak_PlayerMoveController>();
        M.OnInterlude();
        int[] frames = new int[2];
        for (int i = 0; i < 2; i++)
        {
            // The view 1 degree down, then 1 degree up (pitch 359), whose way to pitch 0 ends at the wrap.
            move.mainCamera.transform.localRotation = Quaternion.Euler(i == 0 ? 1f : -1f, 0f, 0f);
            var focus = move.SnipeFocusC(move.mainCamera.transform.position + M.player.transform.forward * 20f);
            // Counts 30 fps steps until the focus coroutine finishes, capped at 300 (10 s). Equal
            // counts mean pitch 1 and pitch 359 both reach level in the same time.
            while (focus.MoveNext() && frames[i] < 300) { frames[i]++; Game.Wait(1f / 30f); }
        }
        Assert.Equal(frames[0], frames[1]);
    }

    [Fact]
    public void TheTurnButtonTurnsToTheOtherFrontAndIsRedWhileEnemiesLiveBehind()
    {
        Start("stage5");
        WaitFor(() => Alive().Length == 2);
        foreach (ak_Enemy e in Alive()) e.TakeDamage(100f);
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == 1 && M.IsPlaying() && Alive().Length == 2);
        UISprite turn = ak_PlayingUIManager.Instance.TurnButton.GetComponent<UISprite>();
        Assert.True(turn.gameObject.activeInHierarchy);
        // Wave 1 of stage 5 puts one enemy in front and one behind, so the button shows red.
        Assert.Equal(Color.red, turn.color);
        ak_Enemy front = Enemy("s5_w1_a"), behind = Enemy("s5_w1_b");
        Run("click gaming_turn");
        WaitFor(() => M.IsPlaying() && AngleFromView(behind.HeadTrans.position) < 3f, 3);
        ShootAt(behind.HeadTrans.position);
        Assert.True(behind.IsDead());
        // Still red after behind dies, because after the turn the front enemy is now the one
        // behind the player.
        Assert.Equal(Color.red, turn.color);
        Run("click gaming_turn");
        WaitFor(() => M.IsPlaying() && AngleFromView(front.HeadTrans.position) < 3f, 3);
        // Turned back, nothing living is behind any more, so the button goes white.
        Assert.Equal(Color.white, turn.color);
    }

    [Fact]
    public void AnExplosiveArrowDestroysTheDrivingJeepAndEndsItsWave()
    {
        Start("stage6");
        WaitFor(() => Alive().Length == 1);
        var jeep = (ak_Vehicle)Alive()[0];
        // Waits until every wheel rotates, so the shot is taken at a driving jeep.
        WaitFor(() => jeep.GetComponentsInChildren<ak_VehicleWheel>().All(w => w.Rotate), 2);
        Assert.Contains("vehicle s6_w0_car hp 20/20", Run("screen"));
        // The first click of gaming_di2 selects the explosive arrow; StageTests shows the same on
        // stage 2.
        Run("click gaming_di2");
        // Aims 3 m along the jeep's forward rather than at its centre.
        ShootAt(jeep.transform.position + jeep.transform.forward * 3f);
        WaitFor(() => jeep.IsDead(), 10);
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == 1, 10);
    }

    [Fact]
    public void TheJeepTakesOnlyExplosiveDamage()
    {
        Start("stage6");
        WaitFor(() => Alive().Length == 1);
        var jeep = (ak_Vehicle)Alive()[0];
        var arrow = new GameObject("arrow").AddComponent<ak_ArrowNormal>();
        arrow.damagePerHit = 100f;
        jeep.OnHit(arrow, true);
        // Neither an arrow hit of 100 nor normal damage of 100 moves health off 20. Explosive
        // damage of 15 then leaves 5.
        jeep.TakeDamage(100f, DamageType.Normal);
        Assert.Equal(20f, jeep.health.currentHealth);
        jeep.TakeDamage(15f, DamageType.Explosive);
        Assert.Equal(5f, jeep.health.currentHealth);
    }

    [Fact]
    public void FriendsHaveTheirOwnHealthAndBarsAndAFriendShotDeadFailsTheStage()
    {
        EscortWave();
        ak_Enemy friend = Enemy("s6_w1_f1");
        Assert.Equal(50f, friend.health.StartingHealth);
        WaitFor(() => friend.health.HealthBar != null && friend.health.HealthBar.activeInHierarchy, 2);
        Assert.Contains("friend s6_w1_f2 hp 50/50", Run("screen"));
        var gun = Enemy("s6_w1_a").GetComponentInChildren<ak_EnemyWeapon>();
        gun.HitRate = 100;
        // A sure hit of up to 60 is more than the friend's 50 health, so the friend dies.
        gun.MaxDamage = 60;
        WaitFor(() => friend.IsDead(), 10);
        // The shooter is expected to still have its full 20, so the failure comes from the
        // friend's death and not from player damage.
        Assert.Equal(20f, Enemy("s6_w1_a").health.currentHealth);
        WaitFor(() => StageTests.Screen == "ak_FailedState", 5);
    }

    [Fact]
    public void TheAllAliveStarReadsWhetherEveryFriendLives()
    {
        EscortWave();
        StarCondConfig allAlive = ak_GameData.Instance.GetStarCond("sc_allalive");
        WaitFor(() => M.WaveManager.GetCurrentWave().SpawnPoints.All(p => p.Mode == SpawnMode.END), 2);
        // The test expects -1 while every friend lives and 999 once one is dead. It first waits
        // for all points to finish spawning, so no friend is still to come.
        Assert.Equal(-1f, allAlive.GetStarTargetValue());
        Enemy("s6_w1_f2").TakeDamage(100f);
        Assert.Equal(999f, allAlive.GetStarTargetValue());
    }

    [Fact]
    public void TheVipIsMarkedAndItsKillPlaysAsTheLastShot()
    {
        EscortWave();
        ak_Enemy vip = Enemy("s6_w1_vip");
        Assert.NotNull(vip.GetComponentInChildren<ak_VipIndicator>());
        Assert.Contains("enemy s6_w1_vip hp 20/20", Run("screen"));
        ShootAt(vip.HeadTrans.position);
        // Checked right after the shot: the VIP's kill is expected to switch play to the last-shot
        // effect state.
        Assert.Equal(ak_PlayingStateEnum.LastShootEffecting, M.playingState);
        WaitFor(() => vip.IsDead() && M.IsPlaying(), 10);
        // Play resumes with s6_w1_a alive, so the VIP kill does not end the wave.
        Assert.False(Enemy("s6_w1_a").IsDead());
    }
}
