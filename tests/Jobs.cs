// One short test for each job of JOBS.md, played as a player would.
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using Xunit;

public class Jobs : Play
{
    [Fact]
    public void MainMenuMovesOnATimerAndAKeyPicksTheButton()
    {
        // Start runs one frame and wait 1.1 adds 55 more; by then the selection has moved from
        // Play to Settings, and a key loads Settings.
        Start(0);
        Assert.True(Selected("Play"));
        // EpicGamer starts fully transparent.
        Assert.Equal(0, Find("EpicGamer").GetComponent<SpriteRenderer>().color.a);
        Do("wait 1.1");
        Assert.False(Selected("Play"));
        Assert.True(Selected("Settings"));
        Do("key");
        Assert.Equal("Settings", Scene);
    }

    [Fact]
    public void LevelSelectAnswersALockedLevelWithDonkAndLoadsAnOpenOne()
    {
        // After 55 frames the selection rests on the locked Waterfall, so a key plays Donk and the
        // scene stays; once HasUnlocked is 1, the same key loads Waterfall and stores LevelNum 1.
        Start(1);
        Assert.Equal("Get 450 points on Beehive to unlock Waterfall", Text("UnlockText"));
        Do("wait 1.1", "key");
        Assert.Contains("play Donk", Printed());
        Assert.Equal("LevelSelect", Scene);
        PlayerPrefs.SetInt("HasUnlocked", 1);
        Do("key");
        Assert.Equal("Waterfall", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelNum"));
    }

    [Fact]
    public void SettingsSetTheGunSpeed()
    {
        // In Settings the first button, GunFast, is selected, and a key stores GunSpeed 2; in
        // Beehive the gun then turns for 26 frames, one from Start and 25 from wait 0.5, which is
        // 0.52 s at the fastSpinSpeed of 120 that Scenes sets.
        Start(5);
        Do("key");
        Assert.Equal(2, PlayerPrefs.GetInt("GunSpeed"));
        Start(2);
        Do("wait 0.5");
        Assert.Equal(-120 * 0.52f, Angle("Gun"), 2);
    }

    [Fact]
    public void GameOverRetriesTheLevelThatLevelNumNames()
    {
        // LevelNum 2 names Temple, the third level, just as LevelNum 1 named Waterfall in the
        // level select test.
        PlayerPrefs.SetInt("LevelNum", 2);
        Start(6);
        Do("key");
        Assert.Equal("Temple", Scene);
    }

    [Fact]
    public void GunFiresOneBallAlongTheBarrelAndRefusesASecond()
    {
        Start(2);
        Do("key");
        Assert.Contains("play Shoot", Printed());
        Assert.Equal("2", Text("Ammo"));
        // The gun has already turned when it fires, so the barrel's x is not zero, and the ball
        // moves at shootForce 10 opposite the copy's up vector.
        var barrel = Find("Ball(Clone)").transform.up;
        var velocity = Find("Ball(Clone)").GetComponent<Rigidbody2D>().velocity;
        Assert.NotEqual(0, barrel.x);
        Assert.Equal(-barrel.x * 10, velocity.x, 1);
        Assert.Equal(-barrel.y * 10, velocity.y, 1);
        // A second key while the ball is out plays Donk, leaves the ammo at 2 and makes no second
        // ball.
        Do("key");
        Assert.Contains("play Donk", Printed());
        Assert.Equal("2", Text("Ammo"));
        Assert.Equal(1, Count("Ball(Clone)"));
    }

    [Fact]
    public void BallScoresOnBumpersAndBreaksPegs()
    {
        // The bumper hit plays Bounce over its three collision messages; after the peg hit and one
        // more frame the score reads 15 and one of the five pegs is gone. A ball held still
        // survives 95 frames and is gone after 100.
        Start(2);
        Do("key", "hit Ball(Clone) Bumper");
        Assert.Contains("play Bounce", Printed());
        Do("hit Ball(Clone) Peg", "wait 0.02");
        Assert.Equal("Score: 15", Text("ScoreText"));
        Assert.Equal(4, Count("Peg"));
        Do("move Ball(Clone) 0 0", "wait 1.9");
        Assert.Equal(1, Count("Ball(Clone)"));
        Do("wait 0.1");
        Assert.Equal(0, Count("Ball(Clone)"));
    }

    [Fact]
    public void ScoreUnlocksTheNextLevelAndKeepsTheBest()
    {
        Start(2);
        // 440 points plus those of the peg hit make 450, the figure the unlock text asks for;
        // HasUnlocked and the high score outlast the reload because PlayerPrefs is cleared only
        // when a test begins.
        Object.FindObjectOfType<Score>().AddPoints(440);
        Do("key", "hit Ball(Clone) Peg");
        Assert.Contains("play Victory", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt("HasUnlocked"));
        Start(2);
        Assert.Equal("HiScore: 450", Text("HiScoreText"));
    }

    [Fact]
    public void LevelEndsWithNoShellAndNoBall()
    {
        // Three shots use up the ammo of 3 that Scenes gives; the scene still shows Beehive after
        // 10 more frames and GameOver after 20.
        Start(2);
        ShootAndExplode(3);
        Do("wait 0.2");
        Assert.Equal("Beehive", Scene);
        Do("wait 0.2");
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void KillZoneBurnsWhatTouchesIt()
    {
        Start(2);
        // The floor is solid, so hit sends it collision messages; the ball is destroyed and one
        // Ash copy appears.
        Do("key", "hit Ball(Clone) Floor");
        Assert.Contains("play Burn", Printed());
        Assert.Equal(0, Count("Ball(Clone)"));
        Assert.Equal(1, Count("Ash(Clone)"));
    }

    [Fact]
    public void OneAudioManagerPlaysEachScenesAmbientTrack()
    {
        // The first key picks Play and loads LevelSelect, and the second picks Beehive; the menu's
        // AudioManager object is the very one found afterwards, and its Ambient3 source has
        // stopped.
        Start(0);
        var audioManager = Find("AudioManager");
        Assert.Contains("play Ambient3", Printed());
        Do("key", "key");
        Assert.Equal("Beehive", Scene);
        Assert.Contains("play Ambient2", Printed());
        Assert.Equal(1, Count("AudioManager"));
        Assert.Same(audioManager, Find("AudioManager"));
        Assert.False(AudioManager.instance.sounds.Single(s => s.name == "Ambient3").source.isPlaying);
    }

    [Fact]
    public void CameraFitsTheFieldsWidth()
    {
        Start(0);
        // 10 * 1080 / 1920 / 2 = 2.8125, half the height that fits the field's 10 units of width
        // on a 1920 by 1080 screen.
        Assert.Equal(10 * 1080 / 1920f / 2, Find("Camera").GetComponent<Camera>().orthographicSize);
    }

    [Fact]
    public void CameraShakesAndReturns()
    {
        // The shot shakes the camera off x = 0, and 10 frames later it is back at the origin.
        Start(2);
        Do("key");
        Assert.NotEqual(0, Position("Camera").x);
        Do("wait 0.2");
        Assert.Equal(0, Position("Camera").x);
        Assert.Equal(0, Position("Camera").y);
    }

    [Fact]
    public void SideToSideTurnsBackOnAWall()
    {
        // 26 frames at speed 2 take the mover to 1.04; the wall is a trigger, so the hit passes no
        // frame, and 25 more frames at 2 units per second bring it back by 1.0 to 0.04.
        Start(2);
        Do("wait 0.5");
        Assert.Equal(2 * 0.52f, Position("Mover").x, 2);
        Do("hit Mover Wall", "wait 0.5");
        Assert.Equal(0.04f, Position("Mover").x, 2);
    }

    [Fact]
    public void SpinTurnsTheTransformOrTheRigidbody()
    {
        // 51 frames, one from Start and 50 from wait 1, make 1.02 s, or 91.8 degrees for the
        // bumper; the turning bumper's angle comes from its angularVelocity, which the physics
        // step applies each frame.
        Start(2);
        Do("wait 1");
        Assert.Equal(90 * 1.02f, Angle("Bumper"), 2);
        Assert.Equal(45, Find("Turning Bumper").GetComponent<Rigidbody2D>().angularVelocity);
        Assert.Equal(45 * 1.02f, Angle("Turning Bumper"), 2);
    }

    [Fact]
    public void Benchmark03SpawnsYellowLabels()
    {
        // Each Benchmark03 spawns 12 labels named New Game Object, one set as TextMeshPro and one
        // as TextMesh, all showing @ in yellow; the TextMesh labels share the given font and its
        // material.
        Start(7);
        var labels = Engine.Objects.Where(o => o.name == "New Game Object").ToArray();
        Assert.Equal(24, labels.Length);
        var pro = labels.Select(o => o.GetComponent<TextMeshPro>()).Where(t => t).ToArray();
        var mesh = labels.Select(o => o.GetComponent<TextMesh>()).Where(t => t).ToArray();
        Assert.Equal(12, pro.Length);
        Assert.Equal(12, mesh.Length);
        Assert.All(pro, t => Assert.Equal(("@", new Color(1, 1, 0, 1)), (t.text, t.color)));
        var font = Find("Benchmark TextMesh").GetComponent<Benchmark03>().TheFont;
        Assert.All(mesh, t => Assert.Equal(("@", new Color(1, 1, 0, 1), font), (t.text, t.color, t.font)));
        Assert.Same(font.material, mesh[0].GetComponent<Renderer>().sharedMaterial);
    }
}
