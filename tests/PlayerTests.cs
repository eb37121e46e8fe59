/*
 * Plays each scenario as a player would, through Play: a fresh level, then commands run in order
 * (keys, mouse, stick, waits), then checks on the scene's objects, HUD texts and the console log
 * of sounds. Every test starts from Play.Level or Play.Start, which reset the engine and seed the
 * random generator, so no state carries over between tests. Timing checks lean on the waits, so
 * changing a wait length can turn a passing cooldown or delay check into a failing one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void LevelStartSpawnsTheChosenPlayerWithItsTextsLightCrosshairCameraAndHud()
    {
        PlayerController player = Play.Level();
        // The island's tiles are its children, so a level that spawned fewer than 40 tiles fails
        // here.
        Assert.True(Play.Children(Play.Find<MapIsland>()).Length >= 40);
        Assert.Single(Play.All<PlayerController>());
        Assert.Equal("PlayerSoldier(Clone)", player.name);
        Assert.Same(GameManager.Instance.keyboardListener, player.Actions);
        PlayerTextFollow[] texts = Play.All<PlayerTextFollow>();
        // The two follow texts are the player label and its starting health, in that order, both
        // bound to the same player.
        Assert.Equal(new[] { "P1", "10" }, texts.Select(t => t.GetComponent<Text>().text));
        Assert.All(texts, t => Assert.Same(player, t.playerController));
        Assert.Same(player, Play.Find<PointLightFollow>().playerController);
        Assert.NotNull(player.playerCrosshair);
        Assert.Same(player, CameraFollow.Instance.playerController);
        Assert.Equal("10", Play.Text("HudHealthText0"));
        Assert.Same(player.healthPadImage, Play.Find<Image>("HudHealthPadImage0").sprite);
        Assert.Equal("Revolver", Play.Find<Image>("HudWeaponPadImage0").sprite.name);
        Assert.Equal("30", Play.Text("HudAmmoText0"));
    }

    [Fact]
    public void HeldKeysMoveThePlayerUntilReleased()
    {
        PlayerController player = Play.Level();
        Vector3 start = player.transform.position;
        Play.Do("hold D 0.25");
        // Holding D for 0.25 seconds should move about one unit, roughly 4 units per second; the
        // range allows 0.1 of drift either way.
        Assert.InRange(player.transform.position.x - start.x, 0.9f, 1.1f);
        Play.Do("hold W 0.25", "wait 0.1");
        Assert.InRange(player.transform.position.y - start.y, 0.9f, 1.1f);
        // After release and a 0.1-second wait the body must have fully stopped, not just slowed.
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void GamepadStickMovesItsPlayer()
    {
        PlayerController player = Play.Level(gamepad: true);
        Assert.NotNull(player.Actions.Device);
        Play.Do("hold LeftStickRight 0.25");
        Assert.True(player.transform.position.x > 0.9f);
    }

    [Fact]
    public void TouchStickMovesTheMobilePlayer()
    {
        PlayerController player = Play.Level(mobile: true);
        Play.Do("stick 0 1 0 0.25");
        Assert.True(player.transform.position.x > 1);
        // Moving right leaves the player unflipped, with a y rotation of 0.
        Assert.Equal(0, player.transform.eulerAngles.y);
    }

    [Fact]
    public void CrosshairFollowsTheMouseInsideTheViewAndTurnsPlayerAndWeapon()
    {
        PlayerController player = Play.Level();
        Play.Do("mouse 1000 500", "wait 0.05");
        Vector3 crosshair = player.playerCrosshair.transform.position, mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Inside the view the crosshair sits exactly on the mouse's world point.
        Assert.Equal(mouse.x, crosshair.x, 3);
        Assert.Equal(mouse.y, crosshair.y, 3);
        Assert.Equal(0, player.transform.eulerAngles.y);
        Assert.Equal(Angle.GetAngle(player.transform.position, crosshair), player.angleToShoot, 3);
        Assert.Equal(player.angleToShoot, player.playerWeapon.transform.eulerAngles.z, 2);
        // A mouse far outside the screen is held to the top-left viewport corner at depth 10, and
        // aiming left turns the player 180 degrees about y.
        Play.Do("mouse -5000 5000", "wait 2");
        crosshair = player.playerCrosshair.transform.position;
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 10)).x, crosshair.x, 2);
        Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 10)).y, crosshair.y, 2);
        Assert.Equal(180, player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void ShootingFiresTowardTheCrosshairUsesAmmoAndWaitsOutTheCooldown()
    {
        PlayerController player = Play.Level();
        Play.Do("mouse 1000 360", "press K");
        Bullet bullet = Assert.Single(Play.All<Bullet>());
        Vector2 velocity = bullet.GetComponent<Rigidbody2D>().velocity;
        // The bullet's travel angle, Atan2 in degrees, must match angleToShoot within one degree.
        Assert.InRange(Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg - player.angleToShoot, -1, 1);
        Assert.Equal("29", Play.Text("HudAmmoText0"));
        Assert.True(Play.Printed("sound: bulletRevolver"));
        // A second shot at once falls inside the cooldown and spawns nothing; the 0.4-second wait
        // outlasts it, so the left mouse button fires the second bullet and ammo goes 30, 29, 28.
        Play.Do("press K");
        Assert.Single(Play.All<Bullet>());
        Play.Do("wait 0.4", "press LeftButton");
        Assert.Equal(2, Play.All<Bullet>().Length);
        Assert.Equal(28, player.playerWeapon.currentAmmo);
        // With no ammo, a press after the cooldown still spawns no bullet.
        player.playerWeapon.CurrentAmmo = 0;
        Play.Do("wait 0.4", "press K");
        Assert.Equal(2, Play.All<Bullet>().Length);
    }

    [Fact]
    public void PickupNeedsEAfterItsFirstSecondAndNearness()
    {
        PlayerController player = Play.Level();
        PlayerWeapon weapon = player.playerWeapon;
        // E in the first second does nothing, and E right after Space does not pick the dropped
        // revolver back up.
        Play.Do("press E");
        Assert.Equal(PlayerWeapon.WeaponType.Revolver, weapon.weaponType);
        Play.Do("press Space", "press E");
        Assert.Equal(PlayerWeapon.WeaponType.Disarmed, weapon.weaponType);
        // Walking down for half a second brings the player near the machine gun; E then takes it
        // with 60 rounds and removes the pickup.
        Play.Do("hold S 0.5", "wait 0.5", "press E");
        Assert.Equal(PlayerWeapon.WeaponType.MachineGun, weapon.weaponType);
        Assert.Equal(60, weapon.currentAmmo);
        Assert.Null(GameObject.Find("PickupWeaponMachineGun"));
        Assert.True(Play.Printed("sound: pickupMachineGun"));
    }

    [Fact]
    public void MobileContactPicksUp()
    {
        PlayerController player = Play.Level(mobile: true);
        // On mobile, touching the pickup is enough; no key is involved.
        Play.Do("wait 1", "stick 0 0 -1 0.5");
        Assert.Equal(PlayerWeapon.WeaponType.MachineGun, player.playerWeapon.weaponType);
    }

    [Fact]
    public void SpaceDropsThePickupWithItsAmmoAndDisarms()
    {
        PlayerController player = Play.Level();
        // One shot first, so the dropped pickup must carry 29 rounds rather than the full 30.
        Play.Do("press K", "press Space");
        PickupWeapon pickup = Play.Find<PickupWeapon>("PickupWeaponRevolver(Clone)");
        Assert.Equal(PlayerWeapon.WeaponType.Revolver, pickup.weaponType);
        Assert.Equal(29, pickup.currentAmmoAmount);
        Assert.Equal(PlayerWeapon.WeaponType.Disarmed, player.playerWeapon.weaponType);
        Assert.Equal(string.Empty, Play.Text("HudAmmoText0"));
        Assert.Equal("Disarmed", Play.Find<Image>("HudWeaponPadImage0").sprite.name);
    }

    [Fact]
    public void TouchAndBulletsHurtUntilDeathThenXGoesBackToTheMenuWithoutAnyPlayer()
    {
        Play.Start();
        // Return joins the keyboard player and Action3 a gamepad player, giving two players.
        Play.Do("load SceneJoinGame", "press Return", "press Action3", "wait 0.2", "press Return", "wait 0.1");
        PlayerController player = Play.Find<PlayerController>();
        Assert.Equal(2, Play.All<PlayerController>().Length);
        EnemyWorm worm = Play.Find<EnemyWorm>();
        // One frame of contact with the worm costs one point, 10 to 9; the worm is then moved away
        // so it cannot hit again.
        worm.transform.position = player.transform.position;
        Play.Do("wait 0.05");
        worm.transform.position = new Vector3(50, 50, 0);
        Assert.Equal(9, player.health);
        // A bullet spawned on the player costs one more point, shown on the HUD and the follow
        // text.
        Play.Shoot(player);
        Play.Do("wait 0.05");
        Assert.Equal(8, player.health);
        Assert.Equal("8", Play.Text("HudHealthText0"));
        Assert.Equal("8", Play.Text("PlayerHealthFollow(Clone)"));
        Assert.True(Play.Printed("sound: playerHitted"));
        // At 1 health the next hit kills.
        player.health = 1;
        Play.Shoot(player);
        Play.Do("wait 0.05");
        Assert.True(player.isDead);
        Assert.NotNull(GameObject.Find("CanvasGameOverPC(Clone)"));
        Assert.True(Play.Printed("sound: playerDead"));
        // X returns to the menu, and no player or crosshair is left.
        Play.Do("press X");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
        Assert.Empty(Play.All<PlayerController>());
        Assert.Empty(Play.All<PlayerCrosshairGO>());
    }

    [Fact]
    public void MobileDeathStaysWhereItFellThenGoesBackToTheMenuAfterThreeSeconds()
    {
        PlayerController player = Play.Level(mobile: true);
        player.health = 1;
        Play.Shoot(player);
        Play.Do("wait 0.1");
        Assert.NotNull(GameObject.Find("CanvasGameOverMobile(Clone)"));
        Vector3 fell = player.transform.position;
        // The dead player ignores the stick, and a further hit leaves health at 0.
        Play.Do("stick 0 0 -1 0.5");
        Play.Shoot(player);
        // With the 0.1 wait, the 0.5-second stick input and this 2.3 wait, about 2.9 seconds have
        // passed since death with no menu; the next 0.2 brings it to 3.1, and the menu appears.
        Play.Do("wait 2.3");
        Assert.Equal(fell, player.transform.position);
        Assert.True(player.isDead);
        Assert.Equal(0, player.health);
        Assert.Null(GameObject.Find("BtnGreenlight"));
        Play.Do("wait 0.2");
        Assert.NotNull(GameObject.Find("BtnGreenlight"));
    }
}
