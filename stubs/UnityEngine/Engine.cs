// Stand-in for the Unity engine: the scene, its frames, messages by name, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading;

        public static int frameCount { get; private set; }
        public static bool quitRequested { get; internal set; }
        public static bool quit { get; private set; }
        public static Action<int> levelLoader;

        // Everything the scripts logged as errors, exceptions included, since the scene was loaded.
        public static readonly List<string> errors = new List<string>();

        public static void BeginLoad()
        {
            scene.Clear(); behaviours.Clear(); doomed.Clear(); routines.Clear(); errors.Clear();
            Resources.registry.Clear();
            frameCount = 0; quitRequested = false; quit = false; loading = true;
            Input.Clear();
        }

        // Objects that the player marks as prefabs stay outside the scene.
        public static void MarkPrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go))
            {
                g.prefab = true;
                scene.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
        }

        public static void EndLoad()
        {
            loading = false;
            Woken(scene.Where(g => g.activeInHierarchy).ToList());
        }

        public static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<GameObject> Hierarchy(GameObject go) =>
            new[] { go }.Concat(go.transform.children.Where(c => !c.destroyed).SelectMany(c => Hierarchy(c.gameObject)));

        internal static void Register(GameObject go) => scene.Add(go);

        internal static void Added(Component c)
        {
            if (c is not MonoBehaviour b || c.gameObject.prefab || !scene.Contains(c.gameObject)) return;
            behaviours.Add(b);
            if (!loading && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Woken(IEnumerable<GameObject> objects)
        {
            if (loading) return;
            foreach (var go in objects.ToList())
                foreach (var b in go.GetComponents<MonoBehaviour>())
                    if (go.activeInHierarchy) Wake(b);
        }

        internal static void Disabled(IEnumerable<GameObject> objects)
        {
            foreach (var go in objects)
                foreach (var b in go.GetComponents<MonoBehaviour>())
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethod);
            return methods[(type, name, parameters)] = found;
        }

        // Sends a message by name, whatever its access modifier; an exception is logged and the game goes on.
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message, args.Length);
            if (m != null) Guard(() => m.Invoke(b, args));
        }

        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (c.waitingFor != null && !c.waitingFor.done) return;
            if (Time.time < c.resumeAt) return;
            c.waitingFor = null;
            c.stepped = frameCount;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = Time.time + w.seconds - 0.0001f; break;
                case Coroutine inner: c.waitingFor = inner; break;
                case IEnumerator nested: c.waitingFor = StartRoutine(c.owner, nested); break;
            }
        }

        // One frame: Start for new behaviours, input events, Update, coroutines, then destruction.
        public static void Frame(Action events = null)
        {
            foreach (var b in behaviours.ToList())
                if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            if (events != null) Guard(events);
            foreach (var b in behaviours.ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (var c in routines.ToList())
                if (!c.done && c.stepped != frameCount) Step(c);
            routines.RemoveAll(c => c.done);
            foreach (var o in doomed.ToList()) Remove(o);
            doomed.Clear();
            if (quitRequested && !quit)
            {
                quit = true;
                foreach (var b in behaviours.ToList())
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnApplicationQuit");
            }
            frameCount++;
            Input.Clear();
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null && !doomed.Contains(obj)) doomed.Add(obj);
        }

        /// <summary>
        /// Destroyed behaviours get OnDisable but never OnDestroy here, unlike Unity, which also
        /// sends OnDestroy.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                Disabled(all.Where(g => g.activeInHierarchy));
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    scene.Remove(g);
                }
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.RemoveAll(x => x.destroyed);
            }
            else obj.destroyed = true;
        }

        // Copies a GameObject and its children with every component; public and [SerializeField] fields are
        // copied, and references into the original's hierarchy point into the copy's.
        internal static T Clone<T>(T original, Vector3? position, Transform parent, bool hasParent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("The Object to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && pair.Value is Component to) CopyFields(from, to, map);
            copy.name = source.name + "(Clone)";
            if (hasParent) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (var g in Hierarchy(copy)) scene.Add(g);
            foreach (var g in Hierarchy(copy))
                foreach (var b in g.GetComponents<MonoBehaviour>()) behaviours.Add(b);
            Woken(Hierarchy(copy).Where(g => g.activeInHierarchy).ToList());
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            foreach (var child in source.transform.children.Where(t => !t.destroyed))
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.Name.Contains('<') && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Arrays and lists of values that are not Objects come back as the same instance, so
            // the copy and the original share them; Unity's Instantiate gives the copy its own.
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitingFor;
        internal float resumeAt;
        internal int stepped = -1;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
