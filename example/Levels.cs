// The engine's part: builds the two levels in code, as Unity would load them from scene files.
// Art and sound are blank placeholders: sprites are a SpriteRenderer with a colour, clips an
// AudioClip with a name and a length.
using UnityEngine;

/// <summary>
/// Scene builders registered by name; Host.Load runs one while holding back every Awake, then wakes
/// the active roots, so all objects here are wired and parented before any script wakes.
/// </summary>
public static class Levels
{
    public static void Register()
    {
        Host.Register("TitleScreen", BuildTitleScreen);
        Host.Register("InGame", BuildInGame);
    }

    /// <summary>
    /// World units with the camera at the origin: the title at y 3 sits above the play button at -1
    /// and the exit button at -3.
    /// </summary>
    private static void BuildTitleScreen()
    {
        MakeCamera();
        MakeText("Title", 0, 3, 48);
        GameObject light = Make("Light", null, 0, 2);
        light.AddComponent<Light>();
        light.AddComponent<LightFlicker>();
        FadeInAndOut glow = Glow("StartupGlow", null, 0, 3);
        glow.gameObject.AddComponent<StartupGlow>();
        Sprite(Make("Cursor", null, 0, 0), 1).gameObject.AddComponent<DebugCursor>();
        MakeButton<PlayButton>("PlayButton", null, 0, -1);
        MakeButton<ExitButton>("ExitButton", null, 0, -3);
    }

    private static void BuildInGame()
    {
        MakeCamera();

        // Prefabs wait under an inactive holder, out of the running scene.
        GameObject prefabs = Make("Prefabs", null, 0, -20);
        // The inactive holder keeps the prefabs out of Host's frame pass, so they neither move,
        // collide nor update; a clone of one is a root with the prefab's own active flag, true, so
        // it does run.
        prefabs.SetActive(false);
        Transform clickLeft = MakeNote("NoteClickLeft", prefabs, true);
        Transform clickRight = MakeNote("NoteClickRight", prefabs, true);
        Transform holdLeft = MakeNote("NoteHoldLeft", prefabs, true);
        Transform holdRight = MakeNote("NoteHoldRight", prefabs, true);
        Transform silent = MakeNote("NoteSilent", prefabs, false);

        Target[] targets = new Target[2];
        for (int i = 0; i < targets.Length; i++)
        {
            // Lane i sits at y 1.5 - 3i, so at 1.5 and -1.5; their 2-high boxes then span 0.5 to
            // 2.5 and -2.5 to -0.5 and never touch.
            GameObject lane = Make("Lane" + i, null, 0, 1.5f - 3 * i);
            Sprite(lane, 1);
            Box(lane, 16, 2);
            // Make takes world coordinates, so passing the lane's own y centres the effect on the
            // lane.
            GameObject fail = Make("FailEffect", lane, 0, lane.transform.position.y);
            Sprite(fail, 0);
            fail.AddComponent<AudioSource>().clip = Clip("FailSound", 0.5f);

            targets[i] = lane.AddComponent<Target>();
            targets[i].NotePrefabClickLeft = clickLeft;
            targets[i].NotePrefabClickRight = clickRight;
            targets[i].NotePrefabHoldLeft = holdLeft;
            targets[i].NotePrefabHoldRight = holdRight;
            targets[i].NotePrefabSilent = silent;
            targets[i].goalAreaGlow = Glow("GoalGlow", lane, 0, lane.transform.position.y);
            targets[i].failEffect = fail.AddComponent<FailEffect>();
        }

        // The goal area lies between these two, on either side of x 0.
        Box(Make("GoalBegin", null, -1, 0), 0.2f, 8).gameObject.layer = 2;
        // Layer 2 hides both markers from the mouse test; having no body, they trigger only with a
        // box that has one, such as a note's, and never with the lanes they cross.
        Box(Make("GoalEnd", null, 1, 0), 0.2f, 8).gameObject.layer = 2;

        GUIText timingText = MakeText("TimingText", 0, 4, 32);
        timingText.gameObject.AddComponent<TimingTextFader>();

        GameObject credits = Make("Credits", null, 0, 0);
        Credits rolling = credits.AddComponent<Credits>();
        rolling.disableInput = new GameObject[] { targets[0].gameObject, targets[1].gameObject };
        rolling.fadeOut = new SpriteRenderer[] { targets[0].GetComponent<SpriteRenderer>(), targets[1].GetComponent<SpriteRenderer>() };
        rolling.fadeOutText = new GUIText[] { timingText };
        rolling.fadeIn = new FadeInAndOut[] { Glow("CreditLine1", credits, 0, 2), Glow("CreditLine2", credits, 0, 1) };
        MakeButton<MenuButton>("MenuButton", credits, 0, -4);
        // Deactivated once its children exist, so at load none of them wakes or takes the mouse;
        // Awake reaches them when it is set active.
        credits.SetActive(false);

        Song song = Make("Song", null, 0, 0).AddComponent<Song>();
        // At 120 beats a minute a beat is 0.5 s, which is 30 frames at Program's 60 a second.
        song.BPM = 120;
        song.targets = targets;
        song.Credits = credits.transform;
        song.successMessage = Glow("SuccessMessage", null, 0, 3);
        song.failMessage = Glow("FailMessage", null, 0, -3);
        // Every targetIndex used is 0 or 1, matching the two entries of song.targets, and every
        // mouseButton is 0 or 1, within Host's three buttons.
        song.patterns = new SinglePattern[]
        {
            MakePattern("Pattern1", song,
                Note(NoteData.NoteType.CLICK, 0, 0),
                Note(NoteData.NoteType.CLICK, 1, 1),
                Note(NoteData.NoteType.SILENT, 0, 0)),
            MakePattern("Pattern2", song,
                Note(NoteData.NoteType.CLICK, 1, 1),
                Note(NoteData.NoteType.HOLD, 1, 1)),
        };
    }

    /// <summary>
    /// Parents first, then places, so x and y are world coordinates: a child made at (0, -20) under
    /// a parent at (0, -20) gets a zero local offset.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    private static SpriteRenderer Sprite(GameObject gameObject, float alpha)
    {
        SpriteRenderer sprite = gameObject.AddComponent<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, alpha);
        return sprite;
    }

    private static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A sprite that starts hidden and fades in and out on demand.
    /// </summary>
    private static FadeInAndOut Glow(string name, GameObject parent, float x, float y)
    {
        GameObject gameObject = Make(name, parent, x, y);
        Sprite(gameObject, 0);
        return gameObject.AddComponent<FadeInAndOut>();
    }

    private static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    /// <summary>
    /// Make leaves it at the origin before z moves to -10; orthographic size 5 on a 960 by 540
    /// screen shows y -5 to 5 and x about -8.89 to 8.89.
    /// </summary>
    private static void MakeCamera()
    {
        GameObject camera = Make("Main Camera", null, 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
    }

    private static GUIText MakeText(string name, float x, float y, int fontSize)
    {
        GUIText text = Make(name, null, x, y).AddComponent<GUIText>();
        text.fontSize = fontSize;
        text.gameObject.AddComponent<TextScaler>();
        return text;
    }

    /// <summary>
    /// A button 4 by 1 units whose child 0 is its hover glow.
    /// </summary>
    private static void MakeButton<T>(string name, GameObject parent, float x, float y) where T : MonoBehaviour, new()
    {
        GameObject button = Make(name, parent, x, y);
        Box(button, 4, 1);
        // T goes on before Button, so Host's Send calls T's mouse handlers first for each message.
        button.AddComponent<T>();
        button.AddComponent<Button>();
        Glow(name + "Glow", button, x, y);
    }

    private static Transform MakeNote(string name, GameObject holder, bool visible)
    {
        // Every part starts at y -20, the holder's height and below the view, so each has a zero
        // local offset and moves with its note.
        GameObject note = Make(name, holder, 0, -20);
        // Layer 2 hides notes from the mouse test; the body makes their box overlaps fire
        // triggers.
        note.layer = 2;
        note.AddComponent<Rigidbody2D>();
        Box(note, 0.5f, 0.5f);
        if (visible)
        {
            Sprite(note, 1);
        }
        GameObject hit = Make("Hit", note, 0, -20);
        Sprite(hit, 1);
        hit.SetActive(false);
        Glow("HoldTrace", note, 0, -20);
        note.AddComponent<Note>();
        return note.transform;
    }

    private static NoteData Note(NoteData.NoteType type, int mouseButton, int targetIndex)
    {
        return new NoteData { type = type, mouseButton = mouseButton, targetIndex = targetIndex };
    }

    private static SinglePattern MakePattern(string name, Song song, params NoteData[] notes)
    {
        GameObject gameObject = Make(name, song.gameObject, 0, 0);
        gameObject.AddComponent<AudioSource>();
        SinglePattern pattern = gameObject.AddComponent<SinglePattern>();
        pattern.notes = notes;
        // With the song's BPM of 120, the 2-second main clip spans four beats and each 1-second
        // transition two.
        pattern.mainAudio = Clip(name + "Main", 2);
        pattern.transitionPass = Clip(name + "Pass", 1);
        pattern.transitionFail = Clip(name + "Fail", 1);
        return pattern;
    }
}
