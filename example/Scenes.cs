// The build list, made in code as the scenes would hold it: each builder makes the scene's objects
// and sets the scripts' public fields.
using System;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The order is the build index used by Host.Start and SceneManager.LoadScene: 0 Menu, 1
    /// LevelSelect, 2 to 4 the three levels, which share one builder, 5 Settings, 6 GameOver, 7
    /// Benchmark03.
    /// </summary>
    public static readonly (string name, Action build)[] List =
    {
        ("Menu", MainMenu), ("LevelSelect", LevelSelect), ("Beehive", Level), ("Waterfall", Level),
        ("Temple", Level), ("Settings", Settings), ("GameOver", GameOver), ("Benchmark03", Benchmark),
    };

    /// <summary>
    /// Each name becomes a sound whose clip has the same name, so playing it prints that name; only
    /// the five Ambient names loop.
    /// </summary>
    static readonly string[] SoundNames =
    {
        "Hit", "FlyBy", "Bounce", "Special", "Explosion", "Burn", "Splash", "Shoot", "Donk", "Blip1", "Blip2",
        "HeartBeat", "BackNess", "Victory", "Ambient", "Ambient2", "Ambient3", "Ambient4", "Ambient5",
    };

    /// <summary>
    /// Every scene but Benchmark03 begins here with a 10 by 14 field for the CameraSizer to read, a
    /// camera and a new AudioManager; the CameraShake is returned so Level can hand it to the gun.
    /// </summary>
    static CameraShake Common()
    {
        var field = Make("Field").AddComponent<SpriteRenderer>();
        field.bounds.size = new Vector3(10, 14, 0);
        var camera = Make("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraSizer>().sceneSize = field;
        Make("AudioManager").AddComponent<AudioManager>().sounds = SoundNames.Select(name => new Sound
        {
            name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, pitchVariance = 0.2f,
            loop = name.StartsWith("Ambient"),
        }).ToArray();
        return camera.AddComponent<CameraShake>();
    }

    static Menu Menu(params string[] buttons)
    {
        Common();
        var menu = Make("Menu").AddComponent<Menu>();
        // Buttons are made in the order given, each its own object named for it, so these names
        // are also the words Host.Find looks up.
        menu.buttons = buttons.Select(name => Make(name).AddComponent<Button>()).ToArray();
        return menu;
    }

    static void MainMenu()
    {
        Menu("Play", "Settings", "Quit").epicGamer = Make("EpicGamer").AddComponent<SpriteRenderer>();
        // Unlike a level's ball, this one is built live in the scene rather than on a prefab, and
        // it starts moving down and to the right.
        var ball = MakeBall(Make("Ball", -2, 3));
        ball.GetComponent<Ball>().isMenu = true;
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(1, -1);
    }

    static void LevelSelect()
    {
        var menu = Menu("Beehive", "Waterfall", "Temple", "Back");
        // The two locks sit above and below the centre, and the unlock text sits near the bottom.
        menu.lock1 = Make("Lock1", 0, 1);
        menu.lock2 = Make("Lock2", 0, -1);
        menu.unlockText = Text("UnlockText", 0, -4);
    }

    static void Settings() => Menu("GunFast", "GunNormal", "GunSlow", "MenuFast", "MenuNormal", "MenuSlow", "Back");

    static void GameOver() => Menu("Retry", "MainMenu");

    static void Level()
    {
        var shake = Common();
        var gun = Make("Gun", 0, 6);
        gun.AddComponent<Rigidbody2D>();
        var shooter = gun.AddComponent<Gun>();
        // The ball is built on a prefab, which is not live, so only its copies, named Ball(Clone),
        // take part in the scene or show up in Show.
        shooter.ball = MakeBall(Engine.Prefab("Ball"));
        shooter.shootPos = gun.transform;
        shooter.shootForce = 10;
        shooter.muzzle = Particle("Muzzle");
        shooter.ammoAmount = 3;
        shooter.ammoNum = Text("Ammo", -4, 6);
        shooter.spinSpeed = 60;
        shooter.slowSpinSpeed = 30;
        shooter.fastSpinSpeed = 120;
        shooter.cameraShake = shake;
        var menu = Make("Menu").AddComponent<Menu>();
        menu.notMenu = true;
        menu.buttons = new Button[0];
        var score = Make("Score", 0, 5).AddComponent<Score>();
        score.scoreText = Text("ScoreText", 4, 6);
        score.hiScoreText = Text("HiScoreText", 4, 5.5f);
        score.newStageText = Particle("NewStage");
        score.epicGamer = Particle("EpicGamer");
        // Five pegs lie along y = 2 at x = -4, -2, 0, 2 and 4, all tagged Peg.
        for (int i = 0; i < 5; i++)
            Body("Peg", i * 2 - 4, 2, "Peg");
        // One spinning bumper has no Rigidbody2D and the other has one, so the level holds both
        // kinds of body for Spin.
        Body("Bumper", -2, 0, "Bouncy").AddComponent<Spin>().speed = 90;
        var turning = Body("Turning Bumper", 2, 0, "Bouncy");
        turning.AddComponent<Rigidbody2D>();
        turning.AddComponent<Spin>().speed = 45;
        var mover = Body("Mover", 0, -2, "Bouncy");
        mover.AddComponent<Rigidbody2D>();
        mover.AddComponent<SideToSide>().speed = 2;
        // The walls and the bucket are triggers, so Host's hit sends them only OnTriggerEnter2D,
        // while the floor is solid and untagged and carries the Destroy script with an Ash prefab.
        Body("Wall", -5, -2, "Wall", true);
        Body("Wall", 5, -2, "Wall", true);
        Body("Bucket", 0, -6, "Finish", true);
        Body("Floor", 0, -7).AddComponent<Destroy>().ash = Particle("Ash");
    }

    static void Benchmark()
    {
        // The first Benchmark03 keeps its default SpawnType, and the second uses type 1 with a
        // font of its own.
        Make("Benchmark TextMeshPro").AddComponent<Benchmark03>();
        var textMesh = Make("Benchmark TextMesh").AddComponent<Benchmark03>();
        textMesh.SpawnType = 1;
        textMesh.TheFont = new Font();
    }

    static GameObject MakeBall(GameObject ball)
    {
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        var script = ball.AddComponent<Ball>();
        script.breakPar = Particle("Break");
        script.explosion = Particle("Explosion");
        script.smoke = Particle("Smoke");
        script.particle5 = Particle("+5");
        script.particle10 = Particle("+10");
        script.particle20 = Particle("+20");
        return ball;
    }

    /// <summary>
    /// Every object is live from creation, since the GameObject constructor registers it with the
    /// engine.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// The default tag matches a new GameObject's own, and the collider stays solid unless
    /// isTrigger is set.
    /// </summary>
    static GameObject Body(string name, float x, float y, string tag = "Untagged", bool isTrigger = false)
    {
        var o = Make(name, x, y);
        o.tag = tag;
        o.AddComponent<Collider2D>().isTrigger = isTrigger;
        return o;
    }

    static TMP_Text Text(string name, float x, float y) => Make(name, x, y).AddComponent<TextMeshPro>();

    /// <summary>
    /// Particle effects are prefabs that are not live, so only their copies, such as Ash(Clone),
    /// ever appear in the scene.
    /// </summary>
    static ParticleSystem Particle(string name) => Engine.Prefab(name).AddComponent<ParticleSystem>();
}
