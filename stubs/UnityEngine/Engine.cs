// Stands in for the Unity player loop: the scene, script life cycle, frames, coroutines and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float FrameStep = 1f / 30f;
        // Every exception a script threw inside a callback (logged and swallowed, as Unity does).
        public static readonly List<string> Errors = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static bool inScene;
        static int frame;
        static long nextId;
        const float Eps = 1e-4f;

        public static IReadOnlyList<GameObject> LiveObjects => objects.Where(o => o.IsLive).ToList();

        internal static long Register(GameObject go) { objects.Add(go); return nextId++; }
        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        public static void BeginScene() => inScene = true;

        public static void EndScene()
        {
            inScene = false;
            var snapshot = objects.ToList();
            foreach (GameObject go in snapshot)
                foreach (Component c in go.components.ToList()) FillBlanks(c);
            foreach (GameObject go in snapshot)
                if (go.IsLive && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Awake(c);
        }

        public static void Frame()
        {
            frame++;
            var snapshot = behaviours.ToList();
            foreach (MonoBehaviour b in snapshot)
                if (!b.started && Runs(b)) { b.started = true; Call(b, Methods(b.GetType()).start); }
            foreach (MonoBehaviour b in snapshot)
            {
                MethodInfo update = Methods(b.GetType()).update;
                if (update != null && b.started && Runs(b)) Call(b, update);
            }
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.lastFrame != frame && Time.time + Eps >= co.waitUntil && (co.waitFor == null || co.waitFor.done))
                {
                    co.waitFor = null;
                    Step(co);
                }
            foreach (var d in destroys.ToList())
                if (d.due <= Time.time + Eps) { destroys.Remove(d); DestroyNow(d.obj); }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.IsDestroyed);
            // Time moves by the fixed FrameStep each frame rather than by real elapsed time as in
            // Unity, so after 30 frames at the default step Time.time is 1.
            Time.time += FrameStep;
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            do Frame(); while (Time.time + Eps < end);
        }

        public static void MarkPrefab(GameObject go)
        {
            go.prefabRoot = true;
            StopInactiveCoroutines();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                MethodInfo m = Methods(b.GetType()).pause;
                if (m != null && b.awoken && !b.IsDestroyed && b.go.IsLive && b.go.activeInHierarchy) Call(b, m, paused);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroys.Clear(); Errors.Clear();
            inScene = false; frame = 0; Time.time = 0f;
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Application.isQuitRequested = false;
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.targetFrameRate = -1;
            // These device and screen values are fixed here whatever the machine, where Unity
            // reports the real device.
            SystemInfo.graphicsMemorySize = 1024;
            SystemInfo.deviceModel = "PC";
            Screen.width = 640; Screen.height = 960;
            PlayerPrefs.Unload();
        }

        // ---- life cycle ----

        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && !b.IsDestroyed && b.go.IsLive && b.go.activeInHierarchy;

        // A component added outside Instantiate: blank references now, Awake if its object is active in the live scene.
        internal static void Joined(Component c)
        {
            if (inScene) return;
            FillBlanks(c);
            if (c.go.IsLive && c.go.activeInHierarchy) Awake(c);
        }

        internal static void HierarchyChanged(GameObject root)
        {
            if (!inScene && root.IsLive) AwakeTree(root);
            StopInactiveCoroutines();
        }

        static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform t in go.transform.children.ToList()) AwakeTree(t.gameObject);
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.IsDestroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour b) Call(b, Methods(b.GetType()).awake);
        }

        internal static object Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException.ToString());
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Only Awake, Start, Update and OnApplicationPause are ever looked up and called here, so
        /// scripts never receive messages Unity also sends, such as OnEnable, OnDisable,
        /// LateUpdate, FixedUpdate and OnDestroy.
        /// </summary>
        sealed class Callbacks { public MethodInfo awake, start, update, pause; }
        static readonly Dictionary<Type, Callbacks> callbacks = new Dictionary<Type, Callbacks>();

        static Callbacks Methods(Type t)
        {
            if (!callbacks.TryGetValue(t, out Callbacks cb))
                callbacks[t] = cb = new Callbacks
                {
                    awake = FindMethod(t, "Awake", 0), start = FindMethod(t, "Start", 0),
                    update = FindMethod(t, "Update", 0), pause = FindMethod(t, "OnApplicationPause", 1),
                };
            return cb;
        }

        // A method by name on the type or its bases, private too; null when there is none.
        internal static MethodInfo FindMethod(Type t, string name, int parameters)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (parameters < 0 || m.GetParameters().Length == parameters)) return m;
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || owner.IsDestroyed || !owner.go.IsLive || !owner.go.activeInHierarchy) return null;
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            co.waitUntil = 0f;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Errors.Add(e.ToString());
                    Debug.LogError(e);
                    Finish(co);
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Only WaitForSeconds and another Coroutine delay the resume here; any other
                // yielded object resumes on the next frame, where Unity's other yield instructions
                // wait on their own conditions.
                if (current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                else if (current is Coroutine other) co.waitFor = other;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner.IsDestroyed || !co.owner.go.IsLive || !co.owner.go.activeInHierarchy) Finish(co);
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.IsNull(obj)) destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                go.transform.Attach(null);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
            StopInactiveCoroutines();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
        }
    }
}
