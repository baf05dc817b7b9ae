using UnityEngine;
using Xunit;

// The stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, each through a scene laid out as the example lays it.
public class JobTests
{
    public JobTests()
    {
        Engine.Reset();
    }

    [Fact]
    public void PlayerShotsAreHeardAndKillTheEnemy()
    {
        Scene.Player();
        GameObject enemy = Scene.Enemy(Scene.Enemies(), new Vector3(0f, 0f, 8f));
        EnemyHearNoise hearing = enemy.GetComponent<EnemyHearNoise>();

        Input.Press("Fire1");
        Engine.Step();
        Assert.Equal(50, enemy.GetComponent<EnemyHealth>().currentHealth);
        Input.Press("Fire1");
        Engine.Step();

        Assert.True(enemy == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Corpse"));
        // 2 / 8 * 0.25
        Assert.Equal(0.0625f, hearing.noise, 4);
    }
}
