/*
 * Each test starts stage8, drives it with WaitFor, Game.Wait, ShootAt and screen commands, and
 * checks enemies, waves, cameras and UI. SkipTo and Drum are the shared helpers: SkipTo clears
 * waves by force until a chosen wave index is current, and Drum finds the oil drum item of wave
 * index 3. Tests that change an enemy's events or an AI flag do so after Start and before SkipTo,
 * so the change is in place when that wave plays. Positions are checked against small tolerances
 * such as 0.3 units, and waits carry upper limits.
 */
using ArcheryHost;
using LitJson;
using UnityEngine;
using Xunit;
using static StageTests;
using Object = UnityEngine.Object;

// Stage 8 (RC9_fort_01): elites, the patrols' event lists, the boss close-up and bar, the oil drum, the breath skill.
public class FortressTests
{
    // Kills each wave's enemies as they come (while playing) until the given wave starts.
    static void SkipTo(int wave)
    {
        // Damage is dealt only while playing, so interludes such as the boss close-up are waited
        // out; 100 per check is more than the 40 hp of the first wave's elite.
        WaitFor(() =>
        {
            if (M.IsPlaying()) foreach (ak_Enemy e in Alive()) e.TakeDamage(100f);
            return M.WaveManager.CurrentWaveIndex() == wave;
        });
    }

    /// <summary>
    /// Index 3 is the wave that SkipTo(3) reaches in the oil drum test, and the drum is that wave's
    /// first item.
    /// </summary>
    static ak_OilDrum Drum()
    {
        return M.WaveManager.Waves[3].ItemManager.Items[0].GetComponent<ak_OilDrum>();
    }

    [Fact]
    public void EliteHasEliteHealthAndItsKillCountsForTheEliteAchievement()
    {
        Start("stage8");
        // Wave 0 brings two enemies; s8_w0_e1 is listed with 40/40 hp and the elite tag.
        WaitFor(() => Alive().Length == 2);
        Assert.Matches("enemy s8_w0_e1 hp 40/40 .*, elite\n", Run("screen"));
        ak_Enemy elite = Enemy("s8_w0_e1");
        // One head shot is not enough for the elite; the second kills it and adds one to the elite
        // kill total.
        ShootAt(elite.HeadTrans.position);
        Assert.False(elite.IsDead());
        ShootAt(elite.HeadTrans.position);
        Assert.True(elite.IsDead());
        Assert.Equal(1, GameContext.Instance.achv_elite_kill_total);
    }

    [Fact]
    public void PatrolsWalkAndSideStepBetweenTheirAttacks()
    {
        Start("stage8");
        // Wave 0 is cleared to reach the patrol wave with the walker and the two side-steppers.
        SkipTo(1);
        WaitFor(() => Alive().Length == 3);
        ak_Enemy walker = Enemy("s8_w1_walk"), left = Enemy("s8_w1_left"), right = Enemy("s8_w1_right");
        var ai = walker.GetComponent<ak_TriggeredAI>();
        // The walker moves at nav speed 1 and, within 6, switches to Attack near (24, 0, 4998).
        WaitFor(() => ai.currentEnum == CharacterStateEnum.Walk);
        Assert.Equal(1f, ai.nav.speed);
        WaitFor(() => ai.currentEnum == CharacterStateEnum.Attack, 6);
        Assert.True(Vector3.Distance(new Vector3(24, 0, 4998), walker.transform.position) < 0.3f);
        // Each side-stepper faces the player (-x), so its left is -z and its right +z.
        Assert.Equal(CharacterStateEnum.Attack, right.GetComponent<ak_TriggeredAI>().currentEnum);
        // The left one must end near z 5001 and the right one near z 4999, each within 0.3, before
        // left is back to Attack within 2.
        WaitFor(() => Mathf.Abs(left.transform.position.z - 5001) < 0.3f && Mathf.Abs(right.transform.position.z - 4999) < 0.3f, 6);
        WaitFor(() => left.GetComponent<ak_TriggeredAI>().currentEnum == CharacterStateEnum.Attack, 2);
    }

    [Fact]
    public void APatrolsSubListRunsToItsEndAndThenTheNextEvent()
    {
        Start("stage8");
        ak_Enemy walker = Enemy("s8_w1_walk");
        // The walker's events are replaced before its wave begins: event 0 holds a one-item
        // sub-list that does not loop, and event 1 comes after it.
        ak_AIEventsAgent.initEnemyWithEvents(walker, JsonMapper.ToObject("{\"events\":{\"0\":{\"type\":4,\"duration\":0,\"move_target\":\"\"," +
            "\"subevents\":{\"0\":{\"type\":0,\"duration\":1,\"move_target\":\"\"}},\"is_loop\":0},\"1\":{\"type\":8,\"duration\":0,\"move_target\":\"V24000,0,4998000\"}}}"));
        SkipTo(1);
        // Reaching (24, 0, 4998) within 10 shows that the sub-list ran to its end and handed over
        // to the next event.
        WaitFor(() => Vector3.Distance(new Vector3(24, 0, 4998), walker.transform.position) < 0.3f, 10);
    }

    [Fact]
    public void AnExportedPatrolLoadsBackWithASubListLeftEmpty()
    {
        Start("stage8");
        ak_Enemy walker = Enemy("s8_w1_walk");
        // Events[1] becomes a SubEvents event with null lists; exporting to JSON and generating a
        // copy under the same parent must still give the four event types in order.
        walker.GetComponent<ak_AIEventsAgent>().Events[1] = new ak_EntityEvent(EntityEventType.SubEvents, 0, null, null);
        ak_Enemy copy = ak_Enemy.Generate(JsonMapper.ToObject(walker.ExportAsJson().ToJson()), 0, walker.transform.parent);
        Assert.Equal(new[] { EntityEventType.Walk, EntityEventType.SubEvents, EntityEventType.Walk, EntityEventType.Attack },
            System.Array.ConvertAll(copy.GetComponent<ak_AIEventsAgent>().Events, e => e.Type));
    }

    [Fact]
    public void ALoopingSideStepperKeepsOnePatrolThatEndsWhenItFightsBack()
    {
        Start("stage8");
        ak_Enemy left = Enemy("s8_w1_left");
        // Looping is set before the wave starts, so the side-stepper patrols from its first event.
        left.GetComponent<ak_AIEventsAgent>().IsEventsLoop = true;
        SkipTo(1);
        WaitFor(() => Alive().Length == 3);
        Game.Wait(8f);
        // After 8 of patrolling it stays within z 5000.7 to 5004.3, so the loop repeats one
        // patrol.
        Assert.InRange(left.transform.position.z, 5000.7f, 5004.3f);
        var ai = left.GetComponent<ak_TriggeredAI>();
        WaitFor(() => ai.currentEnum == CharacterStateEnum.Move, 5);
        WaitFor(() => ai.currentEnum == CharacterStateEnum.Attack, 3);
        // With fight-back on, a hit ends the patrol: the enemy then moves less than 0.05 over the
        // next 4.
        ai.ShouldFightBackWhileHit = true;
        ai.HittedEffect();
        Vector3 spot = left.transform.position;
        Game.Wait(4f);
        Assert.True(Vector3.Distance(spot, left.transform.position) < 0.05f);
    }

    [Fact]
    public void BossWaveOpensWithACloseUpThenPlaysAndHitsFeedTheBossBar()
    {
        Start("stage8");
        SkipTo(2);
        // The boss wave opens with an interlude before play.
        WaitFor(() => M.IsOnInterlude());
        var closeUp = (ak_CloseUpCamera)Object.FindObjectOfType(typeof(ak_CloseUpCamera));
        Transform aim = M.GetBoss().AimPoint;
        // A wall just behind the boss does not pull the camera off its goal in front.
        new GameObject("wall").AddComponent<BoxCollider>().transform.position = aim.TransformPoint(0f, 0f, -1.5f);
        Game.Wait(1f);
        Assert.True(aim.InverseTransformPoint(closeUp.transform.position).z > 2f);
        Assert.True(closeUp.gameObject.activeInHierarchy);
        // During the close-up Camera.main is null, shooting is off, and the screen shows a full
        // boss bar.
        Assert.Null(Camera.main);
        Assert.False(M.CanShoot());
        Assert.Contains("boss bar 100%\nclose-up camera on the boss", Run("screen"));
        // Once play resumes within 10, the close-up is off and Camera.main is back; one shot at
        // the aim point lowers the bar, which must match the boss's health percentage.
        WaitFor(() => M.IsPlaying(), 10);
        Assert.False(closeUp.gameObject.activeInHierarchy);
        Assert.NotNull(Camera.main);
        ak_Enemy boss = M.GetBoss();
        ShootAt(boss.AimPoint.position);
        var bar = ak_PlayingUIManager.Instance.EliteEnemyHpBar.GetComponent<ak_UIHpBar>();
        Assert.True(bar.percent < 1f);
        Assert.Equal(boss.health.GetHpPercentage(), bar.percent);
    }

    [Fact]
    public void ShotOilDrumKillsTheSquadInALastShotAndEndsTheStage()
    {
        Start("stage8");
        SkipTo(3);
        // On wave index 3 two enemies are alive and the elite bar is hidden.
        WaitFor(() => M.IsPlaying() && Alive().Length == 2);
        Assert.False(ak_PlayingUIManager.Instance.EliteEnemyHpBar.activeSelf);
        ak_OilDrum drum = Drum();
        Assert.True(drum.CanKillAllAliveEnemies());
        // The collider's center is in the drum's local space, so TransformPoint gives the world
        // point to shoot at.
        ShootAt(drum.transform.TransformPoint(drum.GetComponent<BoxCollider>().center));
        // A shot that kills everyone switches to LastShootEffecting; within 10 all are dead, the
        // drum is inactive and group_4_killed is 2, and within 20 the stage ends on a level-up
        // dialog or the complete screen.
        Assert.Equal(ak_PlayingStateEnum.LastShootEffecting, M.playingState);
        WaitFor(() => Alive().Length == 0, 10);
        Assert.False(drum.gameObject.activeSelf);
        Assert.Equal(2, GameContext.Instance.GetKv<int>("group_4_killed"));
        WaitFor(() => StageTests.Screen == "ak_LevelUpDialog" || StageTests.Screen == "ak_CompleteState", 20);
    }

    [Fact]
    public void BreathSkillSlowsTimeAndShowsTheBreathingEffectForItsDuration()
    {
        Start("stage8");
        // Clicking the skill icon sets timeScale to 0.3 and shows the effect; after 5 it is back
        // to 1 and the effect is gone.
        Run("click gaming_ack_icon");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Contains("breathing effect on, time scale 0.3", Run("screen"));
        Game.Wait(5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("breathing effect", Run("screen"));
    }

    // Rules

    [Fact]
    public void OilDrumHurtsOnlyTheEnemiesInItsRadiusOnceAndItsKillsCount()
    {
        Start("stage8");
        WaitFor(() => Alive().Length == 2);
        ak_Enemy near = Enemy("s8_w0_e1"), far = Enemy("s8_w0_e2");
        ak_OilDrum drum = Drum();
        // With the drum 2 from the near enemy the radius decides: 3 reaches only that enemy for 1
        // kill, and 10 reaches both for 2.
        drum.transform.position = near.transform.position + new Vector3(0, 0, -2);
        drum.ExplosionRadius = 3f;
        Assert.Equal(1, drum.CalcKillCount());
        Assert.False(drum.CanKillAllAliveEnemies());
        drum.ExplosionRadius = 10f;
        Assert.Equal(2, drum.CalcKillCount());
        Assert.True(drum.CanKillAllAliveEnemies());
        drum.ExplosionRadius = 3f;
        // OnHit with null explodes the drum at radius 3: near dies, far keeps all its 40 hp, and
        // group_1_killed counts 1.
        drum.OnHit(null);
        Assert.True(near.IsDead());
        Assert.Equal(40f, far.health.currentHealth);
        Assert.Equal(1, GameContext.Instance.GetKv<int>("group_1_killed"));
        // Moving far onto the drum and hitting it again does no damage, so the drum explodes only
        // once.
        far.transform.position = drum.transform.position;
        drum.OnHit(null);
        Assert.Equal(40f, far.health.currentHealth);
    }
}
