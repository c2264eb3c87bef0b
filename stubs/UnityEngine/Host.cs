// Stand-in for the Unity engine (4.x API), not Unity's code: the engine's main loop, driven by a
// host program. It loads levels that the host builds in code, runs frames in Unity's order and
// sends the scripts their messages by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly HashSet<(BoxCollider2D, BoxCollider2D)> overlaps = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static readonly List<Object> destroys = new List<Object>();
        private static readonly bool[] heldLastFrame = new bool[3];
        private static bool loading;
        private static GameObject hovered;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly bool[] held = new bool[3];
        internal static readonly bool[] pressed = new bool[3];
        internal static Vector3 mouse;
        internal static double time;
        internal static float deltaTime;
        internal static string pendingLevel;

        public static event Action<string> LevelLoaded;

        /// <summary>
        /// Set by Application.Quit; the host stops when it sees it.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public static IEnumerable<GameObject> Roots
        {
            get { return objects.Where(o => o.transform.parent == null).ToList(); }
        }

        public static void Register(string level, Action build)
        {
            levels[level] = build;
        }

        /// <summary>
        /// Replaces the scene with the level that its builder makes, then wakes its active objects.
        /// </summary>
        public static void Load(string level)
        {
            // Unity sends OnDestroy to a scene's objects when another level loads; this stub drops
            // them without any message, and Remove below sends none either.
            objects.Clear();
            invokes.Clear();
            overlaps.Clear();
            destroys.Clear();
            hovered = null;
            pendingLevel = null;

            loading = true;
            levels[level]();
            loading = false;
            foreach (GameObject root in Roots)
            {
                Awake(root);
            }
            LevelLoaded?.Invoke(level);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// Screen pixels, origin bottom left.
        /// </summary>
        public static void SetMouse(float x, float y)
        {
            mouse = new Vector3(x, y, 0);
        }

        public static void SetButton(int button, bool down)
        {
            held[button] = down;
        }

        public static void RunFrame(float seconds)
        {
            deltaTime = seconds;
            time += seconds;
            for (int button = 0; button < held.Length; button++)
            {
                pressed[button] = held[button] && !heldLastFrame[button];
                heldLastFrame[button] = held[button];
            }

            List<Component> live = Live();
            // Bodies move by velocity times the frame's length, once a frame, with no gravity and
            // no collisions; Unity steps 2D physics in fixed steps and pulls a Rigidbody2D down by
            // gravity unless its gravity scale is zero.
            foreach (Rigidbody2D body in live.OfType<Rigidbody2D>())
            {
                body.transform.position += new Vector3(body.velocity.x * seconds, body.velocity.y * seconds, 0);
            }
            foreach (AudioSource source in live.OfType<AudioSource>())
            {
                source.Advance(seconds);
            }

            // A trigger fires when two boxes start to overlap and one of them has a body.
            List<BoxCollider2D> boxes = live.OfType<BoxCollider2D>().ToList();
            overlaps.RemoveWhere(pair => !boxes.Contains(pair.Item1) || !boxes.Contains(pair.Item2) || !pair.Item1.Overlaps(pair.Item2));
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i];
                    BoxCollider2D b = boxes[j];
                    // Any overlap with a body counts here; Unity also needs one of the two
                    // colliders to be a trigger, and sends OnTriggerStay2D and OnTriggerExit2D,
                    // which this stub never does.
                    if ((a.rigidbody2D != null || b.rigidbody2D != null) && a.Overlaps(b) && overlaps.Add((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }

            // Mouse messages go to the collider under the cursor; layer 2 is "Ignore Raycast".
            GameObject hit = null;
            Camera camera = Camera.main;
            if (camera != null)
            {
                Vector3 point = camera.ScreenToWorldPoint(mouse);
                hit = boxes.FirstOrDefault(box => box.gameObject.layer != 2 && box.Contains(point))?.gameObject;
            }
            if (hit != hovered)
            {
                if (hovered != null)
                {
                    Send(hovered, "OnMouseExit");
                }
                if (hit != null)
                {
                    Send(hit, "OnMouseEnter");
                }
                hovered = hit;
            }
            if (hit != null)
            {
                Send(hit, "OnMouseOver");
                // OnMouseUp, OnMouseDrag and OnMouseUpAsButton, which Unity also sends, never go
                // out in this stub.
                if (pressed[0])
                {
                    Send(hit, "OnMouseDown");
                }
            }

            // Scripts that appear during this pass start in the next frame.
            List<MonoBehaviour> scripts = Live().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update");
                }
            }

            for (var due = NextInvoke(); due.target != null; due = NextInvoke())
            {
                invokes.Remove(due);
                if (!due.target.destroyed)
                {
                    Call(due.target, due.method);
                }
            }

            foreach (Object obj in destroys)
            {
                Remove(obj);
            }
            destroys.Clear();

            if (pendingLevel != null)
            {
                Load(pendingLevel);
            }
        }

        internal static void Awake(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Awake(child.gameObject);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, time + delay));
        }

        internal static void Destroy(Object obj)
        {
            destroys.Add(obj);
        }

        private static (MonoBehaviour target, string method, double time) NextInvoke()
        {
            return invokes.Where(i => i.time <= time).OrderBy(i => i.time).FirstOrDefault();
        }

        private static List<Component> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        private static void Send(GameObject gameObject, string message, params object[] args)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, message, args);
            }
        }

        /// <summary>
        /// Finds the message by name, whatever its access, as Unity does.
        /// </summary>
        private static void Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.GetParameters().Length == args.Length)
            {
                info.Invoke(script, args);
            }
        }

        private static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            RemoveTree(gameObject);
        }

        /// <summary>
        /// Marks the components too, so that their pending Invokes are dropped.
        /// </summary>
        private static void RemoveTree(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                RemoveTree(child.gameObject);
            }
        }
    }
}
