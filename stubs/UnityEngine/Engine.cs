// Stand-in for the Unity engine: the player loop (Engine), scenes (SceneManager), lifecycle messages,
// coroutines, Invoke, Instantiate/Destroy/Find, and the console screen that is the engine's window.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public bool loaded = true;
        public GameObject blankRoot;
    }

    public static class Engine
    {
        public static float frameTime = 0.02f;
        public static bool quit { get; private set; }

        class Timer { public MonoBehaviour mb; public string method; public float due; }
        class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        static readonly Assembly engineAsm = typeof(Engine).Assembly;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<Action> sceneOps = new List<Action>();
        static SceneData activeScene, building;
        static List<GameObject> built;
        static int held;
        static bool inStep, quitSent, firstFrame = true;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<Type, MethodInfo> updates = new Dictionary<Type, MethodInfo>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static ConcurrentQueue<string> console;
        static TextWriter consoleOut;
        static float waitUntil;

        // ---- player loop ----

        public static void Start(string firstScene)
        {
            if (!SceneManager.builders.ContainsKey(firstScene)) throw new ArgumentException("Scene not registered: " + firstScene);
            LoadNow(firstScene, LoadSceneMode.Single, new AsyncOperation());
        }

        public static void Step()
        {
            if (inStep) return;
            inStep = true;
            try
            {
                double now = clock.Elapsed.TotalSeconds;
                // Time.deltaTime is the frame's real elapsed time as it is: unlike Unity, nothing
                // caps it at Time.maximumDeltaTime, so after a long pause Time.time,
                // WaitForSeconds waits and Invoke timers jump ahead by the whole gap in one frame.
                Time.deltaTime = firstFrame ? frameTime : (float)(now - lastFrame);
                firstFrame = false;
                lastFrame = now;
                Time.time += Time.deltaTime;
                Time.frameCount++;
                string line;
                while (console != null && Time.time >= waitUntil && console.TryDequeue(out line))
                {
                    var output = Command(line);
                    if (output.Length > 0) { consoleOut.WriteLine(output); consoleOut.Flush(); }
                }
                var ops = sceneOps.ToArray();
                sceneOps.Clear();
                foreach (var op in ops) op();
                // Each frame sends only Start and Update; FixedUpdate, LateUpdate and OnGUI, which
                // Unity's player loop also calls, are never sent by this loop.
                Phase(true);
                Phase(false);
                RunCoroutines();
                RunInvokes();
                LeanTween.Advance(Time.deltaTime);
                Animator.Fire();
                while (toDestroy.Count > 0) { var o = toDestroy[0]; toDestroy.RemoveAt(0); DestroyNow(o); }
                Input.keys.Clear();
            }
            finally { inStep = false; }
            if (quit) SendQuit();
        }

        static void Frame()
        {
            double start = clock.Elapsed.TotalSeconds;
            Step();
            int rest = (int)((frameTime - (clock.Elapsed.TotalSeconds - start)) * 1000);
            if (rest > 0) Thread.Sleep(rest);
        }

        public static void RunFor(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!quit) { Frame(); if (clock.Elapsed.TotalSeconds >= end) break; }
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            while (!condition())
            {
                if (quit || clock.Elapsed.TotalSeconds >= end) return false;
                Frame();
            }
            return true;
        }

        // The console screen: lines typed on `input` run between frames, their output goes to `output`.
        // The end of the input counts as `quit`, like closing the window.
        public static void Run(TextReader input, TextWriter output)
        {
            var queue = new ConcurrentQueue<string>();
            console = queue;
            consoleOut = output;
            new Thread(() =>
            {
                try { string line; while ((line = input.ReadLine()) != null) queue.Enqueue(line); }
                catch (Exception) { }
                queue.Enqueue("quit");
            }) { IsBackground = true }.Start();
            while (!quit) Frame();
            console = null;
        }

        internal static void Quit()
        {
            quit = true;
            if (!inStep) SendQuit();
        }

        static void SendQuit()
        {
            if (quitSent) return;
            quitSent = true;
            foreach (var mb in Behaviours()) if (mb.awoken && !mb.destroyed) Send(mb, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var g in all.ToArray()) if (!g.destroyed && (object)g.transform.parentT == null) DestroyNow(g);
            all.Clear(); scenes.Clear(); sceneOps.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            activeScene = building = null; built = null; held = 0;
            LeanTween.Forget(); Animator.Forget(); Input.keys.Clear(); PlayerPrefs.Forget(); Resources.Forget();
            EventSystem.current = null;
            quit = quitSent = false;
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0; firstFrame = true;
            console = null; waitUntil = 0;
        }

        // Start for behaviours not started yet, or Update for started ones; objects made meanwhile wait.
        static void Phase(bool start)
        {
            int n = all.Count;
            for (int i = 0; i < n && i < all.Count; i++)
            {
                var comps = all[i].components;
                for (int j = 0; j < comps.Count; j++)
                {
                    var mb = comps[j] as MonoBehaviour;
                    if ((object)mb == null || !mb.running || mb.destroyed || mb.started == start) continue;
                    if (start) { mb.started = true; Send(mb, "Start"); continue; }
                    MethodInfo update;
                    var type = mb.GetType();
                    if (!updates.TryGetValue(type, out update)) updates[type] = update = Method(type, "Update");
                    if (update == null) continue;
                    try { update.Invoke(mb, null); }
                    catch (Exception e) { Debug.Exception(e); }
                }
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return all.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
        }

        // ---- messages ----

        internal static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; m == null && t != null && t.Assembly != engineAsm; t = t.BaseType)
                m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            return byName[name] = m;
        }

        // Calls a message (any visibility, the most-derived declaration); false if there is none.
        internal static bool Send(Object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return false;
            // A message declared as returning IEnumerator is only called, which creates its
            // iterator and runs none of its body; Unity runs such a Start as a coroutine.
            try { m.Invoke(target, null); }
            catch (Exception e) { Debug.Exception(e); }
            return true;
        }

        // Brings one behaviour's state in line: Awake on first activation, OnEnable/OnDisable on change.
        internal static void Refresh(Component c)
        {
            var b = c as Behaviour;
            if (held > 0 || (object)b == null || b.destroyed || (object)b.go == null) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
            bool act = !b.destroyed && b.go.activeInHierarchy;
            bool run = act && b.enabled;
            if (run != b.running)
            {
                b.running = run;
                if (run) { b.OnRunning(true); Send(b, "OnEnable"); }
                else { Send(b, "OnDisable"); b.OnRunning(false); }
            }
            var mb = b as MonoBehaviour;
            if (!act && (object)mb != null) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject g)
        {
            if (held > 0) return;
            foreach (var c in g.components.ToArray()) Refresh(c);
            foreach (var t in g.transform.children.ToArray()) RefreshTree(t.go);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || (object)mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.Error("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            mb.routines.Add(co);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.Exception(e); more = false; }
            if (co.done) return;
            if (!more) { co.done = true; co.owner.routines.Remove(co); return; }
            var y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            // Only AsyncOperation, Coroutine and WaitForSeconds set a wait; any other yielded
            // value, such as WaitForEndOfFrame or a CustomYieldInstruction like WaitUntil, resumes
            // in the next frame, where Unity would keep its end-of-frame timing or wait while
            // keepWaiting is true.
            co.waitFor = y is AsyncOperation || y is Coroutine ? y : null;
            var w = y as WaitForSeconds;
            co.resumeAt = w != null ? Time.time + w.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.yieldFrame == Time.frameCount || Time.time < co.resumeAt) continue;
                var op = co.waitFor as AsyncOperation;
                var nested = co.waitFor as Coroutine;
                if ((op != null && !op.isDone) || (nested != null && !nested.done)) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            invokes.Add(new Timer { mb = mb, method = method, due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => ReferenceEquals(i.mb, mb)); }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                if (!invokes.Remove(i) || !i.mb) continue;
                if (!Send(i.mb, i.method))
                    Debug.Error("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            if (activeScene == null) { activeScene = new SceneData { name = "" }; scenes.Add(activeScene); }
            g.scene = building ?? activeScene;
            all.Add(g);
            if (building != null) built.Add(g);
        }

        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var g in all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && (object)t != null && t.name == parts[i]; i--) t = t.parentT;
                if (i < 0 && (!rooted || (object)t == null)) return g;
            }
            return null;
        }

        internal static List<Object> FindAll(Type type)
        {
            var list = new List<Object>();
            foreach (var g in all)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            for (var a = p; (object)a != null; a = a.parentT) if (ReferenceEquals(a, t)) return;
            var pos = t.position;
            var scale = t.WorldScale;
            if ((object)t.parentT != null) t.parentT.children.Remove(t);
            t.parentT = p;
            if ((object)p != null) { p.children.Add(t); SetScene(t, p.go.scene); }
            if (worldPositionStays)
            {
                t.position = pos;
                t.localScale = (object)p == null ? scale : Vector3.Div(scale, p.WorldScale);
            }
            RefreshTree(t.go);
        }

        static void SetScene(Transform t, SceneData s)
        {
            t.go.scene = s;
            foreach (var c in t.children) SetScene(c, s);
        }

        // Deep copy of the object's tree with its components; public fields (and the engine's own
        // state) are copied, references into the original tree point into the copy.
        internal static T Instantiate<T>(T original) where T : Object
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            if ((object)go == null && original is Component) go = ((Component)(Object)original).go;
            if ((object)go == null) return (T)original.ShallowCopy();
            var map = new Dictionary<object, object>(new RefEq());
            GameObject clone;
            held++;
            try
            {
                clone = CopyTree(go, null, map);
                clone.name = go.name + "(Clone)";
                foreach (var kv in map.ToArray()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            }
            finally { held--; }
            RefreshTree(clone);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            if ((object)parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (var ch in src.transform.children.ToArray()) if (!ch.destroyed) CopyTree(ch.go, g.transform, map);
            return g;
        }

        static readonly object Skip = new object();

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    // A non-public field of a game class is never copied, even with
                    // [SerializeField], so the clone keeps its constructed value there, while
                    // Unity's Instantiate copies such serialized private fields.
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && t.Assembly != engineAsm)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    var v = CopyValue(f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            var a = v as Array;
            if (a != null)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), map); n.SetValue(x == Skip ? null : x, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var y = CopyValue(x, map); l.Add(y == Skip ? null : y); }
                return l;
            }
            var e = v as UnityEventBase;
            if (e != null) return e.Copy(o => map.TryGetValue(o, out m) ? m : o);
            if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
                CopyFields(v, n, map);
                return n;
            }
            return Skip;
        }

        internal static void Destroy(Object o)
        {
            if (!Object.Dead(o) && !toDestroy.Any(x => ReferenceEquals(x, o))) toDestroy.Add(o);
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (var t in g.transform.children) if (!t.destroyed) Collect(t.go, list);
        }

        static void Disable(Component c)
        {
            var b = c as Behaviour;
            if ((object)b == null) return;
            if (b.running) { b.running = false; Send(b, "OnDisable"); b.OnRunning(false); }
            var mb = b as MonoBehaviour;
            if ((object)mb != null) { mb.StopAllCoroutines(); CancelInvoke(mb); }
        }

        static void DestroyNow(Object o)
        {
            if (Object.Dead(o)) return;
            var go = o as GameObject;
            var comp = o as Component;
            if ((object)go != null)
            {
                var objs = new List<GameObject>();
                Collect(go, objs);
                foreach (var g in objs) foreach (var c in g.components.ToArray()) Disable(c);
                foreach (var g in objs)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour && ((Behaviour)c).awoken) Send(c, "OnDestroy");
                foreach (var g in objs)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
                var parent = go.transform.parentT;
                if ((object)parent != null) parent.children.Remove(go.transform);
                all.RemoveAll(g => g.destroyed);
            }
            else if ((object)comp != null)
            {
                // Destroying a Transform is ignored without any message here, where Unity logs an
                // error saying to destroy the GameObject instead.
                if (comp is Transform) return;
                Disable(comp);
                if (comp is MonoBehaviour && ((Behaviour)comp).awoken) Send(comp, "OnDestroy");
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        // ---- scenes ----

        internal static void LoadNow(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) UnloadNow(s);
            var scene = new SceneData { name = name };
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;
            op.progress = 0.9f;
            var made = new List<GameObject>();
            building = scene;
            built = made;
            held++;
            try { SceneManager.builders[name](); FillBlanks(scene); }
            catch (Exception e) { Debug.Exception(e); }
            finally { held--; building = null; built = null; }
            foreach (var g in made) foreach (var c in g.components.ToArray()) Refresh(c);
            op.progress = 1;
            op.isDone = true;
        }

        internal static void UnloadNow(SceneData s)
        {
            foreach (var g in all.ToArray()) if (g.scene == s && (object)g.transform.parentT == null) DestroyNow(g);
            s.loaded = false;
            scenes.Remove(s);
            if (activeScene == s) activeScene = scenes.FirstOrDefault();
        }

        internal static GameObject[] Roots(SceneData s)
        {
            return all.Where(g => g.scene == s && !g.destroyed && (object)g.transform.parentT == null).ToArray();
        }

        static readonly Type[] blankTypes =
        {
            typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Sprite), typeof(Text), typeof(Image),
            typeof(Button), typeof(Toggle), typeof(InputField), typeof(Slider), typeof(AudioSource), typeof(AudioClip),
            typeof(Animator), typeof(ParticleSystem),
        };

        // Placeholders for the public references a scene builder left empty, as a scene with all its
        // slots filled would have: an inactive GameObject under "(blank)", or a bare asset. Fields the
        // Inspector hides ([HideInInspector]) are set by code, so a scene leaves them empty.
        static void FillBlanks(SceneData scene)
        {
            foreach (var g in built.ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (c.GetType().Assembly == engineAsm) continue;
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (f.DeclaringType.Assembly == engineAsm || !blankTypes.Contains(f.FieldType) || f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector), true)) continue;
                        // Unity leaves an unassigned reference null, so a null check on such a
                        // field that is true in Unity finds this placeholder here instead.
                        f.SetValue(c, Blank(scene, f.FieldType, f.Name));
                    }
                }
        }

        static object Blank(SceneData scene, Type type, string name)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip))
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (!scene.blankRoot) scene.blankRoot = new GameObject("(blank)");
            var g = new GameObject(name) { active = false };
            SetParent(g.transform, scene.blankRoot.transform, false);
            if (type == typeof(GameObject)) return g;
            if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
            return g.AddComponent(type);
        }

        // ---- the console screen ----

        public static string Command(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "show": return Show(Unquote(rest));
                    case "click": return Click(Unquote(rest));
                    case "type": return TypeText(rest);
                    case "key":
                        foreach (var k in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            KeyCode code;
                            if (!Input.ParseKey(k, out code)) return "unknown key: " + k;
                            Input.keys.Add(code);
                        }
                        return "";
                    case "wait":
                        float s;
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return "usage: wait SECONDS";
                        if (inStep) waitUntil = Time.time + s;
                        else RunFor(s);
                        return "";
                    case "quit":
                        Application.Quit();
                        return "";
                }
            }
            catch (Exception e)
            {
                Debug.Exception(e);
                return "error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message);
            }
            return "commands: show [NAME], click NAME, type NAME TEXT, key KEY, wait SECONDS, quit";
        }

        static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        static string Quote(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }

        static string Show(string name)
        {
            var sb = new StringBuilder();
            if (name.Length > 0)
            {
                var g = Find(name);
                if (!g) return "not found: " + name;
                Print(g, 0, sb);
            }
            else
                foreach (var s in scenes.ToArray())
                    foreach (var g in Roots(s)) if (g.active) Print(g, 0, sb);
            return sb.ToString().TrimEnd('\n');
        }

        static void Print(GameObject g, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            foreach (var c in g.components)
            {
                var b = c as Behaviour;
                if ((object)b == null || b.destroyed || !b.enabled) continue;
                if (b is Text) sb.Append(" text=").Append(Quote(((Text)b).text));
                else if (b is InputField) sb.Append(" input=").Append(Quote(((InputField)b).text));
                else if (b is Toggle) sb.Append(" toggle=").Append(((Toggle)b).isOn ? "on" : "off").Append(((Toggle)b).interactable ? "" : "(disabled)");
                else if (b is Button) sb.Append(((Button)b).interactable ? " button" : " button(disabled)");
                else if (b is Slider) sb.Append(" slider=").Append(((Slider)b).value.ToString(CultureInfo.InvariantCulture));
            }
            sb.Append('\n');
            foreach (var t in g.transform.children.ToArray()) if (!t.destroyed && t.go.active) Print(t.go, depth + 1, sb);
        }

        static void Select(GameObject g)
        {
            if (EventSystem.current) EventSystem.current.SetSelectedGameObject(g, new BaseEventData(EventSystem.current));
        }

        // Toggle: flips isOn; Button: onClick; then every IPointerClickHandler on the object.
        static string Click(string name)
        {
            var g = Find(name);
            if (!g) return "not found: " + name;
            var sel = g.GetComponent<Selectable>();
            bool usable = sel && sel.enabled && sel.interactable;
            if (usable) Select(g);
            var toggle = g.GetComponent<Toggle>();
            if (usable && toggle) toggle.isOn = !toggle.isOn;
            var button = g.GetComponent<Button>();
            if (usable && button) button.onClick.Invoke();
            var data = new PointerEventData(EventSystem.current);
            foreach (var h in g.components.Where(c => !c.destroyed).OfType<IPointerClickHandler>().ToArray()) h.OnPointerClick(data);
            return (sel && !usable ? "disabled: " : "clicked ") + name;
        }

        static string TypeText(string rest)
        {
            string name, text;
            if (rest.StartsWith("\"") && rest.IndexOf('"', 1) > 0)
            {
                int q = rest.IndexOf('"', 1);
                name = rest.Substring(1, q - 1);
                text = rest.Substring(q + 1);
                if (text.StartsWith(" ")) text = text.Substring(1);
            }
            else
            {
                int sp = rest.IndexOf(' ');
                name = sp < 0 ? rest : rest.Substring(0, sp);
                text = sp < 0 ? "" : rest.Substring(sp + 1);
            }
            var g = Find(name);
            if (!g) return "not found: " + name;
            var field = g.GetComponent<InputField>();
            if (!field) return "not an input field: " + name;
            if (!field.enabled || !field.interactable) return "disabled: " + name;
            Select(g);
            field.text = text;
            return "typed " + name;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public bool isLoaded { get { return data != null && data.loaded; } }
        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded) throw new ArgumentException("The scene is not loaded.");
            return Engine.Roots(data);
        }
    }

    // Scenes are registered by the start (name -> builder); a load runs the builder in the next frame.
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.Error("Scene '" + sceneName + "' couldn't be loaded because it has not been registered");
                return null;
            }
            var op = new AsyncOperation();
            Engine.sceneOps.Add(() => Engine.LoadNow(sceneName, mode, op));
            return op;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { data = Engine.scenes.FirstOrDefault(s => s.name == name) };
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            Engine.sceneOps.Add(() =>
            {
                // Unloading a scene that isn't loaded, or the only loaded one, still finishes the
                // operation here; Unity rejects both cases instead.
                if (scene.isLoaded) Engine.UnloadNow(scene.data);
                op.progress = 1;
                op.isDone = true;
            });
            return op;
        }
    }
}
