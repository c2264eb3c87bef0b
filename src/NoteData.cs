/*
 * Serializable description of one pattern note: its kind, mouse button, target lane index, and the
 * number of ticks until the next note spawns.
 */
using UnityEngine;

[System.Serializable]
public class NoteData
{
    public enum NoteType
    {
        CLICK,
        HOLD,
        SILENT,
    };
    public int mouseButton;
    public NoteType type;
    public int targetIndex;
    public int length = 4;  // in units of patternTickPeriod
}
