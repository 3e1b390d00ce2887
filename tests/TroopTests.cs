/*
 * Plays stage 7, whose waves bring new kinds of troop, and checks the defend button where a wave
 * gives defending points. It builds on StageTests' helpers: ClearTo plays through earlier waves
 * with Down, which handles both enemies with a head and ones without. The static properties fetch
 * the player, its health, its move controller and any live grenade anew on each read, so they
 * follow the current scene. The rule tests at the end use Harmless so that only the damage under
 * test reaches the player.
 */
using System;
using System.IO;
using System.Linq;
using ArcheryHost;
using LitJson;
using UnityEngine;
using Xunit;
using static StageTests;
using Object = UnityEngine.Object;

// Stage 7's troops (diver, drone, grenadier, archer) and the defend skill with the waves' defending points.
public class TroopTests
{
    static ak_Player Player { get { return M.player.GetComponent<ak_Player>(); } }
    static float Hp { get { return Player.playerHealth.currentHealth; } }
    static ak_PlayerMoveController Move { get { return M.player.GetComponent<ak_PlayerMoveController>(); } }
    /// <summary>
    /// Null when no grenade is in the scene, so waiting for null waits for the grenade to be gone.
    /// </summary>
    static ak_Grenade Grenade { get { return (ak_Grenade)Object.FindObjectOfType(typeof(ak_Grenade)); } }

    static float Away(Vector3 spot)
    {
        Vector3 d = M.player.transform.position - spot;
        // Distance on the ground plane only; height is ignored.
        return new Vector2(d.x, d.z).magnitude;
    }

    // Shoots an enemy's head until it is down; a bobbing drone at the middle of its bob as it turns at the top or bottom,
    // so that it is back across the line when the arrow comes.
    static void Down(ak_Enemy e)
    {
        for (int shot = 0; shot < 8 && !e.IsDead(); shot++)
        {
            if (e.HeadTrans != null)
            {
                ShootAt(e.HeadTrans.position);
                continue;
            }
            // Starting at NaN makes the first comparison false, so at least two samples 0.1 s
            // apart are needed. Less than 0.02 m of change between samples marks the turn at the
            // top or bottom.
            float y = float.NaN;
            WaitFor(() => { float last = y; y = e.transform.position.y; return Mathf.Abs(y - last) < 0.02f; }, 8);
            // Aims at the drone's configured spawn position instead of its current one.
            ShootAt(new ak_Vector3(e.SpawnItemConfig.spawn_position).ToVector3());
        }
        Assert.True(e.IsDead());
    }

    // Plays the waves before this one.
    static void ClearTo(int wave)
    {
        for (int w = 0; w < wave; w++)
        {
            WaitFor(() => M.WaveManager.CurrentWaveIndex() == w && M.IsPlaying());
            foreach (ak_Enemy e in M.WaveManager.GetCurrentWaveEnemies())
            {
                // Waits for each enemy to be active before shooting, since some appear later in
                // the wave.
                WaitFor(() => e.gameObject.activeInHierarchy);
                Down(e);
            }
        }
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == wave && M.IsPlaying());
    }

    static void Harmless()
    {
        // Only weapons present at the call are changed; enemies spawned later keep their own hit
        // rate.
        foreach (ak_EnemyWeapon w in Object.FindObjectsOfType(typeof(ak_EnemyWeapon))) w.HitRate = 0;
    }

    [Fact]
    public void TheDiverAndTheBobbingDroneGoDownToArrows()
    {
        Start("stage7");
        ak_Enemy[] troops = M.WaveManager.GetCurrentWaveEnemies().ToArray();
        ak_Enemy diver = troops.First(e => e.GetComponent<ak_SimpleDiverAI>() != null), drone = troops.First(e => e.GetComponent<ak_wurenji>() != null);
        WaitFor(() => drone.gameObject.activeInHierarchy);
        float y = drone.transform.position.y;
        Game.Wait(0.5f);
        Assert.NotEqual(y, drone.transform.position.y);
        // The diver is expected to have its NavMeshAgent disabled.
        Assert.False(diver.GetComponent<NavMeshAgent>().enabled);
        Assert.Contains("enemy s7_w0_drone hp 20/20", Run("screen"));
        Down(diver);
        Down(drone);
        WaitFor(() => M.WaveManager.CurrentWaveIndex() == 1);
    }

    [Fact]
    public void GrenadesLandOnThePlayerAndTheWavesSidestepDodgesThem()
    {
        Start("stage7");
        ClearTo(1);
        float hp = Hp;
        WaitFor(() => Grenade != null, 10);
        Assert.Contains("grenade in flight", Run("screen"));
        WaitFor(() => Grenade == null, 5);
        // The first grenade lands for 20. Health is then read again after the dodged one to show
        // it cost nothing more.
        Assert.Equal(hp - 20f, Hp);
        WaitFor(() => Grenade != null, 10);
        Vector3 spot = M.player.transform.position;
        Run("click gaming_ack_icon");
        // The defend button sidesteps the player 5 m, checked within 0.2. After the dodge the
        // player is back on the spot.
        Assert.Equal(5f, Away(spot), 0.2f);
        WaitFor(() => Grenade == null, 5);
        Assert.Equal(hp - 20f, Hp);
        WaitFor(() => !Move.Dodging, 5);
        Assert.True(Away(spot) < 0.2f);
    }

    [Fact]
    public void TheArcherHopsShootsAndHidesAndDefendWalksTheWavesPointsInTurn()
    {
        Start("stage7");
        ClearTo(2);
        ak_Enemy archer = Alive()[0];
        WaitFor(() => Run("screen").Contains(", running"), 10);
        WaitFor(() => Run("screen").Contains(", shooting"), 10);
        float hp = Hp;
        // The archer's shot is expected to take exactly 10 within 2 s.
        WaitFor(() => Hp == hp - 10f, 2);
        WaitFor(() => !archer.IsInView(), 3);
        // While hidden, the archer is absent from the screen dump. It is expected to reappear
        // standing on one of its way points.
        Assert.DoesNotContain("s7_w2_archer", Run("screen"));
        WaitFor(() => archer.IsInView(), 3);
        Assert.Contains(archer.GetComponent<ak_ArcherController>().WayPoints, p => Vector3.Distance(p.position, archer.transform.position) < 0.5f);
        Vector3 spot = M.player.transform.position;
        // Each press is expected to move the player to the next defending point in turn: 4 m one
        // way along z, 4 m the other way, then back. The 2.5 s wait comes between presses.
        foreach (float left in new[] { 4f, -4f, 4f })
        {
            Run("click gaming_ack_icon");
            WaitFor(() => !Move.IsMoving());
            Assert.Equal(spot.z + left, M.player.transform.position.z, 0.2f);
            Game.Wait(2.5f);
        }
    }

    [Fact]
    public void AnArcherWithOneWayPointHopsThereAndShoots()
    {
        Start("stage7");
        ak_Enemy archer = Enemy("s7_w2_archer");
        // Replaces the archer's way points with a single one before wave 2 starts.
        archer.GetComponent<ak_ArcherController>().InitAI(JsonMapper.ToObject("{\"way_points\":{\"0\":\"V26000,0,4996000\"}}"), archer.transform.parent);
        ClearTo(2);
        WaitFor(() => Run("screen").Contains(", shooting"), 15);
        // The archer is expected within 0.5 m of (26, 0, 4996).
        Assert.True(Vector3.Distance(new Vector3(26, 0, 4996), archer.transform.position) < 0.5f);
    }

    // Rules

    // Throws a 20-damage grenade from 20 m ahead, steps the player `side` m aside while it flies, and returns the damage taken.
    static float Throw(float side)
    {
        Transform p = M.player.transform;
        float hp = Hp;
        // Placed 20 m ahead and 1.2 m up. The step aside comes 0.1 s later, while it is in flight.
        var g = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Enemys/Grenade"), p.position + p.forward * 20f + Vector3.up * 1.2f, Quaternion.identity);
        g.GetComponent<ak_Grenade>().SetDamage(20f);
        Game.Wait(0.1f);
        Vector3 spot = p.position;
        p.position += p.right * side;
        // The player's position is restored after the grenade is destroyed, so later throws start
        // from the same spot.
        WaitFor(() => g == null, 5);
        p.position = spot;
        return hp - Hp;
    }

    [Fact]
    public void AGrenadeDealsItsDamageOnThePlayerAndEightyPercentAroundWhereItLands()
    {
        Start("stage7");
        Harmless();
        Assert.Equal(20f, Throw(0f));
        // 20 on the player, 16 (80%) at 2 m aside, 0 at 4 m.
        Assert.Equal(16f, Throw(2f));
        Assert.Equal(0f, Throw(4f));
    }

    [Fact]
    public void ACriticalHitThatKillsAnEnemyWithoutAIEndsLikeAnyHit()
    {
        Start("stage7");
        Harmless();
        ak_Enemy drone = M.WaveManager.GetCurrentWaveEnemies().First(e => e.GetComponent<ak_wurenji>() != null);
        WaitFor(() => drone.gameObject.activeInHierarchy);
        // Sets normal_crt to 1 on the normal arrow's upgrade, before the drone is downed.
        M.ArrowUpgrades[ArrowType.NormalShot].normal_crt = 1f;
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Game output is captured while the drone goes down, and Console.Out is restored in
        // finally. The log must not contain "Exception".
        Console.SetOut(log);
        try { Down(drone); }
        finally { Console.SetOut(stdout); }
        Assert.False(drone.gameObject.activeInHierarchy);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void ASidestepMovesThePlayerThereAndBackButShieldsNothingUnlikeACrouch()
    {
        Start("stage7");
        Harmless();
        Vector3 spot = M.player.transform.position;
        var point = new GameObject("side").transform;
        point.position = spot + M.player.transform.right * 3f;
        // Gives two defending points: one 3 m to the player's right, and the wave's facing
        // direction.
        Move.SetDefendingPoints(new[] { point, M.WaveManager.GetCurrentWave().FacingDirection });
        Move.Defend();
        Game.Wait(0.5f);
        Assert.Equal(3f, Away(spot), 0.2f);
        Assert.False(Player.IsDefending());
        // Unlike a crouch, the sidestep leaves the player not defending and able to shoot. Damage
        // of 10 is taken in full.
        Assert.True(M.CanShoot());
        float hp = Hp;
        Player.TakeDamage(10f);
        Assert.Equal(hp - 10f, Hp);
        WaitFor(() => !Move.Dodging, 5);
        Assert.True(Away(spot) < 0.2f);
    }
}
