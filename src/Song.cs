/*
 * Sequences the song's patterns on a tick clock read from the audio DSP time, at four ticks per
 * beat. Update counts elapsed ticks and spawns the current pattern's next note when the countdown
 * from the previous note's length runs out. SinglePattern reports back when a pattern passes or
 * fails: passing advances to the next pattern, failing restarts the same one, and both reset the
 * clock. Clearing the last pattern leads to victory, which shows the credits and loops the audio
 * of every pattern. Other classes reach this object through currentSong, which Awake sets.
 */
using UnityEngine;

public class Song : MonoBehaviour
{
    public static Song currentSong;

    public float BPM;
    public double timePerTick;

    public SinglePattern[] patterns;
    public Target[] targets;
    public Transform Credits;
    public FadeInAndOut successMessage;
    public FadeInAndOut failMessage;

    private int currentPatternIndex;
    private int ticksUntilNote;
    private int tickCounter;
    private double startTime;
    private bool victory = false;

    private bool firstFrame = true;

    void Awake()
    {
        currentSong = this;
    }

    // Use this for initialization
    void Start()
    {
        // At 120 BPM a tick lasts 0.125 s, a quarter of a beat.
        timePerTick = 60.0 / BPM / 4.0;
    }

    void Update()
    {
        if (firstFrame)
        {
            firstFrame = false;

            currentPatternIndex = 0;
            tickCounter = 0;

            // The first frame only sets up state; tick counting starts on the next frame.
            startTime = AudioSettings.dspTime;

            victory = false;

            ticksUntilNote = 5;  // fudge it a bit

            return;
        }

        if (victory)
        {
            return;
        }

        double difference = AudioSettings.dspTime - startTime;
        // At most one tick is counted per frame, so after a long frame the missed ticks are caught
        // up one per frame rather than skipped.
        if (difference >= (tickCounter + 1) * timePerTick)
        {
            tickCounter++;
            ticksUntilNote--;
        }

        if (ticksUntilNote <= 0)
        {
            nextNote();
        }
    }

    // actually spawns note
    private void nextNote()
    {
        SinglePattern curPattern = CurrentPattern();
        if (curPattern == null)
        {
            return;
        }

        NoteData note = curPattern.getNextNote();
        if (note == null)
        {
            return;
        }

        // The next spawn waits this note's length in ticks.
        ticksUntilNote = note.length;

        targets[note.targetIndex].spawnNote(note.type, note.mouseButton, CurrentPattern(), note.length);
    }

    private void onVictory()
    {
        victory = true;

        Credits.gameObject.SetActive(true);
        
        PlayPatterns(true);
    }

    // called by SinglePattern
    public void onPatternFinished()
    {
        // After the last pattern, the index goes out of range, which makes CurrentPattern return
        // null and stops note spawning.
        currentPatternIndex++;
        if (currentPatternIndex >= patterns.Length)
        {
            if (patterns[patterns.Length - 1].transitionPass == null)
            {
                onVictory();
            }
            else
            {
                // Victory waits for the final pattern's pass transition clip to finish.
                Invoke("onVictory", patterns[patterns.Length - 1].transitionPass.length);
            }
        }

        // play "success" message
        successMessage.FadeInOut();

        // reset timings
        onPatternHelper();

    }

    public void onPatternFailed()
    {
        // resets the current pattern's success and fail counts
        CurrentPattern().restart();

        // play "failure" message
        failMessage.FadeInOut();

        // reset timings
        onPatternHelper();
    }

    private void onPatternHelper()
    {
        startTime = AudioSettings.dspTime;
        tickCounter = 0;
        // A zero countdown makes the next pattern's first note spawn on the following Update.
        ticksUntilNote = 0;
    }

    public SinglePattern CurrentPattern()
    {
        if (currentPatternIndex >= patterns.Length)
        {
            return null;
        }

        return patterns[currentPatternIndex];
    }

    /// <summary>
    /// Layers the current pattern's audio over every earlier pattern's; the bound check covers the
    /// index one past the final pattern.
    /// </summary>
    public void PlayPatterns(bool loop=false)
    {
        // play currently active song and all those before it
        for (int i = 0; i <= currentPatternIndex; i++)
        {
            if (i >= patterns.Length)
            {
                break;
            }

            patterns[i].PlayMainAudio(loop);
        }
    }
}
