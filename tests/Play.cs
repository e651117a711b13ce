using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new run of the game with no saved PlayerPrefs, played through the example's commands.</summary>
public abstract class Play
{
    protected static readonly string prefs = Path.Combine(Path.GetTempPath(), "tank-tests-PlayerPrefs.txt");

    protected Play()
    {
        File.Delete(prefs);
        Scenes.Register();
        Host.Reset(prefs);
    }

    protected static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands) Program.Command(command, output);
        return output.ToString();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static TankControl Player => Find<TankControl>("Player");

    protected static Rigidbody[] Shells => Object.FindObjectsOfType<impact>().Select(s => s.GetComponent<Rigidbody>()).ToArray();

    /// <summary>Lets one of the level's shells, fired by the player, fall on the ground at x, z.</summary>
    protected static void Drop(float x, float z)
    {
        GameObject shell = Object.Instantiate(Player.shell, new Vector3(x, 0.5f, z), Quaternion.identity);
        shell.GetComponent<impact>().source = Player;
        Run("wait 0.1");
    }
}
