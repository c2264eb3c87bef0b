using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine's state is static, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays input scripts through the example, as a player would, and looks into the scene after.
/// </summary>
static class Game
{
    // Lane 0 is at pixel y 351, lane 1 at 189; Play loads "InGame" at about 1.02 s.
    public const string PlayClick = "0.5 move 480 216\n1 press 0\n1.05 release 0\n";
    public const string WinPattern1 = PlayClick + "2 move 480 351\n2.6 press 0\n2.65 release 0\n2.8 move 480 189\n3.1 press 1\n3.15 release 1\n";
    public const string Win = WinPattern1 + "5.25 press 1\n6 release 1\n";

    public static string Run(string script)
    {
        StringWriter output = new StringWriter();
        Program.Run(new StringReader(script), output);
        return output.ToString();
    }

    public static void Frames(double seconds)
    {
        for (int i = 0; i < Math.Round(seconds * Program.FramesPerSecond); i++)
        {
            Host.RunFrame(1.0f / Program.FramesPerSecond);
        }
    }

    /// <summary>
    /// A path of names such as "Lane0/FailEffect".
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform found = Host.Roots.FirstOrDefault(o => o.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
        {
            found = found?.FindChild(name);
        }
        return found?.gameObject;
    }

    public static T Get<T>(string path) where T : Component
    {
        return Find(path).GetComponent<T>();
    }

    public static float Alpha(string path)
    {
        return Get<SpriteRenderer>(path).color.a;
    }
}
