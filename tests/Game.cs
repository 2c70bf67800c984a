/*
 * Drives the game through its console host in the way a test needs. Each Game points the engine's
 * printed output at its own list, starts the host on a save folder (a new temporary one unless
 * given), and runs typed commands. It then returns only the lines those commands printed. Tests
 * read live objects by name and write level files in the save format. Engine and Host are static,
 * and a new Game takes over their output, so the assembly attribute turns off parallel tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the console host as a user would: a fresh save folder, typed commands, printed lines.
public sealed class Game : IDisposable
{
    public readonly string Dir;
    readonly List<string> lines = new List<string>();

    public Game(string dir = null, string levelsDir = null)
    {
        // Passing an existing folder lets a second Game start on the first one's saved files.
        Dir = dir ?? Directory.CreateTempSubdirectory().FullName;
        // Each new Game takes over the output, so an older Game stops collecting lines from here
        // on.
        Engine.Output = lines.Add;
        Host.Start(Dir, levelsDir);
    }

    public string Run(params string[] commands)
    {
        // Only the lines printed during this call are returned, joined by newlines, which gives ""
        // when nothing prints.
        int from = lines.Count;
        foreach (string c in commands) Host.Run(c);
        return string.Join("\n", lines.Skip(from));
    }

    public GameData Data { get { return new GameData(Dir + "/gD.json"); } }

    public void EditSave(string from, string to)
    {
        string path = Dir + "/gD.json";
        new GameData(path); // writes the defaults when there is no file yet
        // A plain text replace on the saved file, which changes nothing when the text is not
        // found.
        File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
    }

    /// <summary>
    /// k counts from 1 among objects with this name, and the result is null when there are fewer
    /// than k; Pos and Get then throw on that null.
    /// </summary>
    public GameObject Obj(string name, int k = 1) { return Engine.All().Where(o => o.name == name).ElementAtOrDefault(k - 1); }
    public Vector3 Pos(string name, int k = 1) { return Obj(name, k).transform.position; }
    public T Get<T>(string name, int k = 1) { return Obj(name, k).GetComponent<T>(); }

    // Writes lvlN.json in the game's own save format.
    public static void Level(string dir, int n, params SaveObj[] objects)
    {
        File.WriteAllText(Path.Combine(dir, "lvl" + n + ".json"), JsonMapper.ToJson(new SaveBlock(objects)));
    }
    public void Level(int n, params SaveObj[] objects) { Level(Dir, n, objects); }

    // Writes level 1 and opens it in the game scene.
    public string Play(params SaveObj[] objects)
    {
        Level(1, objects);
        return Run("scene 3", "frames 10");
    }

    public static SaveObj O(string name, double x, double y, params SaveChildObj[] children)
    {
        // The remaining SaveObj fields are filled with the fixed values 0, 0, 1, 1, 1.
        return new SaveObj(name, x, y, 0, 0, 1, 1, 1, children.ToList());
    }
    public static SaveChildObj C(string name, double x, double y) { return new SaveChildObj(name, x, y, 0, 0); }
    /// <summary>
    /// Robot(0, 0) gives A001 with P001 at (0, 0) and P002 at (0, -0.25).
    /// </summary>
    public static SaveObj Robot(double x, double y) { return O("A001", x, y, C("P001", x, y), C("P002", x, y - 0.25)); }

    public void Dispose()
    {
        // Deletes the save folder and everything in it.
        Directory.Delete(Dir, true);
    }
}
