/*
 * Represents one spawned note moving across its Target lane. Trigger contacts with objects named
 * GoalBegin and GoalEnd drive its life. Entering GoalBegin adds it to the parent Target's
 * notesInGoalArea so input can activate it. Reaching GoalEnd reports success or failure to its
 * SinglePattern. Target calls SetParentPattern and the other setters right after instantiating,
 * before Start reads parentPattern. The sprite fades in over a quarter second, and the object is
 * destroyed once it passes the right edge of the view.
 */
using UnityEngine;

public class Note : MonoBehaviour
{
    private NoteData.NoteType type = NoteData.NoteType.CLICK;
    private bool activated = false;
    private SinglePattern parentPattern;
    private float lifetime = 0;
    private Color spriteColor;
    private int mouseButton;
    private int noteLength;

    void Awake()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {    
            spriteColor = GetComponent<SpriteRenderer>().color;
            spriteColor.a = 0;
            GetComponent<SpriteRenderer>().color = spriteColor;
        }
    }
    void Start()
    {
        // This checks the pattern's next unspawned note, because getNextNote has already moved the
        // index past this note by the time Start runs.
        if (parentPattern.UpcomingNoteIsHold())
        {
            ShowHoldTrace();
        }
    }

    void Update()
    {
        lifetime += Time.deltaTime;

        if (GetComponent<SpriteRenderer>() != null)
        {
            // Alpha rises at 4 per second from spawn, so the note is fully opaque after 0.25 s.
            spriteColor.a = Mathf.Clamp01(lifetime * 4);
            GetComponent<SpriteRenderer>().color = spriteColor;
        }

        // This point is two world units past the right edge of the main orthographic camera's
        // view.
        if (transform.position.x > 2 + Camera.main.orthographicSize * Camera.main.aspect)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.transform.name == "GoalBegin")
        {
            if (type != NoteData.NoteType.SILENT)
            {
                transform.parent.GetComponent<Target>().notesInGoalArea.Add(this);
            }
        }
        else if (other.gameObject.transform.name == "GoalEnd")
        {
            // Silent notes need no input and count as successes. A failed, unactivated note is not
            // destroyed here; the off-screen check in Update removes it later.
            if (activated || type == NoteData.NoteType.SILENT)
            {
                parentPattern.onNoteSuccess();
                Destroy(gameObject);

            }
            else
            {
                transform.parent.GetComponent<Target>().notesInGoalArea.Remove(this);
                parentPattern.onNoteFail();
            }
        }
    }


    public void SetParentPattern(SinglePattern parentPattern)
    {
        this.parentPattern = parentPattern;
    }

    public void SetVelocity(Vector2 velocity)
    {
        rigidbody2D.velocity = velocity;
    }

    public void SetActivated()
    {
        activated = true;

        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void SetMouseButton(int button)
    {
        mouseButton = button;
    }

    public int GetMouseButton()
    {
        return mouseButton;
    }

    public NoteData.NoteType GetType()
    {
        return type;
    }

    public void SetType(NoteData.NoteType type)
    {
        this.type = type;
    }

    public void SetNoteLength(int noteLength)
    {
        this.noteLength = noteLength;
    }

    public void ShowHoldTrace()
    {
        Transform holdTrace = transform.FindChild("HoldTrace").transform;

        Vector3 holdTraceScale = holdTrace.localScale;
        // For length 4, the trace is scaled to 6 units wide.
        holdTraceScale.x = 1.5f * noteLength;  // 1.5 is sprite's natural width
        holdTrace.localScale = holdTraceScale;

        holdTrace.gameObject.GetComponent<FadeInAndOut>().FadeIn();
    }
}
