using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the player stand-in, in a save folder of its own.
public sealed class Game : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    public readonly string folder = Path.Combine(Path.GetTempPath(), "rpg-test-" + Guid.NewGuid());
    public readonly Session session;

    public Game(int seed = 1, GameData save = null)
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        if (save != null)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(SavePath, JsonUtility.ToJson(save));
        }
        UnityEngine.Random.InitState(seed);
        Console.SetOut(output);
        session = new Session();
    }

    public string SavePath => Path.Combine(folder, Scene.SaveFileName);

    // Runs the commands and gives what they printed.
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands) session.Run(command);
        return output.ToString().Substring(start);
    }

    // Plays the battle out: the acting hero's first spell on a living enemy, until the battle view is left.
    public string Fight()
    {
        string seen = "";
        for (int turn = 0; turn < 40 && CameraMovement.GetState() == "InBattle"; turn++)
        {
            var enemies = All<CharacterBattle>().Where(c => c.stats.GetName() != "MC" && c.stats.GetName() != "Bob").ToList();
            var target = enemies.First(c => !c.IsDead());
            int nth = enemies.Where(c => c.name == target.name).ToList().IndexOf(target) + 1;
            seen += Do("call UI_Combat Spell1", "click " + target.name + "#" + nth, "wait 2");
        }
        return seen;
    }

    // Puts a map object on a cell, as a board could have laid it.
    public static GameObject Put(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static Vector3 Hero => Object("Player").transform.position;

    // Starts a battle the way a user does: an enemy of that id is put next to the hero, who walks into it.
    public string StartBattle(int id)
    {
        var enemy = All<Enemy>().First(e => e.id == id);
        foreach (var other in All<Enemy>().Where(e => e != enemy)) other.EnemyHit();
        Put(enemy.gameObject, Hero.x + 1, Hero.y);
        return Do("key RightArrow", "wait 0.1");
    }

    public static GameObject Object(string name) => Engine.SceneObjects().First(g => g.activeInHierarchy && g.name == name);

    public static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Assert.Empty(Engine.errors);
    }
}
