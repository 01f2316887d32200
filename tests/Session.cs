/*
 * Drives the game through the static Commands host: each Session resets culture, preferences and
 * the random seed, then starts a fresh run; Do feeds command lines and collects their printed
 * output, and every reader parses the text of the screen or where commands. Because Commands,
 * PlayerPrefs and Random are shared static state, the assembly turns off parallel test runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A host run with the preferences in memory: sends commands and reads what screen and where print.
public class Session
{
    public Session(bool android = false, int seed = 1, bool keepPrefs = false)
    {
        // Invariant culture makes float.Parse and ToString use a dot, as the parsers below expect.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.path = null;
        // keepPrefs lets a test check what an earlier session saved.
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Commands.Start(android);
    }

    public string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines) Commands.Run(line, output);
        return output.ToString();
    }

    /// <summary>
    /// The first line the screen command prints is the scene name.
    /// </summary>
    public string Scene => Do("screen").Split('\n')[0].Trim();

    // What screen prints after "NAME: ", or null when NAME is not shown.
    public string Shown(string name) =>
        Do("screen").Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.StartsWith(name + ": "))?.Substring(name.Length + 2);

    /// <summary>
    /// Gives the text between the first two double quotes of the shown value.
    /// </summary>
    public string Text(string name) => Shown(name)?.Split('"')[1];

    public float Field(string name, string field)
    {
        string[] words = Shown(name).Split(' ');
        // The word after FIELD is its value: in "bar fill 0.35" field fill reads 0.35.
        return float.Parse(words[Array.IndexOf(words, field) + 1]);
    }

    public string Where(string name) => Do("where " + name).Split('\n')[0];
    public string Material(string name) => Where(name).Split(' ').Last();
    public bool Active(string name) => Where(name).Contains(" active ");

    public Vector3 Position(string name) => Numbers(Where(name), "position");
    public Vector3 Rotation(string name) => Numbers(Where(name), "rotation");

    public static Vector3 Numbers(string line, string word)
    {
        // From "position (1, 2.5, -3)" it takes the text between "position (" and the next ")" and
        // splits on ", ".
        string[] n = line.Substring(line.IndexOf(word + " (") + word.Length + 2).Split(')')[0].Split(", ");
        return new Vector3(float.Parse(n[0]), float.Parse(n[1]), float.Parse(n[2]));
    }

    /// <summary>
    /// Distance in the x–z plane, ignoring height.
    /// </summary>
    public static float Flat(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;

    // Turns the player toward NAME (a turn alone, as the README gives) and lets the targets notice.
    public void Aim(string name)
    {
        Vector3 target = Position(name), player = Position("Player");
        // Atan2(dx, dz) gives the heading with 0 along +z and 90 along +x; minus the current
        // heading gives the turn.
        float turn = Mathf.Rad2Deg * MathF.Atan2(target.x - player.x, target.z - player.z) - Rotation("Player").y;
        // Wraps into −180..180 and rounds: 350 gives 890 % 360 − 180 = −10, and −350 (C# % keeps
        // the sign) gives 190 − 180 = 10.
        turn = MathF.Round((turn % 360 + 540) % 360 - 180);
        Do("look " + turn.ToString(CultureInfo.InvariantCulture) + " 0", "wait 0.1");
    }

    public void StartGame(string monsterButtonClicks = "")
    {
        foreach (string click in monsterButtonClicks.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Do("click " + click);
        // Play then 0.1 s pass through Loading into Game, which the assertion requires.
        Do("click Play", "wait 0.1");
        Assert.Equal("Game", Scene);
    }

    /// <summary>
    /// A broken switch is one whose lever shows the red material.
    /// </summary>
    public string[] BrokenSwitches() => Enumerable.Range(1, 5).Select(i => "Switch" + i).Where(s => Material(s + "Lever") == "red").ToArray();

    public void TurnOnLights()
    {
        foreach (string broken in BrokenSwitches())
        {
            Aim(broken);
            Do("mouse", "wait 0.2");
        }
    }

    public void Turn(float heading)
    {
        float turn = ((heading - Rotation("Player").y) % 360 + 540) % 360 - 180;
        Do("look " + turn.ToString(CultureInfo.InvariantCulture) + " 0");
    }

    public static readonly string[] Boosters = { "Chocolate", "Tracker", "Transformator" };
    public string[] BoostersShown => Boosters.SelectMany(b => Do("where " + b + "(Clone)").Split('\n')).Where(l => l.Contains(" active ")).ToArray();
    /// <summary>
    /// The first type whose where answer does not start with "no "; null when none does.
    /// </summary>
    public string Booster => Boosters.FirstOrDefault(b => !Where(b + "(Clone)").StartsWith("no "));

    // Opens the drawer that holds the booster, then takes it.
    public void TakeBooster(string booster)
    {
        Vector3 at = Position(booster + "(Clone)");
        // The booster's drawer is the one at the same x–z spot, within 0.01.
        Aim(Enumerable.Range(1, 8).Select(i => "Drawer" + i).First(d => Flat(Position(d), at) < 0.01f));
        // One click opens it, and after 0.6 s a second click takes the booster.
        Do("mouse", "wait 0.6", "mouse", "wait 0.05");
    }

    public static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Drops the space thousands separators, so 36 500 parses as 36500.
    /// </summary>
    public float Points => float.Parse(Text("Points").Replace(" ", ""));
}
