// Stand-in for the Unity engine: the player loop (scenes, frames, script messages, invokes, coroutines, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public double due, rate;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool running, building;
        internal static string pendingLevel;
        internal static AsyncOperation pendingAsync;
        static TextWriter output;

        // Where the engine's prints go (Debug.Log, sounds, URLs); standard output unless set.
        public static TextWriter Out { get { return output ?? Console.Out; } set { output = value; } }
        public static bool Quit { get; set; }
        // Script exceptions printed to stderr since the last Start.
        public static int Errors { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab.transform.parent = null;
            roots.Remove(prefab);
            foreach (var g in prefab.Subtree())
                g.isPrefab = true;
            prefabs[path] = prefab;
        }

        public static void Start(string scene)
        {
            foreach (var g in roots.ToList())
                DestroyObject(g, false);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.Clear();
            coroutines.Clear();
            pendingLevel = null;
            pendingAsync = null;
            Time.now = 0;
            Time.frameCount = 0;
            Input.Reset();
            Quit = false;
            Errors = 0;
            // Every Start reseeds Random with 1, so runs repeat exactly; Unity seeds its generator
            // randomly at each launch.
            Random.seed = 1;
            PlayerPrefs.Load();
            running = true;
            LoadLevel(scene);
        }

        public static void Frame()
        {
            Time.frameCount++;
            // The clock advances exactly 1/60 s per frame whatever real time passes, unlike Unity,
            // whose clock follows real elapsed time.
            Time.now = Time.frameCount / 60.0;
            behaviours.RemoveAll(b => b.destroyed);
            var list = behaviours.Where(b => Live(b.go)).ToList();
            foreach (var b in list)
                Ready(b);
            // FixedUpdate is sent exactly once per frame here, where Unity runs it zero or more
            // times per frame depending on the fixed step.
            foreach (var m in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (var b in list)
                    if (Ready(b))
                        Send(b, m);
            RunInvokes();
            RunCoroutines();
            if (pendingAsync != null)
            {
                var a = pendingAsync;
                // Async loads always finish after four frames (0.25 per frame); Unity's progress
                // follows the real loading work.
                a.progress = Math.Min(1f, a.progress + 0.25f);
                if (a.progress >= 1f)
                {
                    pendingAsync = null;
                    LoadLevel(a.level);
                    a.isDone = true;
                }
            }
            if (pendingLevel != null)
            {
                var name = pendingLevel;
                pendingLevel = null;
                LoadLevel(name);
            }
            Input.Clear();
        }

        public static List<GameObject> SceneObjects()
        {
            return roots.Where(r => !r.destroyed).ToList().SelectMany(r => r.Subtree()).Where(g => !g.destroyed).ToList();
        }

        public static void Focus(bool focus)
        {
            foreach (var b in behaviours.ToList())
                if (!b.destroyed && Live(b.go))
                    Send(b, "OnApplicationFocus", focus);
        }

        public static void MouseDown() => Input.mouseDown = true;
        public static void MouseUp() => Input.mouseUp = true;
        public static void KeyDown(string name) => Input.keysDown.Add(name.ToLowerInvariant());
        public static void KeyUp(string name) => Input.keysUp.Add(name.ToLowerInvariant());

        static bool Live(GameObject g) => !g.destroyed && !g.isPrefab && g._active;

        static bool Ready(MonoBehaviour b)
        {
            if (b.destroyed || !b.enabled || !Live(b.go))
                return false;
            Awake(b);
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            return !b.destroyed && b.enabled && Live(b.go);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!running || building || b.awoken || b.destroyed || b.go.isPrefab)
                return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void AwakeObject(GameObject g)
        {
            if (g._active)
                foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
                    Awake(b);
        }

        // Destroys the scene, then builds the level; an unknown level changes nothing.
        static void LoadLevel(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Out.WriteLine("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (var g in roots.ToList())
                DestroyObject(g, true);
            Application.loadedLevelName = name;
            building = true;
            try
            {
                scenes[name]();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                building = false;
            }
            foreach (var b in behaviours.ToList())
                if (Live(b.go))
                    Awake(b);
        }

        // Calls a script message (any access, declared on the type or a base class); returns false when there is none.
        internal static bool Send(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = key.Item1; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null)
                return false;
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine)
                    StartCoroutine(b, routine);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        internal static void Report(Exception e)
        {
            Errors++;
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message);
            var line = (e.StackTrace ?? "").Split('\n')[0].Trim();
            if (line != "")
                Console.Error.WriteLine("  " + line);
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = b, method = method, due = Time.now + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (!invokes.Contains(i) || (!i.owner.destroyed && Time.now + 1e-6 < i.due))
                    continue;
                if (i.owner.destroyed || i.rate < 0)
                    invokes.Remove(i);
                else
                    i.due += i.rate;
                if (!i.owner.destroyed)
                    Send(i.owner, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            var co = new Coroutine { owner = b, routine = routine };
            Step(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            co.done = !more;
            co.wait = more ? co.routine.Current : null;
            co.frame = Time.frameCount;
            co.time = Time.now;
        }

        static bool Due(Coroutine co)
        {
            if (co.wait is WaitForSeconds w)
                return Time.now + 1e-6 >= co.time + w.seconds;
            if (co.wait is AsyncOperation a)
                return a.isDone;
            if (co.wait is Coroutine c)
                return c.done;
            return Time.frameCount > co.frame;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !Live(co.owner.go))
                    co.done = true;
                else if (Due(co))
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyObject(GameObject g, bool notify)
        {
            if (g.destroyed || g.dying)
                return;
            var all = g.Subtree().ToList();
            foreach (var o in all)
                o.dying = true;
            if (notify)
                foreach (var o in all)
                    foreach (var b in o.comps.OfType<MonoBehaviour>().ToList())
                        if (b.awoken && !b.destroyed)
                            Send(b, "OnDestroy");
            if ((object)g.tr._parent != null)
                g.tr._parent.kids.Remove(g.tr);
            else
                roots.Remove(g);
            foreach (var o in all)
                foreach (var c in o.comps.Append<Object>(o))
                    c.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with an
            // error message.
            if (c is Transform)
                return;
            if (c is MonoBehaviour b && b.awoken)
                Send(b, "OnDestroy");
            c.go.comps.Remove(c);
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var g = CopyTree(src, map);
            g.tr._parent = null;
            roots.Add(g);
            g.name = src.name + "(Clone)";
            g.tr.localPosition = position ?? src.tr.position;
            g.tr.localEulerAngles = rotation.HasValue ? rotation.Value.eulerAngles : src.tr.eulerAngles;
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                Remap(c, map);
            foreach (var o in g.Subtree().ToList())
                AwakeObject(o);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = (GameObject)src.Copy();
            g.isPrefab = g.dying = false;
            g.comps = new List<Component>();
            map[src] = g;
            foreach (var c in src.comps.Where(c => !c.destroyed))
            {
                var k = (Component)c.Copy();
                k.go = g;
                k.awoken = k.started = false;
                g.comps.Add(k);
                map[c] = k;
                if (k is MonoBehaviour b)
                    behaviours.Add(b);
            }
            g.tr = (Transform)map[src.tr];
            g.tr.kids = new List<Transform>();
            foreach (var kid in src.tr.kids.Where(k => !k.destroyed))
            {
                var cg = CopyTree(kid.go, map);
                cg.tr._parent = g.tr;
                g.tr.kids.Add(cg.tr);
            }
            return g;
        }

        // Fields pointing inside the original hierarchy (directly, or in a List<T> / T[]) now point inside the clone.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    var v = f.GetValue(c);
                    IList list = null;
                    if (v is Object o && map.TryGetValue(o, out var m))
                        f.SetValue(c, m);
                    else if (v is Array a && a.Rank == 1)
                        list = (IList)a.Clone();
                    else if (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                        list = (IList)Activator.CreateInstance(v.GetType(), v);
                    if (list == null)
                        continue;
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] is Object e && map.TryGetValue(e, out var n))
                            list[i] = n;
                    f.SetValue(c, list);
                }
        }
    }
}
