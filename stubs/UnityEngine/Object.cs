// Stand-in for the Unity engine, not Unity itself: a plain replacement that lets the scripts in src/ run.
// Only the members that the scripts call (and the few that the host needs to show and drive them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Deep copy: references inside the original point at the copy's own objects, the others stay.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, map);
            foreach (var pair in map.Where(p => p.Key is MonoBehaviour))
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                    }
            copy.transform.SetParent(parent);
            Player.Awake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity's Instantiate names the copied root
            // "name(Clone)".
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.OfType<MonoBehaviour>())
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (var child in original.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// The object leaves the world at once, with OnDisable but no OnDestroy, and only a
        /// GameObject is accepted, a component failing the cast; Unity also destroys components and
        /// delays the removal to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Player.Destroy((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Player.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            if (!value) Player.Disable(this);
            activeSelf = value;
            // Activation calls only Awake, for behaviours not yet awoken; Unity also calls
            // OnEnable on each activation, which this stub never calls.
            if (value) Player.Awake(this);
        }

        public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Player.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Player.coroutines.Where(c => c.owner == this && c.routine == routine)) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        double resumeAt;

        // What the coroutine yielded: seconds of engine time, another coroutine, a web request (waited for
        // in real time, so it costs no engine time), or anything else: the next frame.
        internal bool Due => wait switch
        {
            WaitForSeconds _ => Player.time >= resumeAt,
            Coroutine other => other.done,
            AsyncOperation operation => operation.Finish(),
            _ => true
        };

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
                wait = routine.Current;
                if (wait is WaitForSeconds w) resumeAt = Player.time + w.seconds - 1e-6;
            }
            catch (Exception e)
            {
                done = true;
                Debug.Log(e);
            }
        }
    }

    // The loop that the host (example/, tests/) drives in place of the Unity player.
    public static class Player
    {
        const double frame = 0.1;
        internal static double time;
        public static string prefsFile = System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static (string name, Action build)[] scenes;
        internal static int activeScene, pendingScene = -1;
        static bool loading;

        // Starts anew from scene 0 of the build list.
        public static void Start((string, Action)[] buildList)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Destroy(o);
            scenes = buildList;
            time = 0;
            Load(0);
        }

        public static void Advance(double seconds)
        {
            for (var end = time + seconds - 1e-6; time < end;) Frame();
        }

        /// <summary>
        /// Every frame advances a fixed 0.1 s and runs only Start calls and due coroutines; unlike
        /// Unity's player loop, Update and LateUpdate are never called.
        /// </summary>
        static void Frame()
        {
            time += frame;
            foreach (var b in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.awoken && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.Due) c.Step();
            coroutines.RemoveAll(c => c.done);
            if (pendingScene >= 0) Load(pendingScene);
        }

        static void Load(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(o);
            activeScene = index;
            pendingScene = -1;
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Awake(o);
        }

        static IEnumerable<GameObject> Tree(GameObject o) => o.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(o);

        static IEnumerable<MonoBehaviour> Active(GameObject o) =>
            Tree(o).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

        internal static void Awake(GameObject o)
        {
            if (loading) return;
            foreach (var b in Active(o).Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void Disable(GameObject o)
        {
            foreach (var b in Active(o))
            {
                foreach (var c in coroutines.Where(c => c.owner == b)) c.done = true;
                if (b.awoken) Call(b, "OnDisable");
            }
        }

        internal static void Destroy(GameObject o)
        {
            Disable(o);
            foreach (var g in Tree(o).ToList()) objects.Remove(g);
            o.transform.SetParent(null);
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                if (m?.Invoke(b, null) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
