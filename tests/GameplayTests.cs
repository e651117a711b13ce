/*
 * Plays each scene through Play's text commands, then checks scene changes, UI values, saved
 * PlayerPrefs and the objects left in the level. Each test starts from a fresh run with no prefs
 * file. Times in the commands are seconds of game time, and several tests bracket a threshold with
 * two waits, such as 4.9 and 0.2 more around a five-second lifetime. Drop stands in for aiming
 * when a test only needs a player shell to land at a known spot.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>What each scene and script does as a player plays it.</summary>
public class GameplayTests : Play
{
    [Fact]
    public void IntroFillsInStagesThenOpensTheTutorialOnAFirstRunAndTheMenuLater()
    {
        Run("scene intro", "wait 2.6");
        // The wait 2 that follows takes the fill from 0.15 to 0.65, so the same intro is checked
        // at two stages.
        Assert.Equal(0.15f, Find<Image>("text1").fillAmount);
        Run("wait 2");
        Assert.Equal(0.65f, Find<Image>("text1").fillAmount);
        Run("key Space");
        Assert.Equal("tutorial", Host.scene);
        // With firstRun at 0 the next intro counts as a later run and must end in the menu rather
        // than the tutorial.
        PlayerPrefs.SetInt("firstRun", 0);
        Run("scene intro", "wait 12.2");
        Assert.Equal("menu", Host.scene);
    }

    [Fact]
    public void TutorialIgnoresInputForATenthOfASecondThenOpensTheMenu()
    {
        Run("scene tutorial", "key Space");
        Assert.Equal("tutorial", Host.scene);
        Run("wait 0.1", "touch 10 10 0.1 0 0");
        Assert.Equal("menu", Host.scene);
    }

    [Fact]
    public void MenuShowsTheSavedMuteHidesMoreAndPlayStartsLevel1AtLevel1()
    {
        PlayerPrefs.SetInt("mute", 1);
        Run("scene menu", "click UINavigation showStats");
        Assert.Equal("menu", Host.scene);
        Assert.True(Find<Toggle>("mute").isOn);
        Assert.Null(GameObject.Find("more"));
        playerData.pData.level = 2;
        Run("wait 0.1", "click UINavigation play");
        Assert.Equal("level1", Host.scene);
        Assert.Equal(1, playerData.pData.level);
    }

    [Fact]
    public void ChangeMuteSilencesTheGameAndANewRunStartsMuted()
    {
        Run("scene menu", "click UINavigation changeMute true");
        Assert.Equal(0, AudioListener.volume);
        // A new run on the same prefs file, so the volume can only stay at zero if the mute was
        // saved to that file.
        Host.Reset(prefs);
        Run("scene menu");
        Assert.Equal(0, AudioListener.volume);
        Run("click UINavigation changeMute false");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void StatisticsShowTheTotalsResetTimeAndCloseOnAReleaseAfterATenth()
    {
        foreach (string total in new[] { "totalFame", "totalKills", "directHits", "totalShots", "totalDamage" })
            PlayerPrefs.SetInt(total, total.Length);
        Time.timeScale = 0;
        // The first Return comes inside the first tenth and must be ignored, and time starts at 0
        // so the scene is seen setting it back to 1.
        Run("scene statistics", "key Return", "wait 0");
        Assert.Equal("9\n10\n10\n10\n11", Find<Text>("stats").text);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("statistics", Host.scene);
        Run("wait 0.1", "key Return", "wait 0");
        Assert.Equal("menu", Host.scene);
    }

    [Fact]
    public void PlayerDataOutlivesLoadsSavesEveryFieldAndASecondRunReadsItBack()
    {
        // The three command lines go to Program.Main through the console, so the run passes two
        // scene loads and must still hold one playerData, the static pData.
        Console.SetIn(new StringReader("scene menu\nclick playerData setSensitivity 2.5\nscene statistics"));
        Program.Main();
        Assert.Same(playerData.pData, Assert.Single(Object.FindObjectsOfType<playerData>()));
        playerData.pData.fame = 40;
        playerData.pData.save();
        Assert.Equal(40, PlayerPrefs.GetInt("fame"));
        // Reading firstRun with a default of 1 shows that save wrote the 0 itself rather than
        // leaving the key out.
        Assert.Equal(0, PlayerPrefs.GetInt("firstRun", 1));
        Host.Reset(prefs);
        Run("scene menu");
        Assert.Equal(2.5f, playerData.pData.sensitivity);
    }

    [Fact]
    public void AimingRaisesTheGunTenDegreesASecondAndShowsTheAngle()
    {
        Run("scene level1", "key W 1");
        // The gun starts at 15 degrees, so one second of W at ten degrees a second gives 25.
        Assert.Equal("25.0 °", Find<Text>("angleText").text);
        Assert.Equal(25, Find<Slider>("angleSlider").value, 3);
    }

    [Fact]
    public void SpaceFiresAShellAlongTheBarrelWithAMuzzleExplosionAndSound()
    {
        Run("scene level1", "key Space");
        Vector3 velocity = Assert.Single(Shells).velocity;
        Assert.Equal(0, velocity.x, 3);
        // At 15 degrees, which is π/12, the horizontal part of a 72 speed is 72 × cos 15° ≈ 69.55,
        // all of it along z because x is 0.
        Assert.Equal(72 * MathF.Cos(MathF.PI / 12), velocity.z, 3);
        Assert.Single(Object.FindObjectsOfType<explosion>());
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, playerData.pData.totalShots);
        // The fire slider is full right after a shot; the pause test shows it back at 0 once the
        // seven-second reload ends.
        Assert.Equal(1, Find<Slider>("FireButton").value, 2);
    }

    [Fact]
    public void BoughtLevelsSetReloadDamageArmourAndDeflection()
    {
        PlayerPrefs.SetInt("reloadingLevel", 2);
        PlayerPrefs.SetInt("damageLevel", 3);
        PlayerPrefs.SetInt("healthLevel", 2);
        PlayerPrefs.SetInt("deflectionLevel", 1);
        Run("scene level1", "key Space");
        // 7 × 0.92 × 0.92 = 5.9248, and less 0.02 that is about 5.9048.
        Assert.Equal(7 * 0.92f * 0.92f - 0.02f, Player.ReloadTime, 3);
        Assert.Equal(1.27664f, Player.damageMultiplier, 4);
        // 0.9025 is 0.95 × 0.95 for healthLevel 2.
        Assert.Equal(0.9025f, Player.damageDivider, 4);
        Assert.Equal(0.9312f, Player.deflectionRange, 4);
    }

    [Fact]
    public void AShellThatHitsAnEnemyKillsItCountsADirectHitAndExplodes()
    {
        Run("scene level1");
        // Puts the second enemy where the shell fired at the start angle lands within the four
        // seconds.
        GameObject.FindGameObjectsWithTag("Enemy")[1].transform.position = new Vector3(503, 0, 772);
        Run("key Space", "wait 4");
        Rigidbody shell = Assert.Single(Shells);
        // A shell that has hit stays in the scene, made kinematic and hidden, which is why Shells
        // still finds exactly one.
        Assert.True(shell.isKinematic);
        Assert.False(shell.GetComponent<MeshRenderer>().enabled);
        Assert.NotEmpty(Object.FindObjectsOfType<explosion>());
        Assert.Equal(1, playerData.pData.directHits);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void ExplosionPlaysItsParticlesAndIsGoneAfterFiveSeconds()
    {
        Run("scene level1");
        GameObject explosion = Object.Instantiate(Player.explosionPrefab, Vector3.zero, Quaternion.identity);
        Run("wait 4.9");
        Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
        Run("wait 0.2");
        // A destroyed Unity object converts to false, so the waits of 4.9 and 0.2 more bracket the
        // five-second lifetime.
        Assert.False(explosion);
    }

    [Fact]
    public void ALandingShellScorchesAndClearsTheTerrainUntilTheLevelGoes()
    {
        Run("scene level1");
        TerrainData data = Find<Terrain>("terrain").terrainData;
        Drop(520, 540);
        Assert.Matches("terrain: [1-9][0-9]* scorched cells", Run("show"));
        Assert.Equal(0, data.GetDetailLayer(266, 276, 1, 1, 0)[0, 0]);
        Run("scene menu", "scene level1");
        Assert.Contains("terrain: 0 scorched cells", Run("show"));
        // The TerrainData read before the reload is the same object checked after it, so the level
        // must restore the shared maps rather than make new ones.
        Assert.Equal(1, data.GetDetailLayer(266, 276, 1, 1, 0)[0, 0]);
    }

    [Fact]
    public void TheHeldMouseDrivesTheTankUpToSpeedFourAndTurnsIt()
    {
        Run("scene drive", "mouse 3 0 0");
        Rigidbody tank = Find<Rigidbody>("tank");
        // The range allows for the error of fixed time steps around a position of about 8.
        Assert.InRange(tank.position.z, 7.9f, 8.1f);
        Run("wait 2", "mouse 1 1 0", "key D 1");
        Assert.InRange(tank.rotation.eulerAngles.y, 88, 94);
        Assert.Equal(50, tank.transform.Find("turret").localEulerAngles.y, 3);
    }

    [Fact]
    public void TheShopSellsUpgradesForFameAndPlaySavesAndStartsLevel1()
    {
        PlayerPrefs.SetInt("fame", 300);
        // With 300 fame the first rate upgrade costs 100, leaving 200, and the next level is shown
        // priced at 200.
        Run("scene upgrade", "wait 0", "click rateOfFire increaseRateLevel");
        Transform rateOfFire = GameObject.Find("rateOfFire").transform;
        Assert.Equal("Fame: 200", Find<Text>("fameLabel").text);
        Assert.Equal("200", rateOfFire.Find("fame").GetComponent<Text>().text);
        Assert.Equal("Level 1", rateOfFire.Find("level").GetComponent<Text>().text);
        Run("click rateOfFire increaseRateLevel");
        Assert.Equal("Fame: 0", Find<Text>("fameLabel").text);
        // With 0 fame left, buying damage throws and the fame stays at 0.
        Assert.Throws<ArgumentException>(() => Run("click damage increaseDamageLevel"));
        Assert.Equal(0, playerData.pData.fame);
        Run("key JoystickButton0");
        Assert.Equal("level1", Host.scene);
        // The saved file holds the two bought levels, so leaving the shop wrote the prefs before
        // loading level1.
        Assert.Contains("reloadingLevel=2", File.ReadAllText(prefs));
    }

    [Fact]
    public void KillingEveryEnemyShowsTheWinPanelAndAClickStartsTheNextLevel()
    {
        Run("scene level1");
        Drop(500, 772);
        Drop(566, 681);
        // Two kills at 25 fame each make 50, and the level bonus adds 50, for a fame of 100.
        Assert.Equal("2\n50\n50", Find<Text>("data").text);
        Assert.Equal(100, playerData.pData.fame);
        Run("mouse 0 0 0");
        Assert.Equal("Loading...", Find<Text>("ready").text);
        Run("wait 0");
        Assert.Equal("level2", Host.scene);
    }

    [Fact]
    public void TheFameLabelShowsTheFameTheLevelBeganWith()
    {
        PlayerPrefs.SetInt("fame", 125);
        Run("scene level1", "wait 0");
        Drop(500, 772);
        Assert.Equal(150, playerData.pData.fame);
        // One kill adds 25 to the 125 the level began with, while the label keeps showing 125.
        Assert.Equal("Fame: 125", Find<Text>("fame").text);
    }

    [Fact]
    public void EnemyShellsLowerThePlayersHealthAndAtZeroTheShopOpens()
    {
        Run("scene level1", "wait 0");
        Player.deflectionRange = 1;
        Run("wait 13.5");
        Assert.InRange(Find<Slider>("PlayerHealthBar").value, 1, 60);
        Run("wait 1.5");
        Assert.Equal("upgrade", Host.scene);
        Assert.True(File.Exists(prefs));
    }

    [Fact]
    public void EnemiesFireEverySevenSecondsAndDieForAKillWorth25Fame()
    {
        Run("scene level1", "wait 6.9");
        Assert.Empty(Shells);
        Run("wait 0.2");
        // No shell exists at 6.9 seconds and two at 7.1, one from each enemy.
        Assert.Equal(2, Shells.Length);
        Drop(566, 681);
        Assert.Equal(1, Find<Game>("GameController").kills);
        Assert.Equal(25, playerData.pData.fame);
        Assert.Equal(1, playerData.pData.totalKills);
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Fact]
    public void PauseStopsTimeAimingReloadingAndEnemyFireUntilResume()
    {
        // While paused, W and ten seconds of waiting change nothing: the angle stays at its start
        // of 15, the reload stays full and the only shell is the player's.
        Run("scene level1", "click Player Fire 1", "click GameController pause", "key W 1", "wait 10");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(15, Find<Slider>("angleSlider").value, 3);
        Assert.Equal(1, Find<Slider>("FireButton").value, 2);
        Assert.Single(Shells);
        Find<Game>("GameController").resume();
        Run("key W 1", "wait 7");
        Assert.Equal(24.8f, Find<Slider>("angleSlider").value, 3);
        Assert.Equal(0, Find<Slider>("FireButton").value);
        Assert.Equal(2, Shells.Length);
    }

    [Fact]
    public void TheBackgroundShowsOtherBGFromTheFirstFrame()
    {
        Run("scene menu", "wait 0");
        Assert.Equal("otherBG", Find<Image>("background").sprite.name);
    }

    [Fact]
    public void TheScreenshotSceneWritesShotPngOfTheScreensSize()
    {
        File.Delete("shot.png");
        Run("scene screenshot", "wait 0");
        byte[] png = File.ReadAllBytes("shot.png");
        Assert.Equal(1920, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
        // A PNG has an 8-byte signature, then the IHDR chunk's 4-byte length and 4-byte type, so
        // the width sits at offset 16 and the height at 20.
        Assert.Equal(1080, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }
}
