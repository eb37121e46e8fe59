/*
 * Checks rules through direct calls on a live level: camera lean bands, ammo clamping, island tile
 * layout, per-type shooting rates and bullet velocity. Each test builds its own level, then sets
 * values or calls methods directly instead of playing the inputs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void CameraLeansByBandsAtBothSignsAndAtZero()
    {
        PlayerController player = Play.Level(gamepad: true);
        // Each pair is a crosshair offset and the expected camera offset: 3.1 gives 1.1, 0.5 gives
        // 0.2, and 0 gives -0.1.
        foreach (var lean in new[] { (3.1f, 1.1f), (-3.1f, -1.1f), (0.5f, 0.2f), (0f, -0.1f) })
        {
            player.playerCrosshair.transform.position = player.transform.position + new Vector3(lean.Item1, -lean.Item1, 0);
            Play.Do("wait 2");
            Vector3 camera = Camera.main.transform.position - player.transform.position;
            Assert.Equal(lean.Item2, camera.x, 2);
            // The crosshair's y offset is the negated x offset, so the camera's y is expected at
            // -Item2, except at zero, where both axes sit at -0.1.
            Assert.Equal(lean.Item1 == 0 ? -0.1f : -lean.Item2, camera.y, 2);
        }
    }

    [Fact]
    public void AmmoDecreaseClampsAtZero()
    {
        PlayerWeapon weapon = Play.Level().playerWeapon;
        weapon.CurrentAmmo = 1;
        // 1 minus 3 clamps at 0 rather than going negative, and the HUD shows "0".
        weapon.DecreaseCurrentAmmo(3);
        Assert.Equal(0, weapon.currentAmmo);
        Assert.Equal("0", Play.Text("HudAmmoText0"));
    }

    [Fact]
    public void IslandHasTheTilesItAsksForEachBesideAnotherAroundTheCentre()
    {
        Play.Level();
        MapIsland island = Play.Find<MapIsland>();
        Vector3[] tiles = Play.Children(island).Select(o => o.transform.position).ToArray();
        Assert.True(tiles.Length >= island.numberOfGroundTilesToSpawn);
        Assert.Contains(Vector3.zero, tiles);
        // Each tile needs another tile exactly 4 units away, within 0.001, so no tile stands
        // alone.
        Assert.All(tiles, t => Assert.Contains(tiles, n => Mathf.Abs(Vector2.Distance(t, n) - 4) < 0.001f));
    }

    [Fact]
    public void WeaponTypesSetTheirShootingRates()
    {
        PlayerWeapon weapon = Play.Level().playerWeapon;
        // Indexed by the enum's integer value; the loop runs downward and ends at type 0.
        float[] rates = { 0.4f, 0.4f, 0.2f, 0.4f, 0.3f };
        for (int type = 4; type >= 0; type--)
        {
            weapon.ChangeWeaponType(type);
            Assert.Equal((PlayerWeapon.WeaponType)type, weapon.weaponType);
            Assert.Equal(rates[type], weapon.shootingRate);
        }
        // An out-of-range type falls back to Disarmed.
        weapon.ChangeWeaponType(9);
        Assert.Equal(PlayerWeapon.WeaponType.Disarmed, weapon.weaponType);
    }

    [Fact]
    public void BulletVelocityPointsAlongTheAngle()
    {
        Bullet bullet = Play.Shoot(Play.Level());
        // A speed of 10 along the angle: 90 degrees gives (0, 10), and 180 gives x -10.
        bullet.SetVelocity(90);
        Assert.Equal(0, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(10, bullet.GetComponent<Rigidbody2D>().velocity.y, 3);
        bullet.SetVelocity(180);
        Assert.Equal(-10, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
    }
}
