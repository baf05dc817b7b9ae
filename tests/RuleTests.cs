/*
 * Checks the rules under the jobs in JobTests: how the logic sum is overridden, scaled and added
 * up, when field of view and hearing miss the player, when a cover counts as available, and how a
 * magazine empties and reloads. Like JobTests, each test gets a fresh instance whose constructor
 * resets the engine and seeds Random with 1. It then builds its scene with Scene and JobTests'
 * helpers, steps Engine and asserts on component fields. WalledCover builds the hidden covers used
 * here and in JobTests.
 */
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    public RuleTests()
    {
        Engine.Reset();
        Random.InitState(1);
    }

    // A cover hidden from the player behind a wall, which the cover's own check sees through its collisionLayer.
    internal static Cover WalledCover(Vector3 position)
    {
        GameObject wall = new GameObject("Wall");
        // The wall stands at 0.6 of the way from the origin to the cover, so for a cover at (0, 0,
        // 8) it sits at (0, 0, 4.8), a 2 by 4 by 2 block on the line to the player.
        wall.transform.position = position * 0.6f;
        wall.transform.localScale = new Vector3(2f, 4f, 2f);
        wall.AddComponent<Collider>();
        Cover cover = Scene.Cover(position).GetComponent<Cover>();
        // OR adds layer 0 to the mask and keeps any layers already in it.
        cover.collisionLayer = cover.collisionLayer | 1;
        return cover;
    }

    [Fact]
    public void OverrideReplacesTheSumThenCowardnessScalesItAndZeroIsDefensive()
    {
        Cheats cheats = JobTests.AlertedPlayer(10f);
        GameObject enemy = JobTests.Enemy(Scene.Enemies(), new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 1f));
        EnemyLogicManager logic = enemy.GetComponent<EnemyLogicManager>();
        Engine.Step();
        // Set after one frame and before the decision at 1 s, so logicPoint comes out as 10 * 0.8
        // = 8.
        logic.cowardness = 0.8f;
        Engine.Run(1f);
        Assert.Equal(8f, logic.logicPoint, 4);
        Assert.True(enemy.GetComponent<EnemyEngegament>().enabled);
        // An override of 0 times 0.8 gives 0, which the next decision treats as defensive and so
        // turns engagement off.
        cheats.customLogicPoint = 0f;
        Engine.Run(1f);
        Assert.Equal(0f, logic.logicPoint);
        Assert.False(enemy.GetComponent<EnemyEngegament>().enabled);
    }

    [Fact]
    public void HurtFarUnseenEnemyUnderDefensiveOrdersWithManyCoversAndReinforcementsSumsNegative()
    {
        GameObject player = Scene.Player();
        player.GetComponent<CharacterMovementScript>().BaseAlerted = true;
        // Two shots of 40 take 80 from the enemy, which gives the hurt enemy's -7.
        GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>().damage = 40;
        EnemyManager manager = Scene.Enemies().GetComponent<EnemyManager>();
        manager.enemyMissionIsOffensive = false;
        manager.recentlyHadReinforcements = true;
        GameObject enemy = JobTests.Enemy(manager.gameObject, new Vector3(0f, 0f, 16f), new Vector3(0f, 0f, 1f));
        // i from 0 to 10 puts eleven covers at x = -10, -8, ..., 10, all at z = 25, many enough
        // for the -5.
        for (int i = 0; i < 11; i++) Scene.Cover(new Vector3(2f * i - 10f, 0f, 25f));
        Input.Press("Fire1");
        Engine.Step();
        Input.Press("Fire1");
        Engine.Step();
        // Taking 80 of the player's 100 leaves him low, which turns the -2 for a healthy player
        // into 2.
        player.GetComponent<Health>().TakeDamage(80);
        Engine.Run(1f);
        EnemyLogicManager logic = enemy.GetComponent<EnemyLogicManager>();
        // Health -7, player health 2, numbers 4 - 4, unseen -3, far -6, many covers -5, orders -3, reinforcements 4.
        Assert.Equal(-18f, logic.logicPoint / logic.cowardness, 3);
        // -7 + 2 + 0 - 3 - 6 - 5 - 3 + 4 = -18, divided by cowardness as in JobTests so its value
        // drops out. A negative sum keeps engagement off.
        Assert.False(enemy.GetComponent<EnemyEngegament>().enabled);
        Assert.Equal(new[] { false, false, false, false, false, false, true, true },
            new[] { logic.Health, logic.BigPlayerHealth, logic.numbers, logic.seePlayer, logic.close, logic.offensiveOrders, logic.hasCover, logic.hadReinforcements });
    }

    [Fact]
    public void FieldOfViewMissesThePlayerOutsideItsRadiusOrAngleOrBehindCover()
    {
        Scene.Player();
        GameObject enemies = Scene.Enemies();
        FieldOfView far = JobTests.Enemy(enemies, new Vector3(0f, 0f, -25f), new Vector3(0f, 0f, 1f)).GetComponent<FieldOfView>();
        FieldOfView away = JobTests.Enemy(enemies, new Vector3(10f, 0f, 0f), new Vector3(1f, 0f, 0f)).GetComponent<FieldOfView>();
        FieldOfView blocked = JobTests.Enemy(enemies, new Vector3(-10f, 0f, 0f), new Vector3(1f, 0f, 0f)).GetComponent<FieldOfView>();
        // far stands 25 away, beyond the radius of 20, and away has its back to the player.
        // blocked faces him with this cover at (-5, 0, 0), halfway between.
        Scene.Cover(new Vector3(-5f, 0f, 0f));
        Engine.Run(0.25f);
        Assert.False(far.canSeePlayer || away.canSeePlayer || blocked.canSeePlayer);
        Assert.Equal(0f, blocked.detectionLevel);
        // Distances are recorded even for a player who is not seen: 25 and 10 here.
        Assert.Equal(new[] { 25f, 10f }, new[] { far.distanceToTarget, away.distanceToTarget });
    }

    [Fact]
    public void LoudNoiseDrainsTheTimerAndOnceQuietItRecoversToItsStart()
    {
        Scene.Player();
        GameObject enemy = JobTests.Enemy(Scene.Enemies(), new Vector3(0f, 0f, -1.5f), new Vector3(0f, 0f, -1f));
        EnemyDetector detector = enemy.GetComponent<EnemyDetector>();
        Input.Press("Fire1");
        Engine.Run(1f);
        // 2 / 1.5 * 0.25 a second, at or above noiseDampener, so no recovery.
        Assert.Equal(5f - 1f / 3f, detector.currentDetectionTime, 2);
        GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>().shotNoise = 1f;
        Input.Press("Fire1");
        Engine.Run(0.1f);
        // At the hearing limit the noise is 0, and the timer recovers 2 a second.
        Assert.Equal(0f, enemy.GetComponent<EnemyHearNoise>().noise);
        Assert.Equal(5f - 1f / 3f + 0.2f, detector.currentDetectionTime, 2);
        Engine.Run(1f);
        float recovered = detector.currentDetectionTime;
        Engine.Run(1f);
        // Recovery stops at the start, at most one frame's step past it.
        Assert.InRange(recovered, 5f, 5.04f);
        // Recovery of 2 a second over a 0.02 s frame is 0.04, hence the bound of 5.04. The second
        // after that leaves the value unchanged.
        Assert.Equal(recovered, detector.currentDetectionTime);
    }

    [Fact]
    public void CoverIsAvailableOnlyWhenTheCameraCannotSeeIt()
    {
        Scene.Player();
        Cover open = Scene.Cover(new Vector3(0f, 0f, 10f)).GetComponent<Cover>();
        // behind lies on the same line from the player as open, 10 further on, so open hides it
        // from the camera.
        Cover behind = Scene.Cover(new Vector3(0f, 0f, 20f)).GetComponent<Cover>();
        Cover walled = WalledCover(new Vector3(10f, 0f, 0f));
        Engine.Run(0.9f);
        // The first check comes after a second.
        Assert.False(walled.availableCover);
        // 0.2 s more passes 1 s, so the check has run: open, in plain sight, stays unavailable
        // while the two hidden covers become available.
        Engine.Run(0.2f);
        Assert.False(open.availableCover);
        Assert.True(behind.availableCover && walled.availableCover);
    }

    [Fact]
    public void MagazineEmptiesThenReloadsOnceAfterReloadTimeAndRecoilDoesNotDrift()
    {
        GameObject player = Scene.Player();
        // Two hits of 50 would kill the player, and GodMode keeps him alive through the 60 hits
        // this test counts.
        player.GetComponent<Cheats>().GodMode = true;
        AudioSource sound = player.GetComponent<AudioSource>();
        GameObject enemy = JobTests.Enemy(Scene.Enemies(), new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, -1f));
        JobTests.RunUntil(() => sound.clipsPlayed == 30, 15f);
        Assert.Equal(30, sound.clipsPlayed);
        // No clip in the next 2.9 s and one by 3.1 s put the reload between those two times after
        // the 30th shot.
        Engine.Run(2.9f);
        Assert.Equal(30, sound.clipsPlayed);
        Engine.Run(0.2f);
        Assert.Equal(31, sound.clipsPlayed);
        // The next magazine holds 30 shots too, and recoil stays within its range of the fire point.
        JobTests.RunUntil(() => sound.clipsPlayed == 60, 7f);
        // 2.9 s more without a 61st clip shows that the second magazine also ended at 30.
        Engine.Run(2.9f);
        Assert.Equal(60, sound.clipsPlayed);
        // Recoil has moved the fire point at least 0.001 from its rest offset but, after 60 shots,
        // no more than 0.3.
        Assert.InRange(Vector3.Distance(JobTests.FirePointOffset(enemy), new Vector3(0f, 0.6f, 0.6f)), 0.001f, 0.3f);
    }
}
