using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs the game: does the host's part for the game's scripts on the engine's stand-in. Starts in
/// the build list's first scene, reads one command a line and shows the screen as text; the end of
/// input saves PlayerPrefs, as quitting the game does.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load(Host.buildList[0].name);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// scene NAME | wait S | key K[+K2] [S] | mouse S DX DY | touch X Y S DX DY | click OBJECT METHOD [ARG] | show
    /// </summary>
    public static void Command(string line, TextWriter output)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : 0;
        switch (a.FirstOrDefault())
        {
            case null: break;
            case "scene": Host.Load(a[1]); break;
            case "wait": Host.Run(Number(1)); break;
            case "key": Host.Hold(Number(2), a[1].Split('+').Select(Enum.Parse<KeyCode>).ToArray()); break;
            case "mouse": Host.Hold(Number(1), new[] { KeyCode.Mouse0 }, new Vector2(Number(2), Number(3))); break;
            case "touch": Host.Hold(Number(3), new KeyCode[0], new Vector2(Number(4), Number(5)), new Vector2(Number(1), Number(2))); break;
            case "click": Click(a); break;
            case "show": Show(output); break;
            default: throw new ArgumentException("unknown command " + a[0]);
        }
    }

    /// <summary>
    /// What a UI control's event does: calls the method on the named active object's component that
    /// has it, or else on the scene's script that the control's event targets. A disabled button does nothing.
    /// </summary>
    static void Click(string[] a)
    {
        object[] args = a.Length < 4 ? new object[0] : new object[] { bool.TryParse(a[3], out bool b) ? b : float.Parse(a[3], CultureInfo.InvariantCulture) };
        GameObject target = GameObject.Find(a[1]) ?? throw new ArgumentException("no active object " + a[1]);
        Button button = target.GetComponent<Button>();
        if (button && !button.interactable) throw new ArgumentException(a[1] + " is disabled");
        foreach (MonoBehaviour c in target.GetComponents<MonoBehaviour>().Concat(Object.FindObjectsOfType<MonoBehaviour>()))
        {
            MethodInfo method = c.GetType().GetMethod(a[2], args.Select(x => x.GetType()).ToArray());
            if (method == null) continue;
            method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
            Host.Run(0);
            return;
        }
        throw new ArgumentException(a[1] + " has no " + a[2]);
    }

    static void Show(TextWriter o)
    {
        o.WriteLine("scene " + Host.scene);
        foreach (Text t in Object.FindObjectsOfType<Text>())
            o.WriteLine($"Text {t.name}: {t.text.Replace("\n", " | ")}{(t.color == Color.red ? " (red)" : "")}");
        foreach (Slider s in Object.FindObjectsOfType<Slider>()) o.WriteLine($"Slider {s.name}: {s.value:0.##}");
        foreach (Toggle t in Object.FindObjectsOfType<Toggle>()) o.WriteLine($"Toggle {t.name}: {(t.isOn ? "on" : "off")}");
        foreach (Button b in Object.FindObjectsOfType<Button>()) o.WriteLine($"Button {b.name}: {(b.interactable ? "enabled" : "disabled")}");
        foreach (Image i in Object.FindObjectsOfType<Image>()) o.WriteLine($"Image {i.name}: fill {i.fillAmount:0.##}, sprite {(i.sprite ? i.sprite.name : "none")}");
        foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) o.WriteLine($"Rigidbody {r.name}: {r.position}");
        foreach (Terrain t in Object.FindObjectsOfType<Terrain>())
        {
            TerrainData d = t.terrainData;
            float[,,] maps = d.GetAlphamaps(0, 0, d.alphamapWidth, d.alphamapHeight);
            int scorched = 0;
            foreach (int i in Enumerable.Range(0, d.alphamapHeight * d.alphamapWidth))
                if (maps[i / d.alphamapWidth, i % d.alphamapWidth, 1] > 0) scorched++;
            o.WriteLine($"Terrain {t.name}: {scorched} scorched cells");
        }
        o.WriteLine($"volume {AudioListener.volume}");
    }
}
