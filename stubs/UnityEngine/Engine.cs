// Stands in for the Unity engine: its objects, components and frame loop, with the members that
// src/ calls, plus Engine, through which the host builds scenes and runs frames. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The player loop. The host sets scenes (one builder per scene index, as the build settings
    /// list them) and calls Frame; Application.Quit sets quit.
    /// </summary>
    public static class Engine
    {
        public static Action[] scenes;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(string name, string method)> messages = new List<(string, string)>();
        internal static int pending = -1;
        internal static float clock, time;

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            clock += seconds;
            time += Time.deltaTime;
            var sent = messages.ToList();
            messages.Clear();
            foreach (var m in sent)
            {
                Live().Where(b => b.gameObject.name == m.name).ToList().ForEach(b => b.Send(m.method));
            }
            Each(b => !b.started, b =>
            {
                b.started = true;
                b.Send("Start");
            });
            Each(b => true, b => b.Send("Update"));
            foreach (var c in invokes.Where(c => c.due <= time).ToList())
            {
                invokes.Remove(c);
                if (!c.owner.gameObject.destroyed)
                {
                    c.owner.Send(c.method);
                }
            }
            // Each routine moves one step per frame whatever it yields. Unity instead waits on
            // yields such as WaitForSeconds before resuming.
            foreach (var r in routines.ToList())
            {
                if (!r.owner.on || !r.routine.MoveNext())
                {
                    routines.Remove(r);
                }
            }
            Each(b => true, b => b.Send("LateUpdate"));
            if (pending >= 0)
            {
                Load();
            }
        }

        static List<MonoBehaviour> Live()
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.on).ToList();
        }

        static void Each(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> call)
        {
            foreach (var b in Live())
            {
                if (b.on && when(b))
                {
                    call(b);
                }
            }
        }

        static void Load()
        {
            int n = pending;
            pending = -1;
            objects.Where(g => g.transform.parent == null && !g.kept).ToList().ForEach(g => g.Remove());
            Application.loadedLevel = n;
            int first = objects.Count;
            scenes[n]();
            objects.Skip(first).Where(g => g.transform.parent == null).ToList().ForEach(g => g.Activate());
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Removes the object and its children at once. Unity instead delays destruction until
        /// after the current Update loop. Passing a component fails the cast here, whereas Unity
        /// destroys just that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).Remove();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value)
            {
                Deactivate();
            }
            else if (activeInHierarchy)
            {
                Activate();
            }
        }

        /// <summary>
        /// Any tag string is matched as it stands. Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        // Awake the first time the object is active, OnEnable on each activation.
        internal void Activate()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    b.Send("Awake");
                }
                if (!b.on && !destroyed)
                {
                    b.on = true;
                    b.Send("OnEnable");
                }
            }
            foreach (var child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf && !destroyed)
                {
                    child.gameObject.Activate();
                }
            }
        }

        void Deactivate()
        {
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.on = false);
            transform.children.ForEach(c => c.gameObject.Deactivate());
        }

        internal void Remove()
        {
            destroyed = true;
            Deactivate();
            Engine.objects.Remove(this);
            transform.children.ForEach(c => c.gameObject.Remove());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A null parent throws here; in Unity it makes the transform a root. The old parent also
        /// keeps this transform among its children, which Unity would drop.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent = p;
            p.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, on, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Unity calls the message methods by name, private ones too.
        internal void Send(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        // The placeholder clip lasts two seconds.
        float end = -1;

        public bool isPlaying
        {
            get { return Engine.clock < end; }
        }

        public void Play()
        {
            end = Engine.clock + 2;
            Debug.Log("sound: " + gameObject.name + " plays");
        }
    }

    public class Sprite : Object
    {
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // The host presses no key.
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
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
            Console.WriteLine("error: " + message);
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // The scene is swapped at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.pending = index;
        }

        public static void Quit()
        {
            Debug.Log("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("open " + url);
        }
    }
}
