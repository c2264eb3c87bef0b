/*
 * Holds one pattern's notes and audio clips and counts how many notes succeeded or failed. Song
 * pulls notes one at a time through getNextNote, and each Note reports back through onNoteSuccess
 * or onNoteFail. The first report starts playback of the patterns, and once every note has
 * reported, EndOfPattern runs after the last note's length in ticks. The pattern passes only when
 * every note succeeded; restart clears the counters for another attempt.
 */
using UnityEngine;

public class SinglePattern : MonoBehaviour
{
    public NoteData[] notes;

    public AudioClip mainAudio;
    public AudioClip transitionPass;
    public AudioClip transitionFail;

    public const float playDelay = 0.05f;

    private int noteIndex = 0;
    private int noteSuccessCount = 0;
    private int noteFailCount = 0;
    private bool playing = false;

    void Start()
    {
        // The audio stays muted until a note succeeds, and each failure mutes it again.
        audio.mute = true;
    }

    public bool isFinished()
    {
        return (noteSuccessCount == notes.Length);
    }

    // called by spawner
    public NoteData getNextNote()
    {
        int thisIndex = noteIndex;
        // The index advances even past the end, so UpcomingNoteIsHold also sees that the notes
        // have run out.
        noteIndex++;

        if (thisIndex >= notes.Length)
        {
            return null;
        }

        return notes[thisIndex];
    }

    public void onNoteSuccess()
    {
        noteSuccessCount++;

        onNoteHelper();

        if (audio.mute)
        {
            audio.mute = false;
        }
    }

    public void onNoteFail()
    {
        noteFailCount++;

        onNoteHelper();

        if (!audio.mute)
        {
            audio.mute = true;
        }
    }

    private void onNoteHelper()
    {
        if (!playing)
        {
            Song.currentSong.PlayPatterns();
            playing = true;
        }

        if (noteSuccessCount + noteFailCount >= notes.Length)
        {
            // For example, a last note of length 4 at 120 BPM waits 4 × 0.125 s = 0.5 s.
            Invoke("EndOfPattern", (float)(notes[notes.Length - 1].length * Song.currentSong.timePerTick));
        }
    }

    public void EndOfPattern()
    {
        PlayTransitionAudio();

        if (isFinished())
        {
            Song.currentSong.onPatternFinished();
        }
        else
        {
            Song.currentSong.onPatternFailed();
        }
    }

    public void PlayMainAudio(bool loop=false)
    {
        // A passed pattern played once is quieter (0.8) than one that is looping or not yet
        // passed.
        if (isFinished() && !loop)
        {
            audio.volume = 0.8f;
        }
        else
        {
            audio.volume = 1.0f;
        }

        audio.mute = false;
        audio.clip = mainAudio;
        audio.time = playDelay;
        audio.loop = loop;
        audio.Play();
    }

    public void PlayTransitionAudio()
    {
        audio.volume = 1.0f;
        audio.mute = false;
        if (isFinished())
        {
            audio.clip = transitionPass;
        }
        else
        {
            audio.clip = transitionFail;
        }
        audio.time = playDelay;
        audio.Play();
    }

    public void restart()
    {
        noteIndex = 0;
        noteSuccessCount = 0;
        noteFailCount = 0;
        playing = false;
    }

    public bool UpcomingNoteIsHold()
    {   
        if (noteIndex >= notes.Length)
        {
            return false;
        }

        return notes[noteIndex].type == NoteData.NoteType.HOLD;
    }
}
