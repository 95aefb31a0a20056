// Stand-in for the Unity engine (UnityEngine): the frame loop, time, input, screen, application and saved settings.
// Plain; Engine is not Unity's: it is the small host API that the example and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        private static HashSet<(Collider, Collider)> _overlaps = new HashSet<(Collider, Collider)>();

        public static bool HasQuit { get; private set; }

        public static void Frame(float step)
        {
            var objects = Objects.ToArray();
            foreach (var behaviour in Behaviours(objects).Where(b => !b._started))
            {
                behaviour._started = true;
                behaviour.Message("Start");
            }

            Time._clock += step;
            RealTime.deltaTime = step;
            Triggers();
            foreach (var behaviour in Behaviours(objects).Where(b => b._started))
                behaviour.Message("Update");

            foreach (var go in Doomed.ToArray())
            {
                foreach (var gone in go.Tree().ToArray())
                {
                    gone._destroyed = true;
                    gone._components.ForEach(c => c._destroyed = true);
                    Objects.Remove(gone);
                }

                if (go.transform._parent != null)
                    go.transform._parent._children.Remove(go.transform);
            }

            Doomed.Clear();
            if (Application._quit)
                Quit();
        }

        public static void PressKey(KeyCode key, float step)
        {
            Input._down = key;
            Frame(step);
            Input._down = KeyCode.None;
            if (HasQuit)
                return;

            Input._up = key;
            Frame(step);
            Input._up = KeyCode.None;
        }

        public static bool Click(string name)
        {
            var collider = Colliders().FirstOrDefault(c => c.name == name);
            if (collider == null)
                return false;

            collider.gameObject.SendMessage("OnClick");
            return true;
        }

        public static void Quit()
        {
            foreach (var go in Objects.ToArray())
                go.SendMessage("OnApplicationQuit");
            HasQuit = true;
        }

        public static void Clear()
        {
            Objects.Clear();
            Doomed.Clear();
            _overlaps.Clear();
            Time._clock = 0;
            HasQuit = Application._quit = false;
        }

        internal static void Wake(GameObject root)
        {
            foreach (var go in root.Tree().Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (var behaviour in go._components.OfType<Behaviour>().ToArray())
                    behaviour.Wake();
            }
        }

        private static IEnumerable<Behaviour> Behaviours(GameObject[] objects)
        {
            return objects.Where(go => go.activeInHierarchy && go)
                .SelectMany(go => go._components.OfType<Behaviour>().ToArray()).Where(b => b.enabled);
        }

        // The enabled colliders of active objects: what a tap or a trigger can meet.
        private static Collider[] Colliders()
        {
            return Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Collider>())
                .Where(c => c != null && c.enabled).ToArray();
        }

        private static void Triggers()
        {
            var colliders = Colliders();
            var overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    var d = a.transform.position - b.transform.position;
                    // Overlap here is a test of boxes of the collider size centred on world
                    // positions, without scale or rotation, and any two enabled colliders count;
                    // Unity sends OnTriggerEnter only when a trigger collider and a Rigidbody take
                    // part.
                    if (Mathf.Abs(d.x) * 2 >= a.size.x + b.size.x || Mathf.Abs(d.y) * 2 >= a.size.y + b.size.y)
                        continue;

                    var pair = (a, b);
                    overlaps.Add(pair);
                    if (_overlaps.Contains(pair))
                        continue;

                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            }

            _overlaps = overlaps;
        }
    }

    public static class Time
    {
        internal static double _clock;

        public static float realtimeSinceStartup
        {
            // Advances only by the steps passed to Frame, not by wall-clock time as in Unity.
            get { return (float)_clock; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode _down;
        internal static KeyCode _up;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == _down;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key == _up;
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        internal static bool _quit;
        public static int targetFrameRate;
        public static bool runInBackground;

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }

        public static void Quit()
        {
            // Unlike Unity, quitting only sets a flag; Frame acts on it after the frame's updates
            // and destroys.
            _quit = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Settings live in a tab-separated text file in the working directory, read once on first
        /// use and written only by Save; Unity keeps them in platform storage.
        /// </summary>
        private const string FileName = "PlayerPrefs.txt";
        private static readonly Dictionary<string, string> _values = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static int GetInt(string key)
        {
            int value;
            int.TryParse(GetString(key), out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            _values[key] = value.ToString();
        }

        public static void DeleteKey(string key)
        {
            _values.Remove(key);
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, _values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
