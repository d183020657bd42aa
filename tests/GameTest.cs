/*
 * Base class of every test class. The constructor sends Console output into a buffer, points
 * CustomLogger at a fresh temp folder and seeds Random with 1; Dispose restores the console and
 * deletes the folder. Start boots the game with the plug-in's assembly and returns Alice as the
 * local player. Parallel runs are disabled because Console.Out and the game's statics are shared
 * by all tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the stand-in game with the plug-in, catching what it prints and logs.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Console.SetOut(output);
        CustomLogger.folder = folder;
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    protected string Output => output.ToString();
    protected string Screen => Game.Screen();
    protected string Log(string file) => File.ReadAllText(Path.Combine(folder, file));

    protected Player Start(bool admin = true, bool dedicated = false, string platform = "Windows", string config = null)
    {
        string file = null;
        // A config file is written only when config text is given; otherwise Game.Start gets a
        // null path.
        if (config != null) File.WriteAllText(file = Path.Combine(folder, "config.txt"), config);
        Game.Start(typeof(Info).Assembly, "Alice", admin, dedicated, platform, file);
        return PlayerUtilities.GetLocalPlayer();
    }

    protected static string Items(Player p) => string.Join(",", p.items.Select(p.ItemName));

    /// <summary>
    /// A player counts as at a spawn when x and z match any object with that tag and y is exactly
    /// 1.25.
    /// </summary>
    protected static bool AtSpawn(Player p, string tag) => GameObject.FindGameObjectsWithTag(tag).Any(g =>
        g.transform.position.x == p.transform.position.x && g.transform.position.z == p.transform.position.z && p.transform.position.y == 1.25f);
}
