// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs around the scripts.
// Unity is the host program and is not rebuilt here. This keeps the objects, sends the engine's
// messages by name in Unity's order, runs invokes and coroutines, destroys objects and loads
// scenes at the end of a frame. A frame is a fixed step of game time; the program that plays
// Unity's part (the example) registers the scene builders, delivers input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameStep = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static bool loading;
        static object pendingScene;
        static float fixedTime;

        /// <summary>Errors and exceptions logged since the last Reset, as Unity's console would show them.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Animator triggers set and bools or integers changed since the host last cleared the list
        /// ("object: trigger", "object: bool=True", "object: integer=1").</summary>
        public static readonly List<string> Triggers = new List<string>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>Told the name of each scene once it is loaded and awake.</summary>
        public static event Action<string> SceneLoaded;

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Registers the builder of a scene; the order of registration gives the build index.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        /// <summary>Loads a scene now, as the player does with the first scene; outside play (as the editor
        /// holds a scene open) nothing kept from play stays, only the scripts that execute in edit mode
        /// wake, and no frame runs them.</summary>
        public static void LoadScene(string name, bool play = true) { Application.isPlaying = play; pendingScene = name; LoadPending(); }

        /// <summary>Clears every object, time, input and log: a new player with no scene loaded.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) Kill(go);
            objects.Clear(); pendingStart.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear();
            pendingScene = null; loading = false; fixedTime = 0; QuitRequested = false; Application.isPlaying = true;
            Errors.Clear(); Triggers.Clear();
            Time.Reset(); Input.Reset(); Random.InitState(0);
            Application.loadedLevel = -1; Application.loadedLevelName = null;
        }

        /// <summary>Prints the count of a log line collapsed since it was last printed.</summary>
        public static void FlushLog() => Debug.Flush();

        /// <summary>An object by its name, or by a path of names as GameObject.Find takes it ("root 6/point  0"),
        /// an active one first.</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            bool Fits(GameObject o)
            {
                var t = o.transform;
                for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != path[i]) return false;
                return true;
            }
            return Objects.FirstOrDefault(o => Fits(o) && o.activeInHierarchy) ?? Objects.FirstOrDefault(Fits);
        }

        // ---- what the player and the engine's other systems deliver ----
        public static void UsePrefsFile(string path) => PlayerPrefs.UseFile(path);
        public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.All;
        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void HoldKey(KeyCode key, bool held) => Input.Hold(key, held);
        public static void Touch(float x, float y) => Input.Touch(new Vector3(x, y, 0));
        public static void Release() => Input.Release();
        public static void SetAxis(string name, float value) => Input.SetAxis(name, value);
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>A click on the object's collider: OnMouseDown, then OnMouseUp, to each script on it.</summary>
        public static void Tap(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (b.isActiveAndEnabled) Call(b, "OnMouseDown");
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) if (b.isActiveAndEnabled) Call(b, "OnMouseUp");
        }

        /// <summary>Physics: a trigger or collision phase ("enter", "stay", "exit") between two objects,
        /// sent to the scripts of both as Unity's physics would: never to or from an inactive object
        /// or one whose colliders are all off. False when nothing was sent.</summary>
        public static bool Contact(GameObject a, GameObject b, bool trigger, string phase)
        {
            // Neither object needs a Rigidbody here, so messages go out whenever the caller
            // reports a contact; Unity sends trigger and collision messages only when at least one
            // of the pair has a Rigidbody.
            if (!Touchable(a) || !Touchable(b)) return false;
            string suffix = phase == "stay" ? "Stay" : phase == "exit" ? "Exit" : "Enter";
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!m.isActiveAndEnabled) continue;
                    if (trigger)
                    {
                        if (other.GetComponent<Collider>() is Collider c) Call(m, "OnTrigger" + suffix, c);
                        if (other.GetComponent<Collider2D>() is Collider2D c2) Call(m, "OnTrigger" + suffix + "2D", c2);
                    }
                    else
                    {
                        var rb = other.GetComponent<Rigidbody>();
                        var hit = new Collision { gameObject = other, relativeVelocity = (rb ? rb.velocity : Vector3.zero) - (self.GetComponent<Rigidbody>() is Rigidbody r && r ? r.velocity : Vector3.zero),
                                                  contacts = new[] { new ContactPoint { point = other.transform.position } } };
                        // Each script gets both the 3D and the 2D collision message whatever
                        // colliders the pair has, and the Collision2D carries only gameObject;
                        // Unity sends only the message of the physics engine the pair uses, with
                        // its contact data filled in.
                        Call(m, "OnCollision" + suffix, hit);
                        Call(m, "OnCollision" + suffix + "2D", new Collision2D { gameObject = other });
                    }
                }
            return true;
        }

        static bool Touchable(GameObject go)
        {
            var colliders = go.GetComponents<Collider>().Select(c => c.enabled).Concat(go.GetComponents<Collider2D>().Select(c => c.enabled)).ToList();
            // An object with no collider at all counts as touchable here, where Unity's physics
            // sends no contact message to an object without a collider.
            return go.activeInHierarchy && (colliders.Count == 0 || colliders.Contains(true));
        }

        // ---- frames ----
        public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        public static void Seconds(float seconds) => Frames(Mathf.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4)));

        public static void Frame()
        {
            // Outside play a frame does only the end-of-frame work, with no time passing and no
            // message sent, whereas Unity's editor calls Update on edit-mode scripts when
            // something in the scene changes.
            if (!Application.isPlaying) { EndFrame(); return; }
            // Unity takes a frame's time from the real clock, but here each frame adds exactly
            // FrameStep × timeScale. So at timeScale 0.5 every frame adds 0.01 s, and a
            // fixedDeltaTime of 0.02 gives one FixedUpdate every second frame.
            Time.Advance(FrameStep * Time.timeScale);
            RunStarts();
            float frameDelta = Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Running()) Call(b, "FixedUpdate");
                foreach (var go in Objects.Where(g => g.activeInHierarchy))
                    foreach (var c in go.components.ToList()) (c as WheelCollider)?.Step(Time.fixedDeltaTime);
                foreach (var go in Objects.Where(g => g.activeInHierarchy))
                    foreach (var c in go.components.ToList()) { (c as Rigidbody)?.Step(Time.fixedDeltaTime); (c as Rigidbody2D)?.Step(Time.fixedDeltaTime); }
            }
            Time.deltaTime = frameDelta;
            foreach (var b in Running()) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var b in Running()) Call(b, "LateUpdate");
            EndFrame();
        }

        static IEnumerable<MonoBehaviour> Running() =>
            Objects.SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()
                   .Where(b => b.started).ToList().Where(b => b && b.isActiveAndEnabled);

        /// <summary>Start of the scripts that wait for it; Unity runs a new scene's before any input reaches it.</summary>
        public static void RunStarts()
        {
            foreach (var b in pendingStart.ToList())
            {
                if (!b) { pendingStart.Remove(b); continue; }
                if (!b.isActiveAndEnabled) continue;
                pendingStart.Remove(b);
                b.started = true;
                Call(b, "Start");
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.due).ToList())
            {
                if (inv.due > Time.time + 1e-5f || !invokes.Remove(inv)) continue;
                if (!inv.owner) continue;
                var m = Methods(inv.owner.GetType(), inv.method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else Invoke(inv.owner, m, null);
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.resumeAt > Time.time + 1e-5f || c.resumeFrame > Time.frameCount) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void EndFrame()
        {
            foreach (var d in destroys.ToList())
                if (d.due <= Time.time + 1e-5f) { destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
            Input.EndFrame();
            LoadPending();
            PlayerPrefs.Flush();
        }

        // ---- objects and their messages ----
        internal static void Register(GameObject go) => objects.Add(go);
        internal static int RootIndex(Transform t) => objects.Where(o => !o.destroyed && o.transform.parent == null).ToList().IndexOf(t.gameObject);
        internal static void RootFirst(Transform t) { objects.Remove(t.gameObject); objects.Insert(0, t.gameObject); }

        internal static void Added(Component c)
        {
            if (loading || !c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c || !c.gameObject.activeInHierarchy || !Application.isPlaying && !c.GetType().IsDefined(typeof(ExecuteInEditMode), true)) return;
            if (!c.awoke) { c.awoke = true; if (c is MonoBehaviour) Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && c)
            {
                if (c is MonoBehaviour) Call(c, "OnEnable");
                if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Subtree(t.gameObject)));

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            foreach (var g in Subtree(go))
            {
                if (g.activeInHierarchy != nowActive) continue;
                foreach (var c in g.components.ToList())
                {
                    if (nowActive) Wake(c);
                    else if (c is MonoBehaviour m && m.enabled && m.awoke) { Call(m, "OnDisable"); StopCoroutines(m); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            if (loading || !(b is MonoBehaviour)) return;
            if (on) Wake(b); else if (b.awoke) Call(b, "OnDisable");
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                               .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls an engine message (Start, Update, OnTriggerEnter, …) if the script has it.</summary>
        public static bool Call(Component target, string message, params object[] args)
        {
            if (!target) return false;
            foreach (var m in Methods(target.GetType(), message))
            {
                var ps = m.GetParameters();
                if (ps.Length == args.Length && ps.Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(x => x))
                { Invoke(target, m, args); return true; }
            }
            foreach (var m in Methods(target.GetType(), message))
                if (m.GetParameters().Length == 0) { Invoke(target, m, null); return true; }
            return false;
        }

        static void Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                var result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e.ToString());
            Console.WriteLine($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");
        }
        internal static void LogError(string message) { Errors.Add(message); Console.WriteLine(message); }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!Deliver(go, name, value, hasValue) && options == SendMessageOptions.RequireReceiver)
                LogError($"SendMessage {name} has no receiver!");
        }

        internal static void Broadcast(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in Subtree(go).ToList()) any |= Deliver(g, name, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) LogError($"BroadcastMessage {name} has no receiver!");
        }

        static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            if (!go || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                var ms = Methods(c.GetType(), name);
                if (ms.Length == 0) continue;
                any = true;
                var m = ms.FirstOrDefault(x => hasValue && x.GetParameters().Length == 1 &&
                                               (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                        ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null)
                    LogError($"Failed to call function {name} of class {c.GetType().Name}: the argument {(hasValue ? value?.GetType().Name ?? "null" : "(none)")} does not fit its parameters");
                else Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // ---- invokes, coroutines, destruction ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));
        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.method == method);

        internal sealed class CoroutineRun : Coroutine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int resumeFrame;
            public Coroutine waitFor;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var run = new CoroutineRun { owner = owner };
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                LogError($"Coroutine couldn't be started because the the game object '{owner?.name}' is inactive!");
                run.done = true;
                return run;
            }
            run.stack.Push(routine);
            coroutines.Add(run);
            Advance(run);
            return run;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        static void Advance(CoroutineRun run)
        {
            run.waitFor = null;
            while (run.stack.Count > 0 && !run.done)
            {
                var top = run.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); run.done = true; return; }
                if (!moved) { run.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: run.resumeAt = Time.time + w.seconds; return;
                    case IEnumerator inner: run.stack.Push(inner); continue;
                    case Coroutine other: run.waitFor = other; return;
                    // Any other yielded value resumes on the next frame here, Unity's other yield
                    // instructions included; Unity instead waits for what each of those names,
                    // such as the next fixed step or the end of the frame.
                    default: run.resumeFrame = Time.frameCount + 1; return;
                }
            }
            run.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) { Kill(go); return; }
            if (obj is Transform) { LogError("Can't destroy Transform component."); return; }
            if (obj is Component c)
            {
                Retire(c);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        /// <summary>What a component hears before it is destroyed: OnDisable if it was running, then OnDestroy.</summary>
        static void Retire(Component c)
        {
            if (c is MonoBehaviour m && m.isActiveAndEnabled && m.awoke) Call(m, "OnDisable");
            if (c.awoke) Call(c, "OnDestroy");
        }

        static void Kill(GameObject go)
        {
            foreach (var g in Subtree(go).ToList())
                foreach (var c in g.components.ToList()) Retire(c);
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in Subtree(go).ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
        }

        // ---- scenes ----
        internal static void RequestScene(object nameOrIndex) => pendingScene = nameOrIndex;

        static void LoadPending()
        {
            if (pendingScene == null) return;
            int index = pendingScene is int i ? i : scenes.FindIndex(s => s.name == (string)pendingScene);
            var wanted = pendingScene;
            pendingScene = null;
            if (index < 0 || index >= scenes.Count)
            {
                LogError($"Scene '{wanted}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && (!go.keep || !Application.isPlaying)) Kill(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            Time.timeSinceLevelLoad = 0;
            int first = objects.Count;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            var built = objects.Skip(first).ToList();
            foreach (var go in built)
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList()) Wake(c);
            SceneLoaded?.Invoke(scenes[index].name);
        }
    }

    public class Coroutine
    {
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
