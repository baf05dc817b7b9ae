/*
 * Each test builds a small scene through Scene, steps Engine frame by frame or for a span of
 * seconds, and asserts on public fields of the game's components, on tagged objects and on the
 * clips counted by the player's AudioSource. xUnit makes a new JobTests for every test, so the
 * constructor resets the engine and seeds Random with 1 before each one, which keeps the random
 * sequence the same on every run. The static helpers for placing a facing enemy, alerting the
 * player with an overridden logic sum, stepping until a condition holds and reading the fire point
 * in the enemy's frame are shared with RuleTests. Many expected times count from the logic
 * manager's decision at 1 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, each through a scene laid out as the example lays it.
public class JobTests
{
    public JobTests()
    {
        Engine.Reset();
        Random.InitState(1);
    }

    // An enemy at position looking along forward.
    internal static GameObject Enemy(GameObject enemies, Vector3 position, Vector3 forward)
    {
        GameObject enemy = Scene.Enemy(enemies, position);
        // With Vector3.up as the up direction, a forward with no y part turns the enemy only about
        // the vertical axis, so it stays upright.
        enemy.transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
        return enemy;
    }

    // The player, with the base alerted and the logic manager's sum replaced by the cheat's.
    internal static Cheats AlertedPlayer(float customLogicPoint)
    {
        GameObject player = Scene.Player();
        player.GetComponent<CharacterMovementScript>().BaseAlerted = true;
        Cheats cheats = player.GetComponent<Cheats>();
        // The returned Cheats lets a test change customLogicPoint between decisions, and the tests
        // that use it set cowardness to 1 or 0.8, so the expected logicPoint is this value times
        // that factor.
        cheats.OverrideLogicManager = true;
        cheats.customLogicPoint = customLogicPoint;
        return cheats;
    }

    // Steps frames until done holds, for at most the given seconds.
    internal static void RunUntil(System.Func<bool> done, float seconds)
    {
        // done is checked before every step, so a condition that already holds takes no step at
        // all. The loop gives up without failing after about seconds / FixedStep frames, for
        // example about 150 for 3 s at a 0.02 s step, and leaves the caller's own assertion to
        // report the timeout.
        for (int frame = 0; frame < seconds / Engine.FixedStep && !done(); frame++) Engine.Step();
    }

    [Fact]
    public void PathPatrolWalksTheWaypointsInTurnAndWraps()
    {
        Scene.Player();
        GameObject enemies = Scene.Enemies();
        EnemyPatroler patroler = Scene.Enemy(enemies, new Vector3(30f, 0f, 0f)).GetComponent<EnemyPatroler>();
        patroler.isPathPatrolling = true;
        // The enemy starts at (30, 0, 0), 5 from the first waypoint, and the legs between
        // waypoints are 5, 5 and, from (35, 0, 0) back to (30, 0, 5), about 7.07.
        patroler.target = new[] { Scene.Child(enemies, "Waypoint", new Vector3(30f, 0f, 5f)), Scene.Child(enemies, "Waypoint", new Vector3(35f, 0f, 5f)), Scene.Child(enemies, "Waypoint", new Vector3(35f, 0f, 0f)) };
        List<int> reached = new List<int>();
        for (int frame = 0; frame < 500 && reached.Count < 4; frame++)
        {
            Engine.Step();
            // An index is added only when it differs from the last one added, so the frames spent
            // standing on a waypoint record it once. The loop stops at four entries, which is
            // enough to see the return to index 0 after index 2.
            for (int i = 0; i < 3; i++)
                if (Vector3.Distance(patroler.transform.position, patroler.target[i].transform.position) < 0.01f && (reached.Count == 0 || reached[reached.Count - 1] != i)) reached.Add(i);
        }
        Assert.Equal(new[] { 0, 1, 2, 0 }, reached);
    }

    [Fact]
    public void AreaPatrolWaitsARandomCooldownOnEachArrival()
    {
        Scene.Player();
        GameObject enemy = Scene.Enemy(Scene.Enemies(), new Vector3(2000f, 0f, 2000f));
        enemy.GetComponent<EnemyPatroler>().isAreaPatrolling = true;
        // Any frame with movement closes a wait, so a hop spread over several frames would add
        // waits of 0 and fail the range check below. The test relies on a speed of 20000 to cover
        // each hop in one frame.
        enemy.GetComponent<NavMeshAgent>().speed = 20000f;
        List<int> waits = new List<int>();
        Vector3 last = enemy.transform.position;
        int still = 0;
        for (int frame = 0; frame < 600; frame++)
        {
            Engine.Step();
            if (Vector3.Distance(enemy.transform.position, last) < 0.001f) still++;
            else
            {
                waits.Add(still);
                still = 0;
                last = enemy.transform.position;
            }
        }
        // Each hop lands at a new point; from the second on it waits 1 to 3 seconds there.
        Assert.True(waits.Count >= 4);
        // waits[0] is the frames before the first hop and waits[k] the frames spent at the k-th
        // point, so GetRange(2, ...) starts at the second point. 49 to 151 frames are 1 to 3
        // seconds at 50 frames a second, with one frame of slack at each end. The wait still
        // running at frame 600 is never added.
        Assert.All(waits.GetRange(2, waits.Count - 2), w => Assert.InRange(w, 49, 151));
    }

    [Fact]
    public void SightDrainsTheDetectionTimerUntilThePlayerIsDetected()
    {
        Scene.Player();
        EnemyDetector detector = Enemy(Scene.Enemies(), new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, -1f)).GetComponent<EnemyDetector>();
        // The drain runs from 0.2 s to 0.4 s, so the timer's start of 5 falls by 2 * 0.2 to 4.6,
        // checked to one decimal.
        Engine.Run(0.4f);
        // Seen from 10 of a radius of 20: 2 a second from the first look at 0.2 s.
        Assert.Equal(4.6f, detector.currentDetectionTime, 1);
        Assert.False(detector.playerDetected);
        // At 2 a second the remaining 4.6 runs out after about 2.3 s, inside the 3 s allowed.
        RunUntil(() => detector.playerDetected, 3f);
        Assert.True(detector.playerDetected);
    }

    [Fact]
    public void PlayerShotsAreHeardAndKillTheEnemyWhichIsNoLongerCounted()
    {
        Scene.Player();
        EnemyManager manager = Scene.Enemies().GetComponent<EnemyManager>();
        GameObject enemy = Scene.Enemy(manager.gameObject, new Vector3(0f, 0f, 8f));
        EnemyHearNoise hearing = enemy.GetComponent<EnemyHearNoise>();

        Input.Press("Fire1");
        Engine.Step();
        Assert.Equal(50, enemy.GetComponent<EnemyHealth>().currentHealth);
        Assert.Equal(1f, manager.enemyAmount);
        Input.Press("Fire1");
        Engine.Step();
        Engine.Step();

        // The local enemy is never reassigned, so this holds only through GameObject's overloaded
        // ==, which reports a destroyed object as null. Assert.Null would compare the reference
        // itself.
        Assert.True(enemy == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Corpse"));
        Assert.Equal(0f, manager.enemyAmount);
        // 2 / 8 * 0.25
        Assert.Equal(0.0625f, hearing.noise, 4);
    }

    [Fact]
    public void InvestigationWalksIntoAnAreaAtThePlayerAndDestroysItOnArrival()
    {
        GameObject player = Scene.Player();
        // A blind enemy right behind the player, so only the shot's noise drains its timer, walking
        // its path away from him; the patroler must not take the agent back during the investigation.
        GameObject enemies = Scene.Enemies();
        GameObject enemy = Enemy(enemies, new Vector3(0f, 0f, -1.5f), new Vector3(0f, 0f, -1f));
        enemy.GetComponent<FieldOfView>().radius = 0f;
        enemy.GetComponent<EnemyPatroler>().isPathPatrolling = true;
        enemy.GetComponent<EnemyPatroler>().target = new[] { Scene.Child(enemies, "Waypoint", new Vector3(0f, 0f, -30f)) };
        Input.Press("Fire1");
        RunUntil(() => GameObject.FindWithTag("InvestigationArea") != null, 3f);
        GameObject area = GameObject.FindWithTag("InvestigationArea");
        Assert.True(area != null);
        Assert.Equal(0f, Vector3.Distance(player.transform.position, area.transform.position), 3);
        // A shot at the hearing limit is not heard, so the timer recovers and no new area follows.
        GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>().shotNoise = 1f;
        Input.Press("Fire1");
        RunUntil(() => enemy.GetComponent<EnemyInvestigator>().investigationCompleted, 3f);
        Engine.Step();
        // As with the enemy in the shot test, area is never reassigned, so area == null holds only
        // through the overloaded ==. The second lookup by tag checks that no other area was made.
        Assert.True(area == null && GameObject.FindWithTag("InvestigationArea") == null);
        // x and z within 2.5 of the origin, where the area was and 28.5 short of the waypoint at
        // -30, show that the enemy ended at the area rather than on its path.
        Assert.InRange(enemy.transform.position.x, -2.5f, 2.5f);
        Assert.InRange(enemy.transform.position.z, -2.5f, 2.5f);
    }

    [Fact]
    public void DetectedEnemyDecidesEachSecondAndGeneralSwitchesItsScripts()
    {
        GameObject player = Scene.Player();
        player.GetComponent<CharacterMovementScript>().BaseAlerted = true;
        // Facing +z from (0, 0, 10), the enemy has its back to the player at the origin, which
        // gives the unseen -3 in the sum.
        GameObject enemy = Enemy(Scene.Enemies(), new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 1f));
        EnemyLogicManager logic = enemy.GetComponent<EnemyLogicManager>();
        // 1.1 s covers the decision at 1 s but not a second one at 2 s. Dividing logicPoint by
        // cowardness removes the enemy's own scaling, so the expected 7 - 2 + 0 - 3 + 6 + 5 = 13
        // holds whatever cowardness it has.
        Engine.Run(1.1f);
        // Health 7, player health -2, numbers 4 - 4, unseen -3, close 6, few covers 5.
        Assert.Equal(13f, logic.logicPoint / logic.cowardness, 3);
        Assert.True(enemy.GetComponent<EnemyEngegament>().enabled);
        Assert.False(enemy.GetComponent<EnemyDetector>().enabled || enemy.GetComponent<EnemyInvestigator>().enabled || enemy.GetComponent<EnemyPatroler>().enabled);
        Assert.True(enemy.GetComponent<EnemyCoverManager>().enabled);
        Assert.True(enemy.GetComponent<EnemyShooting>().enabled && enemy.GetComponent<EnemyAlert>().enabled);
        Assert.False(enemy.GetComponent<EnemyLookAtPlayer>().enabled);
        // Shooting is on, but the player is not in sight.
        Assert.Equal(0, player.GetComponent<AudioSource>().clipsPlayed);
        // The flags line up with the sum. Health is true for 7 and BigPlayerHealth true for -2.
        // numbers is false for 4 - 4 = 0 and seePlayer false for -3. close is true for 6, hasCover
        // false for the few covers' 5, and there are no reinforcements.
        Assert.Equal(new[] { true, true, false, false, true, true, false, false },
            new[] { logic.Health, logic.BigPlayerHealth, logic.numbers, logic.seePlayer, logic.close, logic.offensiveOrders, logic.hasCover, logic.hadReinforcements });
    }

    [Fact]
    public void EngagementApproachesForItsTimeThenTheEnemyTakesCover()
    {
        GameObject player = AlertedPlayer(2f).gameObject;
        Cover cover = RuleTests.WalledCover(new Vector3(0f, 0f, 8f));
        GameObject enemy = Enemy(Scene.Enemies(), new Vector3(0f, 0f, -12f), new Vector3(0f, 0f, -1f));
        EnemyEngegament engagement = enemy.GetComponent<EnemyEngegament>();
        // cowardness is set after the first frame and before the decision at 1 s, so that decision
        // scales the override of 2 by 1.
        Engine.Step();
        enemy.GetComponent<EnemyLogicManager>().cowardness = 1f;
        // Engaging for 2 * 1.5 seconds from the decision at 1 s.
        Engine.Run(3.8f);
        // One step plus 3.8 s is about 3.82 s, short of the end at 1 + 2 * 1.5 = 4 s, and the 0.4
        // s that follows passes that end. By then the enemy has closed from 12 to between 4.9 and
        // 5 of the player.
        Assert.InRange(Vector3.Distance(enemy.transform.position, player.transform.position), 4.9f, 5f);
        Assert.False(engagement.finishedEngaging);
        Engine.Run(0.4f);
        Assert.True(engagement.finishedEngaging);
        // Five more seconds give the enemy time to reach the cover at (0, 0, 8), about 13 from
        // where the approach stopped near (0, 0, -5).
        Engine.Run(5f);
        Assert.False(engagement.enabled);
        Assert.True(cover.currentlyInUse && cover.currentUser == enemy);
        Assert.Equal(0f, Vector3.Distance(enemy.transform.position, cover.transform.position), 3);
    }

    [Fact]
    public void EnemiesTakeTheCoverNearestTheirTargetDistanceThatNoOtherHolds()
    {
        GameObject player = AlertedPlayer(-8f).gameObject;
        // near lies 6 from the player at the origin, far 9, spare 18, and outside 60 with no wall,
        // so only the three walled covers can become available.
        Cover near = RuleTests.WalledCover(new Vector3(-6f, 0f, 0f)), far = RuleTests.WalledCover(new Vector3(0f, 0f, 9f));
        Cover spare = RuleTests.WalledCover(new Vector3(18f, 0f, 0f));
        Cover outside = Scene.Cover(new Vector3(60f, 0f, 0f)).GetComponent<Cover>();
        GameObject enemies = Scene.Enemies();
        GameObject first = Enemy(enemies, new Vector3(0f, 0f, -10f), new Vector3(0f, 0f, -1f));
        GameObject second = Enemy(enemies, new Vector3(2f, 0f, -10f), new Vector3(0f, 0f, -1f));
        Engine.Step();
        // As in the engagement test, a cowardness of 1 leaves the override of -8 unscaled at the
        // decision.
        first.GetComponent<EnemyLogicManager>().cowardness = second.GetComponent<EnemyLogicManager>().cowardness = 1f;
        Engine.Run(0.5f);
        Assert.Equal(new[] { 6f, 9f, 100f }, new[] { near.enemyDistancePoint, far.enemyDistancePoint, outside.enemyDistancePoint });
        Assert.True(near.availableCover && far.availableCover);
        Assert.False(outside.availableCover);
        // Defensive with a logicPoint of -8: the first enemy takes the cover 9 from the player,
        // the second skips it and takes the one at 6.
        Engine.Run(6f);
        Assert.True(far.currentUser == first && near.currentUser == second);
        Assert.Equal(0f, Vector3.Distance(first.transform.position, far.transform.position), 3);
        Assert.Equal(0f, Vector3.Distance(second.transform.position, near.transform.position), 3);
        // The player steps aside and sees the far cover: the first enemy leaves it, for the spare
        // one now 12 from him, and frees it.
        player.transform.position = new Vector3(6f, 0f, 0f);
        // From (6, 0, 0) the far cover lies about 10.8 away, and its wall at (0, 0, 5.4) sits
        // about 2.4 off the line of sight. spare and near both lie 12 away, and near stays with
        // the second enemy, so the first enemy takes spare.
        Engine.Run(8f);
        Assert.True(spare.currentUser == first && near.currentUser == second);
        Assert.False(far.currentlyInUse);
        Assert.Equal(0f, Vector3.Distance(first.transform.position, spare.transform.position), 3);
    }

    // Where the fire point stands in its enemy's own frame.
    internal static Vector3 FirePointOffset(GameObject enemy)
    {
        // Inverse undoes the enemy's rotation, so the result does not depend on which way the
        // enemy faces and can be compared with the fixed rest offset (0, 0.6, 0.6).
        return Quaternion.Inverse(enemy.transform.rotation) * (enemy.GetComponent<EnemyShooting>().firePoint.position - enemy.transform.position);
    }

    [Fact]
    public void DetectedEnemyShootsTheSeenPlayerUntilHeIsDead()
    {
        GameObject player = Scene.Player();
        Health health = player.GetComponent<Health>();
        AudioSource sound = player.GetComponent<AudioSource>();
        GameObject enemy = Enemy(Scene.Enemies(), new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, -1f));
        RunUntil(() => sound.clipsPlayed > 0, 6f);
        // One hit takes the player from 100 to 50 by the time the first clip plays.
        Assert.Equal(50, health.currentHealth);
        Assert.Equal(100f, GameObject.FindWithTag("Bullet").GetComponent<Rigidbody>().velocity.magnitude, 2);
        // The fire point has left its rest offset after the first shot, which is the recoil that
        // the cheat test turns off.
        Assert.NotEqual(0f, Vector3.Distance(FirePointOffset(enemy), new Vector3(0f, 0.6f, 0.6f)));
        Engine.Run(2f);
        // Two hits of 50 leave 0, and the count staying at 2 over these 2 s shows that no further
        // clip plays once the player is dead.
        Assert.Equal(0, health.currentHealth);
        Assert.Equal(2, sound.clipsPlayed);
    }

    [Fact]
    public void EnemyTurnsTowardTheSeenPlayerByLookingSpeedAFrame()
    {
        GameObject player = Scene.Player();
        // The player 30 degrees off the enemy's forward.
        GameObject enemy = Enemy(Scene.Enemies(), new Vector3(0f, 0f, 10f), new Vector3(0.5f, 0f, -0.866f));
        // Off gives the degrees between the enemy's forward and its direction to the player. At
        // the start, (0.5, 0, -0.866) against (0, 0, -1) gives a dot of 0.866, the cosine of 30
        // degrees.
        float Off() => Vector3.Angle(enemy.transform.forward, player.transform.position - enemy.transform.position);
        Engine.Run(0.3f);
        float before = Off();
        // After 0.3 s the turn has begun but not ended, so the next single step can be measured in
        // full.
        Assert.InRange(before, 6f, 25f);
        Engine.Step();
        // One frame closes 5 degrees, checked to one decimal, which is the per-frame looking speed
        // the test names.
        Assert.Equal(before - 5f, Off(), 1);
        Engine.Run(0.06f);
        Assert.True(Off() < 0.5f);
    }

    [Fact]
    public void AlertRampsTheLightThenAlertsTheBaseForEveryEnemy()
    {
        GameObject player = Scene.Player();
        GameObject enemies = Scene.Enemies();
        GameObject spotter = Enemy(enemies, new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, -1f));
        // The second enemy stands 25 behind the player with its back to him, beyond the radius of
        // 20, so it can only learn of him through the base alert.
        EnemyDetector other = Enemy(enemies, new Vector3(0f, 0f, -25f), new Vector3(0f, 0f, -1f)).GetComponent<EnemyDetector>();
        RunUntil(() => spotter.GetComponent<EnemyDetector>().playerDetected, 4f);
        Engine.Run(3f);
        // alertTime 5 with 2 seconds left.
        Assert.Equal(0.6f, spotter.GetComponent<EnemyAlert>().detectionLight.GetComponent<Light>().intensity, 2);
        // 0.6 is 3 of the 5 alert seconds passed, and until all 5 end neither the base nor the far
        // enemy is alerted.
        Assert.False(player.GetComponent<CharacterMovementScript>().BaseAlerted || other.playerDetected);
        // 2.1 s more takes the alert past its 5 s.
        Engine.Run(2.1f);
        Assert.True(player.GetComponent<CharacterMovementScript>().BaseAlerted);
        Assert.True(other.playerDetected);
    }

    [Fact]
    public void CheatsSwitchTimeGodModeDebugAmmoAndRecoil()
    {
        GameObject player = Scene.Player();
        GameObject enemy = Enemy(Scene.Enemies(), new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, -1f));
        Cheats cheats = player.GetComponent<Cheats>();
        PlayerCamera gun = GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>();
        cheats.timeScale = 2f;
        cheats.GodMode = cheats.EnemyDebugMod = cheats.InfiniteAmmo = cheats.DebugMode = cheats.EnemiesNoRecoil = true;
        Engine.Step();
        // A time scale of 2 doubles the 0.02 s step to 0.04.
        Assert.Equal(0.04f, Time.deltaTime, 5);
        Assert.True(enemy.transform.Find("Canvas").gameObject.activeSelf && cheats.graphy.activeSelf);
        Input.Press("Fire1");
        Engine.Step();
        // With InfiniteAmmo a shot leaves the magazine at 30; the same shot at the end, with the
        // switch off, takes it to 29.
        Assert.Equal(30, gun.ammoInMagazine);
        // The enemy spots the player and shoots him without recoil or harm.
        RunUntil(() => player.GetComponent<AudioSource>().clipsPlayed >= 3, 6f);
        // Three hits of 50 would kill an unprotected player, so health at 100 shows GodMode at
        // work. The fire point at its rest offset, to four decimals, shows EnemiesNoRecoil at
        // work.
        Assert.Equal(3, player.GetComponent<AudioSource>().clipsPlayed);
        Assert.Equal(100, player.GetComponent<Health>().currentHealth);
        Assert.Equal(0f, Vector3.Distance(FirePointOffset(enemy), new Vector3(0f, 0.6f, 0.6f)), 4);
        // GodMode and EnemiesNoRecoil stay on; only the other three switches are turned off.
        cheats.EnemyDebugMod = cheats.InfiniteAmmo = cheats.DebugMode = false;
        Input.Press("Fire1");
        Engine.Step();
        Assert.False(enemy.transform.Find("Canvas").gameObject.activeSelf || cheats.graphy.activeSelf);
        Assert.Equal(29, gun.ammoInMagazine);
    }

    [Fact]
    public void MissionButtonLoadsBuildIndexTwo()
    {
        // lastLoadedBuildIndex holds the index passed to the last LoadScene call, so 2 is the
        // index Mission1 asked for.
        new GameObject("Button").AddComponent<MissionOneScript>().Mission1();
        Assert.Equal(2, SceneManager.lastLoadedBuildIndex);
    }
}
