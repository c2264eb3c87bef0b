// Stand-in for the Unity engine (4.x API), not Unity's code: the built-in components that the
// scripts use. Nothing is drawn and no sound device is opened; they hold the state a renderer and
// a mixer would read, and the host moves bodies and plays clips on in time.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic only.
    /// </summary>
    public sealed class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The scene's first active camera.
        /// </summary>
        public static Camera main
        {
            get { return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               centre.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize,
                               centre.z + position.z);
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public sealed class GUIText : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public int fontSize;
    }

    public sealed class Light : Component
    {
        public float intensity = 1;
    }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float volume = 1;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
            {
                return;
            }
            time += seconds;
            if (time < clip.length)
            {
                return;
            }
            if (loop)
            {
                time %= clip.length;
            }
            else
            {
                isPlaying = false;
                time = 0;
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    /// <summary>
    /// An axis-aligned box of the given size, centred on its object.
    /// </summary>
    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector3 point)
        {
            Vector3 centre = transform.position;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }
}
