/*
 * Acts as one note lane. It spawns note prefabs at a fixed x at its own height, moving right so
 * they reach x = 0 eight ticks later. It judges mouse input while the pointer is over its
 * collider. Notes add themselves to notesInGoalArea at the goal start, and a matching click or
 * hold activates and removes them. A click that matches no waiting note sets a fail state, which
 * blocks input until FailEffect finishes fading and calls ClearFailStatus.
 */
using UnityEngine;
using System.Collections.Generic;

public class Target : MonoBehaviour
{
    public Transform NotePrefabClickLeft;
    public Transform NotePrefabClickRight;
    public Transform NotePrefabHoldLeft;
    public Transform NotePrefabHoldRight;
    public Transform NotePrefabSilent;
    public FadeInAndOut goalAreaGlow;
    public FailEffect failEffect;
    /// <summary>
    /// This field is static, so every lane shares the same spawn x.
    /// </summary>
    public static float spawnOffset = -6.3f;

    private Vector3 spawnPoint;

    private bool failStatus = false;
    /// <summary>
    /// Note adds to this list on entering GoalBegin. Entries are removed here on activation, or by
    /// Note when it reaches GoalEnd unactivated.
    /// </summary>
    public List<Note> notesInGoalArea = new List<Note>();

    // Use this for initialization
    void Start()
    {
        // Only this lane's y is used; x comes from spawnOffset and z is zero.
        spawnPoint = new Vector3(spawnOffset, transform.position.y, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void checkMouseClick(int button, ref bool noteSuccess, ref bool incorrectClick)
    {
        bool mouseClicked = false;
        bool activatedNote = false;

        if (Input.GetMouseButtonDown(button))
        {
            mouseClicked = true;

            // Only the first matching click note is activated per press. The break leaves the loop
            // right after the removal, so enumeration never continues over the changed list.
            foreach (Note noteInGoalArea in notesInGoalArea)
            {
                if (noteInGoalArea.GetMouseButton() == button && noteInGoalArea.GetType() == NoteData.NoteType.CLICK)
                {
                    activatedNote = true;
                    noteInGoalArea.SetActivated();
                    notesInGoalArea.Remove(noteInGoalArea);
                    break;
                }
            }
        }

        if (mouseClicked)
        {
            if (activatedNote)
            {
                noteSuccess = true;
            }
            else
            {
                incorrectClick = true;
            }
        }
    }

    private void checkMouseHold(int button)
    {
        // Matches are collected first and removed afterwards, because a List cannot be changed
        // while it is being enumerated.
        List<Note> activatedNotes = new List<Note>();

        // A hold note activates on any frame the button is down while the note is in the goal
        // area, not only on a fresh press.
        if (Input.GetMouseButton(button))
        {
            foreach (Note noteInGoalArea in notesInGoalArea)
            {
                if (noteInGoalArea.GetMouseButton() == button && noteInGoalArea.GetType() == NoteData.NoteType.HOLD)
                {
                    noteInGoalArea.SetActivated();
                    activatedNotes.Add(noteInGoalArea);
                }
            }
        }

        foreach (Note note in activatedNotes)
        {
            notesInGoalArea.Remove(note);
        }
    }

    private void OnMouseOver()
    {
        if (failStatus == true)
        {
            return;
        }

        bool noteSuccess = false;
        bool incorrectClick = false;

        // Both buttons are checked each frame, and a stray click on one button still counts as a
        // failure even if the other button hit a note.
        checkMouseClick(0, ref noteSuccess, ref incorrectClick);
        checkMouseClick(1, ref noteSuccess, ref incorrectClick);
        checkMouseHold(0);
        checkMouseHold(1);

        if (incorrectClick)
        {
            failStatus = true;
            failEffect.Trigger();
        }
        else if (noteSuccess)
        {
            goalAreaGlow.FadeInOut();
        }
    }

    // Spawns a note at the spawn point with the specified velocity
    public void spawnNote(NoteData.NoteType noteType, int mouseButton, SinglePattern parentPattern, int noteLength)
    {
        Transform newNote = null;

        switch (noteType)
        {
            case NoteData.NoteType.CLICK:
                if (mouseButton == 0)
                {
                    newNote = Instantiate(NotePrefabClickLeft) as Transform;
                }
                else if (mouseButton == 1)
                {
                    newNote = Instantiate(NotePrefabClickRight) as Transform;
                }
                break;
            case NoteData.NoteType.HOLD:
                if (mouseButton == 0)
                {
                    newNote = Instantiate(NotePrefabHoldLeft) as Transform;
                }
                else if (mouseButton == 1)
                {
                    newNote = Instantiate(NotePrefabHoldRight) as Transform;
                }
                break;
            case NoteData.NoteType.SILENT:
                newNote = Instantiate(NotePrefabSilent) as Transform;
                break;
        }

        newNote.GetComponent<Note>().SetParentPattern(parentPattern);
        newNote.GetComponent<Note>().SetType(noteType);
        newNote.GetComponent<Note>().SetMouseButton(mouseButton);
        // These setters run before the note's Start, which reads the parent pattern.
        newNote.GetComponent<Note>().SetNoteLength(noteLength);

        newNote.parent = transform;
        newNote.position = spawnPoint;

        // 8 ticks to play area

        float distance = -spawnOffset;
        // For example, spawnOffset -6.3 at 120 BPM gives 8 × 0.125 = 1 s, so notes move at 6.3
        // units per second to reach x = 0.
        float time = (float)(8.0 * Song.currentSong.timePerTick);
        float speed = distance / time;

        newNote.GetComponent<Note>().SetVelocity(new Vector2(speed, 0));
    }

    public void ClearFailStatus()
    {
        failStatus = false;
    }
}
