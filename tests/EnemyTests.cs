using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void OnScreenEnemiesMoveByTheirStateOffScreenOnesAreNotSteeredAndTheAlienDashLeavesGhosts()
    {
        PlayerController player = Play.Level();
        EnemyWorm offScreen = Play.All<EnemyWorm>()[1];
        offScreen.transform.position = new Vector3(100, 100, 0);
        Rigidbody2D offScreenBody = offScreen.GetComponent<Rigidbody2D>();
        // With no drag and no force a step keeps the velocity exactly, (0.5, 0) × 1/(1 + 0·dt), so
        // any change means the worm was steered.
        offScreenBody.drag = 0;
        offScreenBody.velocity = new Vector2(0.5f, 0);
        MonoBehaviour[] onScreen = { Play.All<EnemyAlienGround>()[0], Play.All<EnemyOctopus>()[0], Play.All<EnemyWorm>()[0] };
        Vector3[] starts = onScreen.Select(e => e.transform.position).ToArray();
        bool ghosts = false;
        // Runs until a ghost has appeared and all three on-screen enemies have moved, giving up
        // after 3600 frames.
        for (int frame = 0; frame < 3600 && !(ghosts && Enumerable.Range(0, 3).All(i => !starts[i].Equals(onScreen[i].transform.position))); frame++)
        {
            Engine.Step(Program.Frame);
            ghosts |= GameObject.Find("GhostingSprite(Clone)") != null;
        }
        Assert.True(ghosts);
        Assert.All(Enumerable.Range(0, 3), i => Assert.NotEqual(starts[i], onScreen[i].transform.position));
        Assert.Equal(new Vector2(0.5f, 0), offScreenBody.velocity);
    }

    [Fact]
    public void PlayerBulletsKillAnEnemyAndExplodeAnObstacleButEnemyShotsDoNoDamage()
    {
        PlayerController player = Play.Level();
        EnemyOctopus octopus = Play.All<EnemyOctopus>().First(e => e.transform.position.x > 0);
        Play.HoldAiming(() => octopus.transform.position, 2, "K");
        Assert.True(octopus.GetComponent<EnemyHealth>().currentHP <= 0);
        Assert.True(octopus.GetComponent<Animator>().parameters.ContainsKey("Dead"));
        Assert.NotNull(GameObject.Find("BloodGreen(Clone)"));
        Assert.Equal(1, EnemyManager.Instance.totalDeadEnemies);

        Obstacle obstacle = Play.All<Obstacle>().First(o => o.transform.position.x > 0);
        Play.HoldAiming(() => obstacle.transform.position, 2, "K");
        Assert.True(obstacle == null);
        Assert.True(Play.Printed("sound: explosion"));
        Assert.NotNull(GameObject.Find("ExplosionParticleSystem(Clone)"));
        Assert.Equal(CameraFollow.Instance.shakeAmountDeadEnemy, CameraFollow.Instance.shakeExplosionAmount);

        EnemyWorm worm = Play.Find<EnemyWorm>();
        // Marked as an enemy shot, the bullet must leave the worm at 3 HP.
        Play.Shoot(worm).isEnemyShot = true;
        Play.Do("wait 0.05");
        Assert.Equal(3, worm.GetComponent<EnemyHealth>().currentHP);
    }

    [Fact]
    public void KillingAllSixStoryEnemiesShowsTheCompletedCanvasOnce()
    {
        Play.Level();
        LevelManager levelManager = Play.Find<LevelManager>();
        // Obstacles are left out; the canvas must stay hidden until the last of the six dies.
        foreach (EnemyHealth enemy in Play.All<EnemyHealth>().Where(e => e.GetComponent<Obstacle>() == null).ToArray())
        {
            Assert.False(levelManager.canvasLevelCompleted.activeSelf);
            for (int i = 0; i < 3; i++) Play.Shoot(enemy);
            Play.Do("wait 0.05");
        }
        Assert.True(levelManager.levelCompleted);
        Assert.True(levelManager.canvasLevelCompleted.activeSelf);
        levelManager.canvasLevelCompleted.SetActive(false);
        Play.Do("wait 0.1");
        Assert.False(levelManager.canvasLevelCompleted.activeSelf);
    }

    [Fact]
    public void CompletionNeedsTheKillsToEqualTheCreatedTotal()
    {
        Play.Level();
        LevelManager levelManager = Play.Find<LevelManager>();
        // Seven kills against six created must not complete the level: it needs equality, not at
        // least; on completion the kills are reset to 0.
        EnemyManager.Instance.totalDeadEnemies = 7;
        Play.Do("wait 0.05");
        Assert.False(levelManager.canvasLevelCompleted.activeSelf);
        EnemyManager.Instance.totalDeadEnemies = 6;
        Play.Do("wait 0.05");
        Assert.True(levelManager.canvasLevelCompleted.activeSelf);
        Assert.Equal(0, EnemyManager.Instance.totalDeadEnemies);
    }

    [Fact]
    public void SurvivalOctopusIsGoneThreeSecondsAfterDeathAndARandomEnemySpawns()
    {
        Play.Level(survival: true);
        EnemyOctopus octopus = Play.Find<EnemyOctopus>();
        for (int i = 0; i < 3; i++) Play.Shoot(octopus);
        Play.Do("wait 0.05");
        // The dead octopus stays until its three seconds are up, so it is counted beside the
        // spawned enemy; survival kills are not totalled.
        Assert.Equal(7, Play.All<EnemyHealth>().Count(e => e.GetComponent<Obstacle>() == null));
        Assert.Equal(0, EnemyManager.Instance.totalDeadEnemies);
        // 2.9 s then 0.1 s brackets the three-second removal.
        Play.Do("wait 2.9");
        Assert.True(octopus != null);
        Play.Do("wait 0.1");
        Assert.True(octopus == null);
    }
}
