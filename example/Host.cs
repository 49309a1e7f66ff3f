// The engine's part that the stand-in leaves to its host: typed keys, time and contacts, and the
// renderer's part, a line for each live object.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each frame advances time by 0.02 s, so a wait of S seconds becomes S / 0.02 frames, and
    /// every command that steps the engine moves time in these units.
    /// </summary>
    const float FrameTime = 0.02f;

    public static void Start(int index)
    {
        Engine.scenes = Scenes.List;
        Engine.Start(index);
        // One frame runs right after loading, so every object of the first scene has had Awake,
        // Start and one Update before the first Show.
        Engine.Frame(FrameTime);
    }

    public static void Do(string line)
    {
        // Splitting on spaces and dropping empty words makes extra spaces harmless and a blank
        // line do nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Only bad input is reported, and the command loop carries on: a missing word raises
        // IndexOutOfRangeException, a malformed number FormatException, and an unknown command,
        // object or component ArgumentException; any other exception still propagates.
        try
        {
            switch (words[0])
            {
                case "key":
                    // The key counts as pressed for one frame only, since Frame clears it at its
                    // end; the second frame lets objects made or loaded during the first, such as
                    // a fired ball or a new scene, run Awake and Start.
                    Input.anyKeyDown = true;
                    Engine.Frame(FrameTime);
                    Engine.Frame(FrameTime);
                    break;
                case "wait":
                    // Rounds to whole frames: wait 1.1 gives 55 frames, wait 0.01 gives
                    // round(0.5), which is 0 under the default to-even rounding, and a negative
                    // time gives none.
                    for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0; i--)
                        Engine.Frame(FrameTime);
                    break;
                case "hit":
                    // Each word names an object by name or by tag, and the first live match in
                    // creation order is used.
                    Hit(Find(words[1]), Find(words[2]));
                    break;
                case "move":
                    // The velocity is set outright; the following frames move the object by it.
                    Get<Rigidbody2D>(Find(words[1])).velocity = new Vector2(Number(words[2]), Number(words[3]));
                    break;
                default:
                    throw new ArgumentException("unknown command: " + words[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    // What the engine's physics would report of a contact between two colliders.
    static void Hit(GameObject a, GameObject b)
    {
        // Both objects need a Collider2D, or Get throws and Do reports the error.
        Collider2D colliderA = Get<Collider2D>(a), colliderB = Get<Collider2D>(b);
        // If either collider is a trigger, both sides get OnTriggerEnter2D with the other's
        // collider and no frame passes; no stay or exit follows.
        if (colliderA.isTrigger || colliderB.isTrigger)
        {
            a.SendMessage("OnTriggerEnter2D", colliderB);
            b.SendMessage("OnTriggerEnter2D", colliderA);
            return;
        }
        // A solid contact is Enter, Stay and Exit with a frame before Stay and before Exit, so two
        // frames pass; each side gets a fresh Collision2D naming the other's collider.
        foreach (var message in new[] { "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D" })
        {
            if (message != "OnCollisionEnter2D")
                Engine.Frame(FrameTime);
            a.SendMessage(message, new Collision2D(colliderB));
            b.SendMessage(message, new Collision2D(colliderA));
        }
    }

    /// <summary>
    /// Engine.Objects holds only live objects, so a destroyed one is never found, and a word
    /// matching one object's tag and an earlier object's name finds the earlier one.
    /// </summary>
    public static GameObject Find(string nameOrTag) =>
        Engine.Objects.FirstOrDefault(o => o.name == nameOrTag || o.tag == nameOrTag) ?? throw new ArgumentException("no object " + nameOrTag);

    static T Get<T>(GameObject o) where T : Component =>
        o.GetComponent<T>() ?? throw new ArgumentException(o.name + " has no " + typeof(T).Name);

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Objects whose lines match exactly print once with a count, as " x2", while the two Walls at
    /// x -5 and 5 print as two lines.
    /// </summary>
    public static string Show() =>
        "scene " + SceneManager.GetActiveScene().name + "\n" + string.Concat(Engine.Objects.GroupBy(Line).Select(g => g.Key + (g.Count() > 1 ? " x" + g.Count() : "") + "\n"));

    static string Line(GameObject o)
    {
        var p = o.transform.position;
        // Position keeps up to two decimals and the angle one, in invariant culture, so an angle
        // of 90.04 prints as 90°.
        string line = FormattableString.Invariant($"  {o.name} ({p.x:0.##}, {p.y:0.##}) {o.transform.rotation.angle:0.#}°");
        var text = o.GetComponent<TMP_Text>();
        if (text)
            line += $" \"{text.text}\" {text.color}";
        var mesh = o.GetComponent<TextMesh>();
        if (mesh)
            line += $" mesh \"{mesh.text}\" {mesh.color}";
        var button = o.GetComponent<Button>();
        // A button's enabled flag is what shows as [selected]; a disabled one shows [ ].
        if (button)
            line += button.enabled ? " [selected]" : " [ ]";
        var sprite = o.GetComponent<SpriteRenderer>();
        if (sprite)
            line += " " + sprite.color;
        var camera = o.GetComponent<Camera>();
        if (camera)
            line += FormattableString.Invariant($" size {camera.orthographicSize:0.####}");
        return line;
    }
}
