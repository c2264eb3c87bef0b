// Stand-in for the Unity engine (4.x API), not Unity's code: the value types and the static
// services (time, input, screen, application) that the scripts read.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0, 1);
        }

        public static float Sin(float f)
        {
            return (float)System.Math.Sin(f);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Between 0 and 1.
        /// </summary>
        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Host.deltaTime; }
        }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// The audio clock: here the total game time.
        /// </summary>
        public static double dspTime
        {
            get { return Host.time; }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 960;
        public static int height { get; internal set; } = 540;
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Host.mouse; }
        }

        /// <summary>
        /// True only in the frame in which the button went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return Host.pressed[button];
        }

        public static bool GetMouseButton(int button)
        {
            return Host.held[button];
        }
    }

    public static class Application
    {
        /// <summary>
        /// Replaces the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }
}
