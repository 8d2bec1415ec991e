// The stand-in's own helper (not part of Unity's API): the host and tests run the engine through it
// (Resources roots, scene loader, frames, input); it also holds the engine's internal state and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- configuration, kept by Reset ----
        public static readonly List<string> ResourceRoots = new List<string>();
        public static Action<string> SceneLoader;
        public static bool Quiet;                                               // true: Debug.Log* not written to stdout
        public static Action<string, string> LogWritten;                        // (kind: ""/"Warning"/"Error"/"Exception", text)

        // ---- state, cleared by Reset ----
        public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;   // the phone's connection
        public static readonly List<Exception> Exceptions = new List<Exception>(); // exceptions thrown by game code in messages/coroutines
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool HasQuit { get; private set; }

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Object> otherObjects = new List<Object>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static string pendingLevel;
        internal static bool creatingTemplates;
        static double fixedAccumulator;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        public static IEnumerable<GameObject> AllObjects => liveObjects.Where(g => g).ToArray();
        public static IEnumerable<GameObject> RootObjects => liveObjects.Where(g => g && g.transform.parent == null).ToArray();

        public static void Reset()
        {
            foreach (var g in liveObjects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var o in otherObjects) o.destroyed = true;
            liveObjects.Clear(); otherObjects.Clear(); pendingDestroys.Clear(); delayedDestroys.Clear();
            coroutines.Clear(); invokes.Clear(); pendingLevel = null; fixedAccumulator = 0;
            Exceptions.Clear(); OpenedUrls.Clear(); HasQuit = false;
            InternetReachability = NetworkReachability.NotReachable;
            Application.loadedLevelName = "";
            // Every Reset gives the same fixed seed, so runs repeat exactly; Unity seeds its
            // random generator differently for each run.
            Time.Reset(); Input.Reset(); PlayerPrefs.Forget(); Resources.ClearCache(); Random.seed = 12345;
        }

        // ---- running ----
        public static void Frame()
        {
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var b in ActiveBehaviours(true)) if (Runs(b)) Call(b, "FixedUpdate");
                StepCoroutines(0);
            }
            // Triggers are checked once per rendered frame, after all fixed steps; Unity sends
            // trigger messages from its physics step, which runs on the fixed timestep, so frames
            // without a fixed step send none there.
            Collider.UpdateTriggers();
            foreach (var b in ActiveBehaviours(true)) if (Runs(b)) Call(b, "Update");
            RunInvokes();
            StepCoroutines(1);
            foreach (var b in ActiveBehaviours(true)) if (Runs(b)) Call(b, "LateUpdate");
            ProcessDestroys();
            StepCoroutines(2);
            ProcessDestroys();
            if (pendingLevel != null) LoadLevelNow(pendingLevel);
            Input.EndFrame();
            Time.frames++;
            Time.realTime += Time.FrameSeconds;
            Time.scaledTime += Time.deltaTime;
        }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void RunSeconds(float unscaledSeconds) => RunFrames((int)Math.Ceiling(unscaledSeconds / Time.FrameSeconds - 1e-4));

        // What Application.LoadLevel does at the end of the frame; the host calls it directly for the first scene.
        public static void LoadLevelNow(string name)
        {
            pendingLevel = null;
            foreach (var root in RootObjects) if (!KeptOnLoad(root)) DestroyNow(root);
            ProcessDestroys();
            Application.loadedLevelName = name;
            SceneLoader?.Invoke(name);
        }
        static bool KeptOnLoad(GameObject g) => g.keepOnLoad;   // as in Unity, only a root object marked DontDestroyOnLoad survives a load

        public static void Pause(bool paused) { foreach (var b in ActiveBehaviours(false)) if (b is MonoBehaviour) Call(b, "OnApplicationPause", paused, true); }
        public static void Quit()
        {
            HasQuit = true;
            foreach (var b in ActiveBehaviours(false)) if (b is MonoBehaviour) Call(b, "OnApplicationQuit");
        }

        // ---- input ----
        public static void SetMousePosition(Vector3 position) => Input.mouse = position;
        public static void PressMouse() { Input.held[0] = true; Input.down[0] = true; }
        public static void ReleaseMouse() { Input.held[0] = false; Input.up[0] = true; }
        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        // ---- lifecycle ----
        static bool Runs(Behaviour b) => b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy;

        static List<Behaviour> ActiveBehaviours(bool onlyEnabled)
        {
            var list = new List<Behaviour>();
            foreach (var g in liveObjects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && !b.destroyed && (!onlyEnabled || b.enabled)) list.Add(b);
            }
            return list;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 20; round++)
            {
                var list = ActiveBehaviours(true).Where(b => b.awoken && !b.started).ToList();
                if (list.Count == 0) return;
                foreach (var b in list)
                    if (!b.destroyed && !b.started && b.enabled && b.go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
        }

        internal static void Activate(Component c)
        {
            if (c is not Behaviour b || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.destroyed && b.enabled && b.go.activeInHierarchy) SendEnable(b);
        }
        internal static void SendEnable(Behaviour b) { if (!b.enableSent) { b.enableSent = true; Call(b, "OnEnable"); } }
        internal static void SendDisable(Behaviour b) { if (b.enableSent) { b.enableSent = false; Call(b, "OnDisable"); } }

        internal static void ActivationChanged(GameObject g, bool wasActive)
        {
            if (g.template || g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            var objs = new List<GameObject>();
            Collect(g, objs, true);
            foreach (var o in objs)
                foreach (var c in o.components.ToArray())
                {
                    if (now) { if (o.activeInHierarchy) Activate(c); }
                    else if (c is Behaviour b)
                    {
                        SendDisable(b);
                        if (b is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                    }
                }
        }
        static void Collect(GameObject g, List<GameObject> into, bool isRoot)
        {
            if (!isRoot && !g.activeSelf) return;
            into.Add(g);
            foreach (var c in g.transform.children.ToArray()) Collect(c.go, into, false);
        }

        static void ProcessDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (Time.scaledTime >= delayedDestroys[i].at - 1e-5) { pendingDestroys.Add(delayedDestroys[i].obj); delayedDestroys.RemoveAt(i); }
            while (pendingDestroys.Count > 0)
            {
                var batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g)
            {
                var objs = new List<GameObject>();
                CollectAll(g, objs);
                bool active = g.activeInHierarchy && !g.template;
                if (active)
                    foreach (var o in objs) if (o.activeInHierarchy) foreach (var c in o.components.ToArray()) if (c is Behaviour b) SendDisable(b);
                if (!g.template)
                    foreach (var o in objs) foreach (var c in o.components.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                g.transform.DetachForDestroy();
                foreach (var o in objs)
                {
                    foreach (var c in o.components) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
                    o.destroyed = true;
                    liveObjects.Remove(o);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is Behaviour b && !c.go.template) { SendDisable(b); if (b.awoken) Call(b, "OnDestroy"); }
                c.destroyed = true;
                c.go.components.Remove(c);
                if (c is MonoBehaviour mb) Forget(mb);
            }
            else
            {
                if (obj is ScriptableObject) { Call(obj, "OnDisable"); Call(obj, "OnDestroy"); }
                obj.destroyed = true;
                otherObjects.Remove(obj);
            }
        }
        static void CollectAll(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var c in g.transform.children.ToArray()) CollectAll(c.go, into);
        }
        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, _ => true);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.go.activeInHierarchy || owner.go.template)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.go?.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Step(Coroutine co)
        {
            co.lastStepFrame = Time.frames;
            co.waitFor = null;
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, co.owner); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.scaledTime + w.seconds;
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        // phase 0: fixed step, 1: after Update, 2: end of frame
        static void StepCoroutines(int phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { Finish(co); continue; }
                if (phase == 1 && co.lastStepFrame == Time.frames) continue;
                if (Ready(co, phase)) Step(co);
            }
            if (phase == 1)   // a routine waiting on a Coroutine resumes in the frame that one finishes
                foreach (var co in coroutines.ToArray())
                    if (!co.done && co.waitFor is Coroutine other && other.done && co.lastStepFrame != Time.frames) Step(co);
        }
        static bool Ready(Coroutine co, int phase)
        {
            switch (co.waitFor)
            {
                case WaitForFixedUpdate _: return phase == 0;
                case WaitForEndOfFrame _: return phase == 2;
                case null: return phase == 1;
                case WaitForSeconds _: return phase == 1 && Time.scaledTime >= co.resumeAt - 1e-5;
                case Coroutine other: return phase == 1 && other.done;
                default:
                    if (phase != 1) return false;
                    var p = co.waitFor.GetType().GetProperty("isDone");
                    return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(co.waitFor);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.scaledTime < inv.at - 1e-5) continue;
                if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
                if (!Call(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                     .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(type, name)] = m;
        }

        // Calls a method found by name; exceptions are logged as Unity does. Returns the method's result.
        internal static object Invoke(MethodInfo m, object target, object arg, bool hasArg)
        {
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                object a = hasArg ? arg : null;
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                else if (a != null && !pt.IsInstanceOfType(a))
                {
                    try { a = Convert.ChangeType(a, pt); } catch { Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": argument type mismatch"); return null; }
                }
                args = new[] { a };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, target as Object); return null; }
        }

        internal static bool Call(Object target, string name, object arg = null, bool hasArg = false)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            var result = Invoke(m, target, arg, hasArg);
            if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            return true;
        }

        internal static bool SendToObject(GameObject g, string name, object value)
        {
            if (g.destroyed || g.template || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, value, true);
            return any;
        }

        // ---- types by name ----
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly string[] preferred = { "Assembly-CSharp", "Assembly-CSharp-firstpass", "UnityEngine" };
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeCache.TryGetValue(name, out var t)) return t;
            foreach (var a in preferred) { try { AppDomain.CurrentDomain.Load(a); } catch { } }
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => { int i = Array.IndexOf(preferred, a.GetName().Name); return i < 0 ? 99 : i; }).ToArray();
            foreach (var a in assemblies) { t = a.GetType(name, false); if (t != null) break; }
            if (t == null)
                foreach (var a in assemblies)
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => x.Name == name);
                    if (t != null) break;
                }
            return typeCache[name] = t;
        }
    }
}
