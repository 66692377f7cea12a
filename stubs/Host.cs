// Stand-in for the Unity engine (not Unity): the host's side of it. The start hands it the
// scene builder and the keys held; it runs the frames as Unity's player loop does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        internal static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();
        internal static double time;
        internal static bool reload;
        static Action builder;
        static bool loading;
        static string prefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "shadow-escape", "PlayerPrefs.txt");

        public static bool QuitRequested { get; internal set; }

        // The PlayerPrefs file; PLAYERPREFS_PATH sets it at start.
        public static string PrefsPath
        {
            get => prefsPath;
            set { prefsPath = value; PlayerPrefs.Forget(); }
        }

        // The active objects of the scene, in the order they were made.
        public static List<GameObject> Objects => scene.Where(Shown).ToList();

        // Ends the scene there is (OnDestroy) and builds it with the builder; Awake once it stands.
        public static void Load(Action build)
        {
            builder = build;
            foreach (var root in scene.Where(g => g.transform.parent == null).ToList()) Kill(root);
            scene.Clear();
            destroys.Clear();
            Physics.Reset();
            QuitRequested = false;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var g in scene.ToList()) Wake(g);
        }

        // Makes a prefab template of an object the builder made: it never runs, Instantiate copies it.
        public static GameObject Prefab(GameObject template)
        {
            template.template = true;
            scene.Remove(template);
            foreach (var child in template.transform.children) Prefab(child.gameObject);
            return template;
        }

        // Holds these keys (Unity's names) from the next frame on, pressed down in it; none releases all.
        public static void Hold(params string[] keys)
        {
            held = new HashSet<string>(keys);
            pressed = new HashSet<string>(keys);
        }

        public static void Frame()
        {
            if (reload)
            {
                reload = false;
                Load(builder);
            }
            time += Time.deltaTime;
            var live = Objects;
            foreach (var m in Behaviours(live))
            {
                if (!m.awoken) Awake(m);
                if (!m.started && Shown(m.gameObject))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Physics.Step(Objects);
            foreach (var m in Behaviours(live)) if (m.started && Shown(m.gameObject)) Call(m, "Update");
            foreach (var m in Behaviours(live)) if (m.started && Shown(m.gameObject)) Call(m, "LateUpdate");
            foreach (var due in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                destroys.Remove(due);
                Kill(due.obj);
            }
            pressed.Clear();
        }

        internal static bool Shown(GameObject g) =>
            !g.destroyed && !g.template && g.active && (g.transform.parent == null || Shown(g.transform.parent.gameObject));

        static List<MonoBehaviour> Behaviours(List<GameObject> objects) => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Awake(MonoBehaviour m)
        {
            m.awoken = true;
            Call(m, "Awake");
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !Shown(g)) return;
            foreach (var m in g.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList()) Awake(m);
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Send(GameObject g, string message, object arg)
        {
            if (Shown(g))
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList()) Call(m, message, arg);
        }

        // A script's own method, private ones included; what it throws is logged and the frame goes on.
        static void Call(MonoBehaviour m, string name, object arg = null)
        {
            var method = m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            g.destroyed = true;
            scene.Remove(g);
            g.transform.parent = null;
            foreach (var m in g.components.OfType<MonoBehaviour>().Where(m => m.awoken)) Call(m, "OnDestroy");
        }

        // A copy of the object and its children, the components with their field values.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var component in original.components.Skip(1))
            {
                var twin = component.Copy();
                twin.gameObject = copy;
                if (twin is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(twin);
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }
    }
}
