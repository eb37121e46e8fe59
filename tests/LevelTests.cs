using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void PauseStopsTimeNavigatesWithWrapAndContinuesOrLeavesForTheMenu()
    {
        PlayerController player = Play.Level();
        MenuManager menu = MenuManager.Instance;
        Play.Do("press P");
        Assert.True(menu.canvasMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Time is stopped, so holding D must not move the player.
        Vector3 at = player.transform.position;
        Play.Do("hold D 0.2");
        Assert.Equal(at, player.transform.position);
        Button[] buttons = menu.buttonsNavigation;
        Assert.True(buttons[1].highlighted && !buttons[0].highlighted);
        // From button 1, two Up presses reach button 2, so Up wraps past 0; Down from 2 then wraps
        // to 0.
        Play.Do("press UpArrow", "press UpArrow");
        Assert.True(buttons[2].highlighted && !buttons[0].highlighted);
        Play.Do("press DownArrow");
        Assert.True(buttons[0].highlighted && !buttons[2].highlighted);
        Play.Do("press Return");
        Assert.False(menu.canvasMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Play.Do("press P", "press DownArrow", "press Return");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        // Leaving for the menu must restore time, and the level's player and crosshair must be
        // gone.
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Play.All<PlayerController>());
        Assert.Null(GameObject.Find("Crosshair"));
    }

    [Fact]
    public void QuitInThePauseMenuEndsTheGame()
    {
        Play.Level();
        Play.Do("press P", "press UpArrow", "press Return");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MobilePauseZoneTogglesThePause()
    {
        Play.Level(mobile: true);
        Play.Do("tap 5");
        Assert.True(MenuManager.Instance.canvasMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Play.Do("tap 5");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraZoomsFollowsThePlayerAndShakesOnShots()
    {
        PlayerController player = Play.Level();
        Camera camera = Camera.main;
        Assert.True(camera.orthographicSize > 10);
        Play.Do("hold D 0.5", "wait 2");
        // The zoom starts wider than 10 and settles on the PC size within the 2.5 s; both checks
        // compare to two decimals, with the camera ending 0.1 off the player's x.
        Assert.Equal(GameManager.Instance.orthographicSizePC, camera.orthographicSize, 2);
        Assert.Equal(0.1f, Mathf.Abs(camera.transform.position.x - player.transform.position.x), 2);
        Play.Do("press K");
        Assert.True(CameraFollow.Instance.shakeBullet);
        Assert.Equal(CameraFollow.Instance.shakeAmountBulletRevolver, CameraFollow.Instance.shakeBulletAmount);
        Play.Do("wait 0.1");
        Assert.False(CameraFollow.Instance.shakeBullet);
    }

    [Fact]
    public void SerializeViewCarriesHealthAndTheCreatedTotalToAnotherCopy()
    {
        PlayerController player = Play.Level();
        PlayerController copy = PhotonNetwork.Instantiate("PlayerSoldier", new Vector3(3, 3, 0), Quaternion.identity, 0).GetComponent<PlayerController>();
        // Health is sent as text; 10 − 3 = 7 must reach the copy and its label.
        copy.photonView.RPC("InstantiatePlayerHealth", PhotonTargets.All, "10");
        player.DealDamage(3);
        player.photonView.SerializeTo(copy.photonView);
        Assert.Equal(7, copy.health);
        Assert.Equal("7", Play.All<PlayerTextFollow>().Single(t => t.playerController == copy).textToShow);

        EnemyManager first = EnemyManager.Instance;
        EnemyManager second = ((GameObject)Object.Instantiate(first.gameObject)).GetComponent<EnemyManager>();
        first.totalCreatedEnemies = 9;
        first.photonView.SerializeTo(second.photonView);
        Assert.Equal(9, second.totalCreatedEnemies);
    }

    [Fact]
    public void PoolsHandOutInactiveObjectsAndGrowAndTheExplosionLightGoesAfterHalfASecond()
    {
        Play.Level();
        List<GameObject> handed = new List<GameObject>();
        for (int i = 0; i < 20; i++)
        {
            GameObject pooled = PoolExplosion.Instance.getPooledObject();
            Assert.False(pooled.activeSelf);
            pooled.SetActive(true);
            handed.Add(pooled);
        }
        // All 20 handed out are active, so the next must be a new object: the pool grows.
        Assert.DoesNotContain(PoolExplosion.Instance.getPooledObject(), handed);
        Object light = Object.Instantiate(Resources.Load("ExplosionPointLight"), Vector3.zero, Quaternion.identity);
        // 0.45 s then 0.1 s brackets the light's half-second lifetime.
        Play.Do("wait 0.45");
        Assert.True(light != null);
        Play.Do("wait 0.1");
        Assert.True(light == null);
    }
}
