using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh through the example's scenes and plays typed commands on it, as the
/// start does; what the game prints is kept.
/// </summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        // The game's statics last as long as the process; a new app would start with these.
        UI.lastMenuObject = 0;
        UI.lastMenuPosition = 0f;
        UI.pressUIElement = false;
        TouchManagerMenu.enable = false;
        BundleSettings.unlocked = false;
        Store.markPaid(false);
        Application.systemLanguage = SystemLanguage.English;
        Environment.SetEnvironmentVariable("WEB_ROOT", null);
        Console.SetOut(output);
        Game.start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("WEB_ROOT", null);
    }

    protected static void run(params string[] lines)
    {
        foreach (string line in lines) Game.run(line);
    }

    protected string printed => output.ToString();

    protected int count(string line) => printed.Split('\n').Count(l => l.TrimEnd() == line);

    protected static void openMenu() => run("tap PlayButton", "wait 1");

    protected static Vector3 cameraPosition => Camera.main.transform.position;

    protected static void near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " is not " + actual);

    protected static GameObject find(string name) => GameObject.Find(name);

    protected static Vector3 screen(GameObject go) => Game.screenPosition(go).Value;

    protected static string xy(Vector3 p) => p.x.ToString("F0", CultureInfo.InvariantCulture) + " " + p.y.ToString("F0", CultureInfo.InvariantCulture);

    /// <summary>Presses, moves halfway, then onto the end, and lets go there.</summary>
    protected static void drag(Vector3 from, Vector3 to)
    {
        run("down " + xy(from), "move " + xy((from + to) * 0.5f), "move " + xy(to), "wait 0.3", "up " + xy(to));
    }

    protected static void flick(float fromX, float toX) => run("down " + fromX + " 384", "move " + toX + " 384", "up " + toX + " 384", "wait 1");
}
