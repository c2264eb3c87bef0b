// The engine's part: loads the title screen, runs frames at 60 a second and feeds the mouse from
// an input script on standard input, printing level loads, a quit and the scene on "show".
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives Host without a display: each script line first runs frames up to its time, then applies
/// its action.
/// </summary>
public static class Program
{
    public const int FramesPerSecond = 60;

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>
    /// Lines: "SECONDS move X Y", "SECONDS press B", "SECONDS release B", "SECONDS show".
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Host is static, so Run resets the screen size, the mouse, buttons 0 and 1 and the quit
        // flag before the title loads.
        Levels.Register();
        Host.SetScreen(960, 540);
        Host.SetMouse(0, 0);
        Host.SetButton(0, false);
        Host.SetButton(1, false);
        Host.QuitRequested = false;
        Action<string> printLevel = name => output.WriteLine("level " + name);
        // Subscribed before the first Load so the title's load prints too, and removed in finally
        // so a later Run does not print twice.
        Host.LevelLoaded += printLevel;
        try
        {
            Host.Load("TitleScreen");
            int frame = 0;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                double seconds = double.Parse(words[0], CultureInfo.InvariantCulture);
                // frame persists across lines, so times are absolute: "1.5 press 0" first runs
                // frames until 90 have run in all; a time already passed runs none.
                for (; frame < Math.Round(seconds * FramesPerSecond); frame++)
                {
                    Host.RunFrame(1.0f / FramesPerSecond);
                    // Checked after each frame; the return still passes through finally.
                    if (Host.QuitRequested)
                    {
                        output.WriteLine("quit");
                        return;
                    }
                }
                // An action not named here only runs the frames; a line holding just a time has no
                // words[1] and ends Run with an exception.
                switch (words[1])
                {
                    case "move":
                        // Screen pixels, origin bottom left; the change is first read in the next
                        // frame, and a press released before any frame boundary is never seen,
                        // since pressed is worked out once a frame.
                        Host.SetMouse(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                        break;
                    case "press":
                        // A button outside 0 to 2 is out of range for Host's arrays and throws.
                        Host.SetButton(int.Parse(words[2]), true);
                        break;
                    case "release":
                        Host.SetButton(int.Parse(words[2]), false);
                        break;
                    case "show":
                        output.WriteLine("show at " + words[0] + " s");
                        // Inactive roots are skipped along with everything under them.
                        foreach (GameObject root in Host.Roots.Where(o => o.activeSelf))
                        {
                            Show(root, "  ", output);
                        }
                        break;
                }
            }
        }
        finally
        {
            Host.LevelLoaded -= printLevel;
        }
    }

    /// <summary>
    /// Prints each object on one line, for example "  Lane0 (0.00, 1.50) sprite a=1.00", then its
    /// active children two spaces deeper.
    /// </summary>
    private static void Show(GameObject gameObject, string indent, TextWriter output)
    {
        Vector3 position = gameObject.transform.position;
        string line = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.00}, {3:0.00})", indent, gameObject.name, position.x, position.y);
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, " sprite a={0:0.00}", sprite.color.a);
        }
        GUIText text = gameObject.GetComponent<GUIText>();
        if (text != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, " text a={0:0.00} size={1}", text.color.a, text.fontSize);
        }
        Light light = gameObject.GetComponent<Light>();
        if (light != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, " light {0:0.00}", light.intensity);
        }
        AudioSource audio = gameObject.GetComponent<AudioSource>();
        if (audio != null)
        {
            line += string.Format(CultureInfo.InvariantCulture, " audio {0} playing={1} mute={2} volume={3:0.0} loop={4}",
                audio.clip == null ? "none" : audio.clip.name, audio.isPlaying, audio.mute, audio.volume, audio.loop);
        }
        output.WriteLine(line);

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            // activeSelf suffices here, because Show is only reached for objects whose parents
            // were already printed as active.
            if (child.activeSelf)
            {
                Show(child, indent + "  ", output);
            }
        }
    }
}
