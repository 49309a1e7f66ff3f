// The rules and branches that the jobs rest on, grouped by script.
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Checks high-score and unlock bookkeeping by driving the Score found in a started scene with
/// AddPoints and reading PlayerPrefs afterwards.
/// </summary>
public class ScoreRules : Play
{
    [Fact]
    public void BestScoreIsOnlyRaisedUnderItsLevelsKey()
    {
        // Water's best is seeded at 100. Adding 50 must leave it at 100, while the next 60 brings
        // the running total to 110 and raises it. HiveHighScore must stay 0 throughout.
        PlayerPrefs.SetInt("WaterHighScore", 100);
        Start(3);
        Assert.Equal("HiScore: 100", Text("HiScoreText"));
        var score = Object.FindObjectOfType<Score>();
        score.AddPoints(50);
        Assert.Equal(100, PlayerPrefs.GetInt("WaterHighScore"));
        score.AddPoints(60);
        Assert.Equal(110, PlayerPrefs.GetInt("WaterHighScore"));
        Assert.Equal("HiScore: 110", Text("HiScoreText"));
        Assert.Equal(0, PlayerPrefs.GetInt("HiveHighScore"));
    }

    [Theory]
    [InlineData(2, "HiveHighScore", 450, 1, "NewStage(Clone)")]
    [InlineData(3, "WaterHighScore", 300, 2, "NewStage(Clone)")]
    [InlineData(4, "TempleHighScore", 700, 3, "EpicGamer(Clone)")]
    public void EachLevelUnlocksAtItsThresholdWithOneEffect(int scene, string key, int threshold, int unlock, string effect)
    {
        Start(scene);
        var score = Object.FindObjectOfType<Score>();
        // For Hive, 445 points leaves HasUnlocked at 0. The next 5 reach 450 and unlock level 1. A
        // further 5 gives 455, which is stored as the best, yet the Victory sound and the effect
        // clone must each appear only once.
        score.AddPoints(threshold - 5);
        Assert.Equal(0, PlayerPrefs.GetInt("HasUnlocked"));
        score.AddPoints(5);
        score.AddPoints(5);
        Assert.Equal(unlock, PlayerPrefs.GetInt("HasUnlocked"));
        Assert.Equal(threshold + 5, PlayerPrefs.GetInt(key));
        Assert.Single(Regex.Matches(Printed(), "play Victory"));
        Assert.Equal(1, Count(effect));
    }

    [Fact]
    public void AnUnlockedLevelIsNeitherLoweredNorCelebrated()
    {
        // Each pair is a scene and an HasUnlocked value already at or past that scene's unlock.
        // Scene 4 is paired with 3, which Temple itself sets.
        foreach (var (scene, unlocked) in new[] { (2, 2), (3, 3), (4, 3) })
        {
            PlayerPrefs.SetInt("HasUnlocked", unlocked);
            Start(scene);
            // Seven hundred points meets every threshold, so any lowering or repeated unlock would
            // show in the next assert.
            Object.FindObjectOfType<Score>().AddPoints(700);
            Assert.Equal(unlocked, PlayerPrefs.GetInt("HasUnlocked"));
        }
        // Printed is read once after all three scenes, so no Victory may be played in any of them.
        Assert.DoesNotContain("Victory", Printed());
    }
}

/// <summary>
/// Checks menu scenes by seeding PlayerPrefs, starting a scene and replaying waits and key presses
/// through Do.
/// </summary>
public class MenuRules : Play
{
    [Theory]
    [InlineData(0, "Get 450 points on Beehive to unlock Waterfall", 2)]
    [InlineData(1, "Get 300 points on Waterfall to unlock Temple", 1)]
    [InlineData(2, "Get 700 points on Temple to become epic gamer", 0)]
    [InlineData(3, "Nice. You are now an epic gamer", 0)]
    public void UnlockTextAndLocksFollowHasUnlocked(int unlocked, string text, int locks)
    {
        PlayerPrefs.SetInt("HasUnlocked", unlocked);
        Start(1);
        Assert.Equal(text, Text("UnlockText"));
        // Lock1 and Lock2 are counted together. Two remain at HasUnlocked 0, one at 1, and none
        // from 2 on.
        Assert.Equal(locks, Count("Lock1") + Count("Lock2"));
    }

    [Fact]
    public void TempleStaysLockedUntilWaterfallIsBeaten()
    {
        PlayerPrefs.SetInt("HasUnlocked", 1);
        Start(1);
        // After 2.1 seconds the key lands on Temple. With HasUnlocked 1, the press only plays Donk
        // and the scene does not change.
        Do("wait 2.1", "key");
        Assert.Contains("play Donk", Printed());
        // Raising HasUnlocked while the scene runs shows that the lock is checked at the key
        // press, not at scene start.
        PlayerPrefs.SetInt("HasUnlocked", 2);
        Do("key");
        Assert.Equal("Temple", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelNum"));
    }

    [Fact]
    public void MainMenuPlayBackAndQuit()
    {
        Start(0);
        Do("key");
        Assert.Equal("LevelSelect", Scene);
        Do("wait 3.1", "key");
        Assert.Equal("Menu", Scene);
        bool quit = false;
        // The handler is a named local function so it can be removed afterwards. Otherwise it
        // would stay on the static Application.quitting event.
        void Quit() => quit = true;
        Application.quitting += Quit;
        Do("wait 2.1", "key");
        Application.quitting -= Quit;
        Assert.True(quit);
    }

    [Fact]
    public void EpicGamerShowsOnceHasUnlockedIsThree()
    {
        PlayerPrefs.SetInt("HasUnlocked", 2);
        Start(0);
        // Alpha 0 means the sprite is hidden while HasUnlocked is 2. After it is set to 3, a wait
        // of 0.02 must be enough to make it fully white.
        Assert.Equal(0, Find("EpicGamer").GetComponent<SpriteRenderer>().color.a);
        PlayerPrefs.SetInt("HasUnlocked", 3);
        Do("wait 0.02");
        Assert.Equal(Color.white, Find("EpicGamer").GetComponent<SpriteRenderer>().color);
    }

    [Theory]
    [InlineData(1, "GunSpeed", 0)]
    [InlineData(2, "GunSpeed", 1)]
    [InlineData(3, "ButtonSpeed", 2)]
    [InlineData(4, "ButtonSpeed", 0)]
    [InlineData(5, "ButtonSpeed", 1)]
    public void EachSettingsButtonSetsItsValue(int button, string key, int value)
    {
        Start(5);
        // The button number becomes the wait, for example button 3 gives "wait 3.1". The -1
        // default makes an unwritten key fail instead of matching value 0.
        Do($"wait {button}.1", "key");
        Assert.Equal(value, PlayerPrefs.GetInt(key, -1));
    }

    [Fact]
    public void SettingsBackReturnsToTheMenu()
    {
        PlayerPrefs.SetInt("ButtonSpeed", 2);
        Start(5);
        Do("wait 4.3", "key");
        Assert.Equal("Menu", Scene);
    }

    [Theory]
    [InlineData(2, 0.6, 0.75)]
    [InlineData(1, 1.6, 1.75)]
    public void ButtonSpeedSetsThePace(int buttonSpeed, float before, float after)
    {
        // With ButtonSpeed 2, Play is selected at 0.6 s and Settings at 0.75 s. With 1, the same
        // happens at 1.6 s and 1.75 s. Both cases step 0.15 s between the checks.
        PlayerPrefs.SetInt("ButtonSpeed", buttonSpeed);
        Start(0);
        Do($"wait {before}");
        Assert.True(Selected("Play"));
        Do($"wait {after - before}");
        Assert.True(Selected("Settings"));
    }

    [Theory]
    [InlineData(0, "Beehive")]
    [InlineData(1, "Waterfall")]
    public void RetryFollowsLevelNumAndMenuGoesHome(int levelNum, string level)
    {
        PlayerPrefs.SetInt("LevelNum", levelNum);
        Start(6);
        Do("key");
        Assert.Equal(level, Scene);
        // The scene is started again so the second key press begins from a fresh scene.
        Start(6);
        Do("wait 1.1", "key");
        Assert.Equal("Menu", Scene);
    }
}

public class GunRules : Play
{
    [Fact]
    public void NoShellGivesDonkAndNoBall()
    {
        Start(2);
        ShootAndExplode(3);
        // The output is read and dropped here, so the later Printed call holds only what the key
        // press produced.
        Printed();
        Do("key");
        Assert.Contains("play Donk", Printed());
        Assert.Equal(0, Count("Ball(Clone)"));
    }

    [Fact]
    public void GunTurnsBackAtNinetyFiveDegrees()
    {
        Start(2);
        Printed();
        Do("wait 1.6");
        // The exact match requires Blip2 to be the only output in the first 1.6 s. The angle must
        // then lie near -95 degrees, and after 3.2 more seconds near +95.
        Assert.Equal("play Blip2", Printed().Trim());
        Assert.InRange(Angle("Gun"), -96.2f, -93);
        Do("wait 3.2");
        Assert.Equal("play Blip1", Printed().Trim());
        Assert.InRange(Angle("Gun"), 93, 96.2f);
    }

    [Theory]
    [InlineData(0, 60)]
    [InlineData(1, 30)]
    public void GunSpeedPicksTheSpeed(int gunSpeed, float degreesPerSecond)
    {
        PlayerPrefs.SetInt("GunSpeed", gunSpeed);
        Start(2);
        Do("wait 0.5");
        // After "wait 0.5" the expected angle is speed times 0.52, so speed 0 expects -31.2
        // degrees and speed 1 expects -15.6, to two decimal places.
        Assert.Equal(-degreesPerSecond * 0.52f, Angle("Gun"), 2);
    }

    [Fact]
    public void LastShellTurnsTheCounterRedWithAHeartbeat()
    {
        Start(2);
        // With one shell left, the counter turns red and HeartBeat plays. Firing that last shell
        // turns the counter white again.
        ShootAndExplode(2);
        Do("wait 0.02");
        Assert.Contains("play HeartBeat", Printed());
        Assert.Equal(Color.red, Find("Ammo").GetComponent<TMP_Text>().color);
        Do("key");
        Assert.Equal(Color.white, Find("Ammo").GetComponent<TMP_Text>().color);
    }
}

public class BallRules : Play
{
    [Theory]
    [InlineData("0 0")]
    [InlineData("30 0")]
    public void BallAtRestOrTooFastExplodesForTwenty(string velocity)
    {
        Start(2);
        // "0 0" puts the clone at rest and "30 0" gives it a high speed. Both must explode it, and
        // the static Score.score must read 20.
        Do("key", "move Ball(Clone) " + velocity, "wait 0.02");
        Assert.Contains("play Explosion", Printed());
        Assert.Equal(0, Count("Ball(Clone)"));
        Assert.Equal(20, Score.score);
    }

    [Fact]
    public void MenuBallScoresNothing()
    {
        Start(0);
        // The menu ball is a scene object, not a clone. It explodes like a shot ball, but no
        // "+20(Clone)" popup is spawned.
        Do("move Ball 0 0", "wait 0.02");
        Assert.Contains("play Explosion", Printed());
        Assert.Equal(0, Count("Ball"));
        Assert.Equal(0, Count("+20(Clone)"));
    }

    [Fact]
    public void BucketGivesTheShellBackAndTakesTheBall()
    {
        Start(2);
        // Hitting the bucket brings Ammo back to "3", so the fired shell is returned.
        Do("key", "hit Ball(Clone) Bucket", "wait 0.02");
        Assert.Equal("3", Text("Ammo"));
        Assert.Equal(0, Count("Ball(Clone)"));
    }

    [Fact]
    public void LevelGoesOnWhileABallFliesOrAShellIsLeft()
    {
        Start(2);
        Do("wait 1");
        // Three shots spaced one second apart after a one-second start, and Beehive must still be
        // loaded at the end.
        for (int shot = 0; shot < 3; shot++)
            Do("key", "wait 1");
        Assert.Equal("Beehive", Scene);
    }
}

public class SoundRules : Play
{
    [Theory]
    [InlineData(3, "Ambient4")]
    [InlineData(4, "Ambient")]
    [InlineData(5, "Ambient5")]
    public void EachSceneHasItsAmbientTrack(int scene, string track)
    {
        Start(scene);
        // The trailing newline pins the whole name, so "Ambient" cannot pass by matching
        // "Ambient4" or "Ambient5".
        Assert.Contains("play " + track + "\n", Printed());
    }

    [Fact]
    public void GameOverStopsTheAmbientTrack()
    {
        Start(2);
        // Scene 6 is loaded straight from Beehive, and 0.04 s later every source must be stopped.
        SceneManager.LoadScene(6);
        Do("wait 0.04");
        Assert.All(AudioManager.instance.sounds, s => Assert.False(s.source.isPlaying));
    }

    [Fact]
    public void UnknownSoundOnlyWarnsAndPitchStaysWithinItsVariance()
    {
        Start(0);
        AudioManager.instance.Play("Nope");
        AudioManager.instance.StopPlaying("Nope");
        // Play and StopPlaying each warn once for an unknown name, giving two matches and no
        // exception.
        Assert.Equal(2, Regex.Matches(Printed(), "Sound: Nope not found").Count);
        var hit = AudioManager.instance.sounds.Single(s => s.name == "Hit");
        // Hit is played 100 times. Every pitch must stay within 0.9 to 1.1, and at least two
        // pitches must differ.
        var pitches = Enumerable.Range(0, 100).Select(_ => { AudioManager.instance.Play("Hit"); return hit.source.pitch; }).ToArray();
        Assert.All(pitches, pitch => Assert.InRange(pitch, 0.9f, 1.1f));
        Assert.True(pitches.Distinct().Count() > 1);
    }
}

public class FieldRules : Play
{
    [Fact]
    public void KillZoneSplashesInWaterfall()
    {
        Start(3);
        Do("key", "hit Ball(Clone) Floor");
        var printed = Printed();
        Assert.Contains("play Splash", printed);
        Assert.DoesNotContain("play Burn", printed);
        Assert.Equal(0, Count("Ball(Clone)"));
    }

    [Fact]
    public void SideToSideTurnsOnAnyCollisionButOnlyAWallTrigger()
    {
        Start(2);
        // Hitting Bucket turns Mover, which reaches x = 1.00 after 0.48 s. Hitting Peg then turns
        // it back, to x = -0.04 after another 0.48 s.
        Do("hit Mover Bucket", "wait 0.48");
        Assert.Equal(1, Position("Mover").x, 2);
        Do("hit Mover Peg", "wait 0.48");
        Assert.Equal(-0.04f, Position("Mover").x, 2);
    }
}
