// Plays the game as example/ does: a scene loaded by its index, then typed commands. The engine's
// state is static, so the tests run one at a time, each from a fresh state.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    readonly StringWriter console = new StringWriter();

    protected Play()
    {
        Console.SetOut(console);
        PlayerPrefs.DeleteAll();
    }

    protected static void Start(int scene) => Host.Start(scene);

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Host.Do(line);
    }

    // Each shot comes to rest and explodes.
    protected static void ShootAndExplode(int shots)
    {
        for (int shot = 0; shot < shots; shot++)
            Do("key", "move Ball(Clone) 0 0", "wait 0.02");
    }

    // What was printed since the last call: the sounds played and the warnings.
    protected string Printed()
    {
        var printed = console.ToString();
        console.GetStringBuilder().Clear();
        return printed;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => Host.Find(name);
    protected static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    protected static bool Selected(string button) => Find(button).GetComponent<Button>().enabled;
    protected static Vector3 Position(string name) => Find(name).transform.position;
    protected static float Angle(string name) => Find(name).transform.rotation.angle;
}
