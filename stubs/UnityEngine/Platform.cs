// Stand-in for the Unity engine: screen, saved preferences, application calls, sound, particles,
// renderers and sprites. There is no browser, renderer or sound here: OpenURL prints the address,
// CaptureScreenshot writes a blank image and Play only marks the source or system as playing.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static float dpi => 163;
    }

    /// <summary>Values kept in memory until Save writes them to a text file, which the next run reads back.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static PlayerPrefs() => Open("PlayerPrefs.txt");

        internal static void Open(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>Writes a blank greyscale PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) z.Write(new byte[Screen.height * (Screen.width + 1)]);
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, Screen.width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), Screen.height);
            header[8] = 8;
            using FileStream png = File.Create(filename);
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = ~0u;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class MeshRenderer : Behaviour { }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>Gives the button the focus; there is no event system here to move it.</summary>
        public void Select() { }
    }
}
