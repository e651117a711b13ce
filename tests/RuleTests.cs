/*
 * Checks the game's limits and formulas against numbers worked out by hand: gun and turret ranges,
 * reload timing, splash damage with the bought multipliers, shop prices and the level bonus. Each
 * test starts a fresh run and drives it with Play's commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and limits that the game rests on.</summary>
public class RuleTests : Play
{
    static float GunAngle => Find<Slider>("angleSlider").value;

    static float Turret => Player.transform.Find("base/turret").localEulerAngles.y;

    [Fact]
    public void TheGunStaysAboveZeroAndAtMost35AndShiftTriplesItsSpeed()
    {
        // Shift triples ten degrees a second, so half a second takes the gun from 15 to 15 + 0.5 ×
        // 30 = 30.
        Run("scene level1", "key W+LeftShift 0.5");
        Assert.Equal(30, GunAngle, 3);
        Run("key W 1");
        Assert.Equal(35, GunAngle);
        Run("key S 5");
        // Five seconds of S would pass zero, yet the gun stops just above it.
        Assert.InRange(GunAngle, 0.0001f, 0.2f);
    }

    [Fact]
    public void TheTurretTurnsAtMost90DegreesEitherSideAndIgnoresTouchesInTheBottomRightCorner()
    {
        Run("scene level1", "key D 3");
        Assert.Equal(90, Turret, 2);
        Run("key A 6");
        // Six seconds of A turn back past the start to −90, which localEulerAngles reports as 270.
        Assert.Equal(270, Turret, 2);
        Run("mouse 0.5 1 0");
        Assert.Equal(290, Turret, 2);
        // A touch at x 1800, y 100 of the 1920 × 1080 screen lies in the bottom right corner and
        // is ignored.
        Run("touch 1800 100 0.5 100 0");
        Assert.Equal(290, Turret, 2);
        Run("touch 500 500 0.5 100 0");
        Assert.InRange(Turret, 300, 310);
    }

    [Fact]
    public void ReloadBlocksFiringUntilItEndsOrIsZeroedButFireWithAVelocityDoesNotWait()
    {
        Run("scene level1", "key Space", "key Space");
        Assert.Equal(1, playerData.pData.totalShots);
        Run("click Player zeroReloadTime", "key Space");
        Assert.Equal(2, playerData.pData.totalShots);
        // The reload takes seven seconds: JoystickButton14 fails at 6.9 and fires at 7.0.
        Run("wait 6.9", "key JoystickButton14");
        Assert.Equal(2, playerData.pData.totalShots);
        Run("wait 0.1", "key JoystickButton14");
        Assert.Equal(3, playerData.pData.totalShots);
        Run("click Player Fire 10");
        Assert.Equal(4, playerData.pData.totalShots);
        Assert.Contains(Shells, s => s.velocity.magnitude > 179);
    }

    [Fact]
    public void SplashFallsOffLinearlyToAtLeastOneAndOnlyEnemyDamageIsMultiplied()
    {
        PlayerPrefs.SetInt("damageLevel", 1);
        PlayerPrefs.SetInt("healthLevel", 1);
        Run("scene level1");
        Drop(503, 500);
        // The drop lands 3.0408 from the player inside a splash radius of 5, so (5 − 3.0408) / 5 ×
        // 100 = 39.184, and healthLevel 1 cuts it by 0.95 to about 37.22.
        Assert.Equal(100 - (5 - 3.0408f) / 5 * 100 * 0.95f, Player.Health, 1);
        Drop(506, 500);
        // A drop 6 away, outside the radius of 5, still costs the floor of 1 health.
        Assert.Equal(100 - (5 - 3.0408f) / 5 * 100 * 0.95f - 1, Player.Health, 1);
        Drop(500, 775);
        // The enemy takes 39.184 × 1.1 ≈ 43.1 for damageLevel 1, counted as 43.
        Assert.Equal((int)((5 - 3.0408f) / 5 * 100 * 1.1f), playerData.pData.totalDamage);
        Assert.Equal(0, playerData.pData.directHits);
    }

    [Fact]
    public void SplashOf80PercentOrMoreIsADirectHitWithFullDamage()
    {
        Run("scene level1");
        Drop(566, 681.95f);
        // 78 percent is under the 80 that makes a direct hit.
        Assert.Equal(78, playerData.pData.totalDamage);
        Assert.Equal(0, playerData.pData.directHits);
        Drop(500, 772.85f);
        Assert.Equal(1, playerData.pData.directHits);
        Assert.Equal(1, Find<Game>("GameController").kills);
    }

    [Fact]
    public void PricesGrowWithTheLevelAndOnlyWhatFameCoversIsEnabled()
    {
        PlayerPrefs.SetInt("fame", 400);
        PlayerPrefs.SetInt("damageLevel", 1);
        PlayerPrefs.SetInt("healthLevel", 2);
        PlayerPrefs.SetInt("deflectionLevel", 3);
        Run("scene upgrade", "wait 0");
        string[] upgrades = { "rateOfFire", "damage", "health", "deflection" };
        Text Price(string upgrade) => GameObject.Find(upgrade).transform.Find("fame").GetComponent<Text>();
        Assert.Equal(new[] { "100", "200", "400", "700" }, upgrades.Select(u => Price(u).text));
        // Only the 700 price is above the 400 fame, so deflection alone is disabled and shown red.
        Assert.Equal(new[] { true, true, true, false }, upgrades.Select(u => Find<Button>(u).interactable));
        Assert.Equal(Color.white, Price("health").color);
        Assert.Equal(Color.red, Price("deflection").color);
    }

    [Fact]
    public void AfterTheLastLevelComesLevel1AgainWithABonusOf50ALevel()
    {
        Run("scene level2");
        playerData.pData.level = 2;
        Drop(500, 772);
        Drop(566, 681);
        Drop(338, 776);
        // Three kills make 3 × 25 = 75, and level 2 brings a bonus of 2 × 50 = 100.
        Assert.Equal("3\n75\n100", Find<Text>("data").text);
        Run("mouse 0 0 0", "wait 0");
        Assert.Equal("level1", Host.scene);
    }
}
