/*
 * Drives the "InGame" level with Game.Run, then steps more frames with Game.Frames and inspects
 * the scene by path. Every script begins with Game.PlayClick, directly or through WinPattern1 and
 * Win, so the level loads at about 1.02 s and script times count from startup. Notes are found as
 * "(Clone)" children of Lane0 and Lane1. The results checked are their Hit child, alpha values and
 * the Song layers' AudioSource states. Rules holds the cases where a hit and a failure meet.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of "InGame": notes, hits and misses, patterns, music layers, victory.
/// </summary>
public class LevelTests
{
    [Fact]
    public void NotesSpawnOnTheTickClockFadeInCrossToTheGoalAndLeave()
    {
        // Tick 5 at 120 BPM falls in the frame that ends at 1.667 s.
        Game.Run(Game.PlayClick + "1.65 show");
        // At 1.65 s the tick has not yet come; one more 1/60 s frame spawns the note at its start
        // x of -6.3 with alpha 0.
        Assert.Null(Game.Find("Lane0/NoteClickLeft(Clone)"));
        Game.Frames(1.0 / 60);
        Assert.Equal(-6.3, Game.Find("Lane0/NoteClickLeft(Clone)").transform.position.x, 0.01);
        Assert.Equal(0, Game.Alpha("Lane0/NoteClickLeft(Clone)"));

        // The next note comes its length, 4 ticks, later in the lane of its targetIndex.
        Game.Frames(0.5);
        // Four ticks fill these 0.5 s, so a tick here is 1/8 s; the right note spawns now, and the
        // left one has fully faded in.
        Assert.Equal(-6.3, Game.Find("Lane1/NoteClickRight(Clone)").transform.position.x, 0.01);
        Assert.Equal(1, Game.Alpha("Lane0/NoteClickLeft(Clone)"));
        Game.Frames(0.5);
        Transform note = Game.Find("Lane0/NoteClickLeft(Clone)").transform;
        // One second after spawning the note is at x 0, so it travels 6.3 units per second.
        Assert.Equal(0, note.position.x, 0.01);

        // Missed, it flies on until 2 units past the right edge (x 10.9).
        Transform lane = Game.Find("Lane0").transform;
        // At 6.3 units per second, x 10.9 comes about 1.73 s after x 0, so the note is still a
        // child after 1.7 s and gone after 1.8 s.
        Game.Frames(1.7);
        Assert.Contains(note, Enumerable.Range(0, lane.childCount).Select(lane.GetChild));
        Game.Frames(0.1);
        Assert.DoesNotContain(note, Enumerable.Range(0, lane.childCount).Select(lane.GetChild));
    }

    [Fact]
    public void AClickInTheGoalAreaActivatesTheNoteWhichSucceedsAtGoalEnd()
    {
        // The press at 2.6 s is never released before the show, yet it activates the note.
        Game.Run(Game.PlayClick + "2 move 480 351\n2.6 press 0\n2.62 show");
        Assert.True(Game.Find("Lane0/NoteClickLeft(Clone)/Hit").activeSelf);
        Assert.True(Game.Alpha("Lane0/GoalGlow") > 0);

        // Another 0.3 s takes the activated note past the goal end, where it is removed and the
        // Pattern1 layer stays unmuted.
        Game.Frames(0.3);
        Assert.Null(Game.Find("Lane0/NoteClickLeft(Clone)"));
        Assert.False(Game.Get<AudioSource>("Song/Pattern1").mute);
    }

    [Fact]
    public void HoldingTheButtonActivatesAHoldNote()
    {
        Game.Run(Game.WinPattern1 + "5.25 press 1\n5.75 show");
        Assert.True(Game.Find("Lane1/NoteHoldRight(Clone)/Hit").activeSelf);
    }

    [Fact]
    public void APressOverALaneWithoutAClickNotePlaysItsFailEffect()
    {
        // At 1.6 s no note is in the goal yet, so the press over lane 0 (y 351) fails there alone.
        Game.Run(Game.PlayClick + "1.5 move 480 351\n1.6 press 0\n1.62 show");
        Assert.True(Game.Get<AudioSource>("Lane0/FailEffect").isPlaying);
        Assert.True(Game.Alpha("Lane0/FailEffect") > 0.95);
        Assert.False(Game.Get<AudioSource>("Lane1/FailEffect").isPlaying);
    }

    [Fact]
    public void MissedNotesFailThePatternWhichStartsAgain()
    {
        // No input: both click notes pass GoalEnd unactivated.
        Game.Run(Game.PlayClick + "3.35 show");
        // Missed notes mute the layer at once; 1.05 s later it has switched to its fail clip and
        // FailMessage shows.
        Assert.True(Game.Get<AudioSource>("Song/Pattern1").mute);
        Game.Frames(1.05);
        Assert.Equal("Pattern1Fail", Game.Get<AudioSource>("Song/Pattern1").clip.name);
        Assert.True(Game.Alpha("FailMessage") > 0);
        Assert.Equal(0, Game.Alpha("SuccessMessage"));
        // The pattern's notes are spawned again, so a fresh left note sits near its start x.
        Assert.True(Game.Find("Lane0/NoteClickLeft(Clone)").transform.position.x < -5);
    }

    [Fact]
    public void APassedPatternPulsesSuccessAndTheNextPatternsNotesCome()
    {
        Game.Run(Game.WinPattern1 + "4.5 show");
        AudioSource layer = Game.Get<AudioSource>("Song/Pattern1");
        Assert.Equal("Pattern1Pass", layer.clip.name);
        Assert.True(layer.isPlaying);
        Assert.True(Game.Alpha("SuccessMessage") > 0);
        Assert.Equal(0, Game.Alpha("FailMessage"));
        Assert.NotNull(Game.Find("Lane1/NoteClickRight(Clone)"));
        // The next pattern opens with a right note, and no left note is left over.
        Assert.Null(Game.Find("Lane0/NoteClickLeft(Clone)"));
    }

    [Fact]
    public void TheFirstResolvedNotePlaysTheLayersAndFinishedOnesAreQuieter()
    {
        Game.Run(Game.WinPattern1 + "5.25 press 1\n5.75 show");
        AudioSource first = Game.Get<AudioSource>("Song/Pattern1");
        AudioSource second = Game.Get<AudioSource>("Song/Pattern2");
        // Pattern1, already passed, plays its Main clip at 0.8 volume; Pattern2, still in
        // progress, plays at full volume.
        Assert.Equal(("Pattern1Main", true, false, 0.8f), (first.clip.name, first.isPlaying, first.mute, first.volume));
        Assert.Equal(("Pattern2Main", true, false, 1.0f), (second.clip.name, second.isPlaying, second.mute, second.volume));
    }

    [Fact]
    public void ANoteFollowedByAHoldNoteShowsItsHoldTrace()
    {
        Game.Run(Game.WinPattern1 + "4.6 show");
        Transform trace = Game.Find("Lane1/NoteClickRight(Clone)/HoldTrace").transform;
        // The right note at 4.6 s comes before the hold pressed at 5.25 s; its trace is stretched
        // to x scale 6 at full alpha.
        Assert.Equal(6, trace.localScale.x);
        Assert.Equal(1, Game.Alpha("Lane1/NoteClickRight(Clone)/HoldTrace"));
    }

    [Fact]
    public void VictoryRollsTheCreditsAndLoopsEveryLayer()
    {
        // Win releases the hold at 6 s; the credits are still inactive at 7.3 s and active 0.2 s
        // later.
        Game.Run(Game.Win + "7.3 show");
        Assert.False(Game.Find("Credits").activeSelf);
        Game.Frames(0.2);
        Assert.True(Game.Find("Credits").activeSelf);
        foreach (string pattern in new[] { "Pattern1", "Pattern2" })
        {
            AudioSource layer = Game.Get<AudioSource>("Song/" + pattern);
            Assert.Equal((pattern + "Main", true, true, 1.0f), (layer.clip.name, layer.isPlaying, layer.loop, layer.volume));
        }
    }

    /// <summary>
    /// Cases where two inputs or states meet and one must take precedence.
    /// </summary>
    public class Rules
    {
        [Fact]
        public void AWrongClickOutweighsAHitInTheSameFrame()
        {
            // The left click hits the note, the right one finds no right note.
            Game.Run(Game.PlayClick + "2 move 480 351\n2.6 press 0\n2.6 press 1\n2.62 show");
            Assert.True(Game.Find("Lane0/NoteClickLeft(Clone)/Hit").activeSelf);
            // Both presses come at 2.6 s: the note is still activated, but the fail effect plays
            // and GoalGlow stays at 0.
            Assert.True(Game.Get<AudioSource>("Lane0/FailEffect").isPlaying);
            Assert.Equal(0, Game.Alpha("Lane0/GoalGlow"));
        }

        [Fact]
        public void InputIsIgnoredWhileTheFailEffectShows()
        {
            // The press at 2.3 s finds no note and starts the fail effect; while that still shows,
            // the press at 2.6 s does not activate the note.
            Game.Run(Game.PlayClick + "2 move 480 351\n2.3 press 0\n2.35 release 0\n2.6 press 0\n2.62 show");
            Assert.True(Game.Alpha("Lane0/FailEffect") > 0);
            Assert.False(Game.Find("Lane0/NoteClickLeft(Clone)/Hit").activeSelf);
        }
    }
}
