// Stand-in for the Unity engine: only what the game's scripts call, plus the player loop that
// Unity runs (PlayerLoop: a frame step and a clock). There is no renderer, scene file or phone here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    #pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;

        public static T FindObjectOfType<T>() where T : Object
        {
            return PlayerLoop.components.Where(c => c.gameObject.activeSelf).OfType<T>().FirstOrDefault();
        }

        // There is one scene here, so nothing is unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // As in Unity, a destroyed object counts as null; equality stays by reference.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? b && ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        public string name;
        private bool active = true;
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.gameObjects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public static GameObject Find(string name)
        {
            return PlayerLoop.gameObjects.FirstOrDefault(g => g.name == name);
        }

        // Awake and OnEnable run at once, Start on the next frame.
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.components.Add(component);
            component.Message("Awake");
            component.Message("OnEnable");
            PlayerLoop.starting.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            active = value;
            Debug.Log(name + (value ? " shown" : " hidden"));
            foreach (MonoBehaviour component in components)
                component.Message(value ? "OnEnable" : "OnDisable");
        }

        // Calls the method of that name, public or private, on the first component that has it (or on
        // this object), converting text arguments to the parameter types and filling optional ones.
        // With no such method, one argument sets a public field of that name: a scene value.
        public object SendMessage(string methodName, params object[] args)
        {
            foreach (object target in components.Cast<object>().Append(this))
            {
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length)
                    .OrderBy(m => !m.IsPublic).FirstOrDefault();
                if (method != null)
                    return method.Invoke(target, method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray());
                FieldInfo field = target.GetType().GetField(methodName);
                if (field != null && args.Length == 1)
                {
                    field.SetValue(target, Convert(args[0], field.FieldType));
                    return null;
                }
            }
            throw new MissingMethodException(name, methodName);
        }

        private static object Convert(object value, Type type)
        {
            if (!(value is string text) || type == typeof(string))
                return value;
            return type.IsEnum ? Enum.Parse(type, text) : System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Resume(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // A lifecycle message: the method of that name with no parameters, if the script has one.
        internal void Message(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    // Runs what Unity's player loop runs: the Start of new components, then the coroutines that are
    // due. The clock only moves when told to.
    public static class PlayerLoop
    {
        public static float time;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wakeAt)> waiting = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void RunFrame()
        {
            var due = waiting.Where(w => w.wakeAt <= time).ToList();
            waiting.RemoveAll(w => w.wakeAt <= time);
            List<MonoBehaviour> started = starting.ToList();
            starting.Clear();
            foreach (MonoBehaviour component in started)
                component.Message("Start");
            foreach (var w in due.Where(w => w.owner))
                Resume(w.owner, w.routine);
        }

        public static void Advance(float seconds)
        {
            time += seconds;
        }

        // Destroys every object, as leaving the scene does. PlayerPrefs stay.
        public static void Reset()
        {
            foreach (MonoBehaviour component in components.Where(c => c.gameObject.activeSelf))
                component.Message("OnDisable");
            foreach (Object o in gameObjects.Concat<Object>(components))
                o.destroyed = true;
            gameObjects.Clear();
            components.Clear();
            starting.Clear();
            waiting.Clear();
        }

        // Runs the routine to its next yield: WaitForSeconds wakes it once the clock has passed the
        // wait, anything else on the next frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((owner, routine, routine.Current is WaitForSeconds wait ? time + wait.seconds : time));
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string bundleIdentifier;
        public static string productName;

        // No store or browser here: the URL is printed.
        public static void OpenURL(string url)
        {
            Debug.Log("Open URL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application quit");
        }
    }

    // Fetched when made: a file path or file:// URL from disk, http(s) through HttpClient.
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        public readonly string text = string.Empty;
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                byte[] bytes = url.StartsWith("http://") || url.StartsWith("https://")
                    ? client.GetByteArrayAsync(url).GetAwaiter().GetResult()
                    : File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                text = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // No renderer here: a blank texture.
        public Texture2D texture
        {
            get { return new Texture2D(); }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Texture2D : Object
    {
    }
}

namespace UnityEngine.Advertisements
{
}

namespace UnityEngine.SceneManagement
{
}
