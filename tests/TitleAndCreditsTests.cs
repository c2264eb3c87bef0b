/*
 * Runs scripts that stay on the title screen or go through the level into the credits. It then
 * checks the glows, texts, the light, the cursor and the lines Program.Run writes. Carriage
 * returns are removed from the output, so the "level" and "quit" lines compare the same under
 * either newline convention. Some tests set the mouse or screen through Host directly before
 * stepping frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The title screen's buttons, the credits and the effects.
/// </summary>
public class TitleAndCreditsTests
{
    [Fact]
    public void HoveringAButtonFadesItsGlowInAndLeavingFadesItOut()
    {
        Game.Run("0.5 move 480 216\n0.6 show");
        // From 0.5 s the pointer rests on PlayButton, and at 0.6 s the glow reads 0.6; 0.1 s after
        // the pointer leaves, it is down to 0.3.
        Assert.Equal(0.6, Game.Alpha("PlayButton/PlayButtonGlow"), 0.02);
        Host.SetMouse(480, 400);
        Game.Frames(0.1);
        Assert.Equal(0.3, Game.Alpha("PlayButton/PlayButtonGlow"), 0.02);
    }

    [Fact]
    public void PlayLoadsTheLevel()
    {
        Assert.Equal("level TitleScreen\nlevel InGame\n", Game.Run(Game.PlayClick).Replace("\r", ""));
        Assert.NotNull(Game.Find("Song"));
    }

    [Fact]
    public void ExitQuitsAndTheExampleEnds()
    {
        // The press at 1.2 s over the exit button at 500 108 writes "quit", and no further level
        // line follows.
        Assert.Equal("level TitleScreen\nquit\n", Game.Run("1 move 500 108\n1.2 press 0\n1.3 show").Replace("\r", ""));
    }

    [Fact]
    public void MenuInTheCreditsLoadsTheTitleScreen()
    {
        // Pressing and releasing at 480 54 during the credits loads TitleScreen again.
        string output = Game.Run(Game.Win + "10 move 480 54\n10.5 press 0\n10.6 release 0");
        Assert.EndsWith("level InGame\nlevel TitleScreen\n", output.Replace("\r", ""));
        Assert.NotNull(Game.Find("PlayButton"));
    }

    [Fact]
    public void CreditsStopInputFadeTheLevelOutAndTheLinesInOneAfterAnother()
    {
        Game.Run(Game.Win + "7.6 move 480 351\n8 press 0\n8.02 show");
        // Once the credits run, the lanes are on layer 2 and the press at 8 s plays no fail
        // effect.
        Assert.Equal(2, Game.Find("Lane0").layer);
        Assert.False(Game.Get<AudioSource>("Lane0/FailEffect").isPlaying);
        Assert.Equal(0.7, Game.Alpha("Lane0"), 0.05);
        Assert.Equal(0, Game.Alpha("Credits/CreditLine1"));

        // The lanes are faded out 2 s after the credits start; line 2 follows 1/6 s after line 1.
        Game.Frames(1.5);
        Assert.Equal(0, Game.Alpha("Credits/CreditLine2"));
        Assert.True(Game.Alpha("Credits/CreditLine1") > 0.5);
        Game.Frames(0.35);
        Assert.Equal(1, Game.Alpha("Credits/CreditLine2"));
        // By now the timing text has faded fully.
        Assert.True(Game.Get<GUIText>("TimingText").color.a <= 0);
    }

    [Fact]
    public void TheStartupGlowPulsesOnce()
    {
        Game.Run("0.1 show");
        // The glow peaks at 0.6; 0.2 s later it is only down to 0.55, and 0.5 s after the peak it
        // is 0.
        Assert.Equal(0.6, Game.Alpha("StartupGlow"), 0.02);
        // The descent starts in the frame of the peak.
        Game.Frames(0.2);
        Assert.Equal(0.55, Game.Alpha("StartupGlow"), 0.02);
        Game.Frames(0.3);
        Assert.Equal(0, Game.Alpha("StartupGlow"));
    }

    [Fact]
    public void TheLightWandersWithinItsRange()
    {
        Game.Run("0 show");
        Light light = Game.Get<Light>("Light");
        float low = 1;
        float high = 1;
        // A random walk: a minute of frames makes it wander and meet its limits.
        for (int frame = 0; frame < 3600; frame++)
        {
            Game.Frames(1.0 / 60);
            Assert.InRange(light.intensity, 0.3f, 1.3f);
            low = System.Math.Min(low, light.intensity);
            high = System.Math.Max(high, light.intensity);
        }
        // Both bounds start at 1, so a spread above 0.2 shows the intensity moved.
        Assert.True(high - low > 0.2f);
    }

    [Fact]
    public void TextScalesWithTheScreenHeight()
    {
        // The screen is set before the level loads, so the title is sized for a height of 1080
        // pixels.
        Levels.Register();
        Host.SetScreen(1920, 1080);
        Host.Load("TitleScreen");
        Game.Frames(1.0 / 60);
        Assert.Equal(96, Game.Get<GUIText>("Title").fontSize);
    }

    [Fact]
    public void TheTimingTextFollowsOneSineArchThenTheFaderGoes()
    {
        // The level loads at 1.02 s, so 2.6 s is 1.57 s into it.
        Game.Run(Game.PlayClick + "2.6 show");
        // At 1.57 s into the level, close to pi/2, the arch is at its top, so the alpha is 1.
        Assert.Equal(1, Game.Get<GUIText>("TimingText").color.a, 0.01);
        Game.Frames(1.5);
        Assert.NotNull(Game.Get<TimingTextFader>("TimingText"));
        // At 4.1 s the level is 3.08 s old, and at 4.2 s it is 3.18 s old, on either side of pi;
        // by then the fader has removed itself, but the GUIText stays.
        Game.Frames(0.1);
        Assert.Null(Game.Get<TimingTextFader>("TimingText"));
        Assert.NotNull(Game.Get<GUIText>("TimingText"));
    }

    [Fact]
    public void TheDebugCursorFollowsTheMouse()
    {
        Game.Run("0.5 move 534 378\n0.6 show");
        Vector3 cursor = Game.Find("Cursor").transform.position;
        // Pixel 534 378 maps to world point 1, 2, 0.
        Assert.Equal((1, 2, 0), (System.Math.Round(cursor.x, 3), System.Math.Round(cursor.y, 3), (double)cursor.z));
    }
}
