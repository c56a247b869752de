// Stand-in for the Unity engine (UnityEngine): values, time, input, logging, assets, attributes
// and the Animator; it is not Unity. Members marked [host] are called by example/ alone.
using System;
using System.Collections.Generic;
using System.Linq;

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

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.##}, {y:0.##})";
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        internal static float frameLength;

        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// The frame's length times timeScale, so a timeScale of 0 freezes whatever counts on it.
        /// </summary>
        public static float deltaTime => frameLength * timeScale;
    }

    public enum KeyCode
    {
        P,
        Escape
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// [host] Presses key: GetKeyDown gives true for it until the end of the next frame.
        /// </summary>
        public static void Press(KeyCode key) => down.Add(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void EndFrame() => down.Clear();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// [host] What loading an asset gives: a new, empty instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>
    /// Plays what the scene sets on it: a method sent with SendMessage a set time after the
    /// Animator starts, or after a named trigger. Its clock runs on Time.deltaTime.
    /// </summary>
    public class Animator : Behaviour
    {
        private List<(string trigger, float delay, string method)> events = new List<(string, float, string)>();
        private List<(float time, string method)> pending = new List<(float, string)>();
        private float clock;

        /// <summary>
        /// [host] delay seconds after trigger (null: after the Animator starts), sends method.
        /// </summary>
        public void AddEvent(string trigger, float delay, string method)
        {
            events.Add((trigger, delay, method));
        }

        public void SetTrigger(string name)
        {
            Schedule(name);
        }

        private void Start()
        {
            Schedule(null);
        }

        private void Schedule(string trigger)
        {
            foreach ((string eventTrigger, float delay, string method) in events.Where(e => e.trigger == trigger))
            {
                pending.Add((clock + delay, method));
            }
        }

        internal void Tick()
        {
            clock += Time.deltaTime;
            foreach ((float time, string method) due in pending.Where(p => p.time <= clock).ToArray())
            {
                pending.Remove(due);
                gameObject.SendMessage(due.method);
            }
        }
    }
}
