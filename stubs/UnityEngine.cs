// Stand-in for the Unity engine (UnityEngine, .Events, .SceneManagement): a plain host that lets
// the game's scripts run as Unity runs them. Objects, components, their life cycle (Awake, Start,
// Update, OnDestroy, coroutines) and scene loading work as in Unity; the host runs each frame through
// Application.RunFrame and registers its scenes in SceneManager.buildSettings.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Has no overloaded ==, so a destroyed object still compares unequal to null, unlike Unity,
    /// where it equals null; only the destroyed flag marks it.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>A copy of the object with its children and components, at the given place.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            bool building = MonoBehaviour.building;
            MonoBehaviour.building = true;
            GameObject copy = original.Copy(null);
            MonoBehaviour.building = building;
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            MonoBehaviour.AwakeAll();
            return copy;
        }

        /// <summary>
        /// Takes effect at once and sends no OnDestroy for a lone component, whereas Unity destroys
        /// after the current Update loop and calls OnDestroy on a removed script.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                gameObject.Remove();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>Every object not destroyed, in the order they were made.</summary>
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            all.Add(this);
        }

        /// <summary>
        /// Matches whole names only, whereas Unity's Find also accepts paths with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// No OnEnable or OnDisable is ever sent, unlike Unity; turning an object on only wakes its
        /// scripts that have not yet run Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            MonoBehaviour.AwakeAll();
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            MonoBehaviour.AwakeAll();
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => !(c is Transform)))
                copy.Attach(component.Clone());
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Destroyed());
            transform.children.ToList().ForEach(c => c.gameObject.Remove());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>
        /// A shallow copy: fields that point at objects in the original still point there, whereas
        /// Unity's Instantiate redirects references inside the copied hierarchy to the copy.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Positions are world values with no local offset, so a child stays put when its
                // parent moves, unlike Unity, where children follow.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>True while a scene or a copy is being built: Awake waits until it is whole.</summary>
        internal static bool building;
        static readonly List<Routine> routines = new List<Routine>();
        bool awoken, started;

        bool running => !destroyed && awoken && enabled && gameObject.activeInHierarchy;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => new Routine(this, routine).Step();

        internal void Destroyed()
        {
            if (awoken)
                Send("OnDestroy");
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Calls the message method (Awake, Start, Update) that the script declares, if any.</summary>
        void Send(string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    ((Action)method.CreateDelegate(typeof(Action), this))();
                    return;
                }
            }
        }

        static List<MonoBehaviour> Live() => GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void AwakeAll()
        {
            if (building)
                return;
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }
        }

        internal static void Frame()
        {
            AwakeAll();
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.running && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.running && behaviour.started)
                    behaviour.Send("Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.endOfFrame && routine.frame < Time.frameCount && Time.time >= routine.resumeAt)
                    routine.Step();
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.endOfFrame)
                    routine.Step();
            }
        }

        class Routine
        {
            readonly MonoBehaviour owner;
            readonly IEnumerator body;
            internal int frame;
            internal float resumeAt;
            internal bool endOfFrame;

            internal Routine(MonoBehaviour owner, IEnumerator body)
            {
                this.owner = owner;
                this.body = body;
            }

            internal void Step()
            {
                routines.Remove(this);
                // A routine stops only when its owner is destroyed, whereas Unity also stops it
                // when the owner's object is deactivated.
                if (owner.destroyed || !body.MoveNext())
                    return;
                frame = Time.frameCount;
                endOfFrame = body.Current is WaitForEndOfFrame;
                resumeAt = Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 seconds, whereas Unity measures each frame, so a wait
        /// here always spans the same number of frames.
        /// </summary>
        public static float deltaTime { get; } = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static string temporaryCachePath => System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "com.example.app", "cache")).FullName;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>Work that other threads hand to the main thread, run when the next frame begins.</summary>
        internal static readonly ConcurrentQueue<Action> mainThreadWork = new ConcurrentQueue<Action>();

        /// <summary>The host's call: loads a scene asked for, then runs one frame.</summary>
        public static void RunFrame()
        {
            SceneManagement.SceneManager.LoadPending();
            while (mainThreadWork.TryDequeue(out Action work))
                work();
            Time.frameCount++;
            MonoBehaviour.Frame();
            Time.time += Time.deltaTime;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: the host registers one builder for each scene, by build index.</summary>
        public static readonly List<Action> buildSettings = new List<Action>();
        static int pending = -1;

        /// <summary>As in Unity, the scene is loaded when the next frame begins.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            foreach (GameObject root in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
                Object.Destroy(root);
            MonoBehaviour.building = true;
            buildSettings[index]();
            MonoBehaviour.building = false;
            MonoBehaviour.AwakeAll();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}
