// Stand-in for the Unity engine: the host side, which is no Unity API. It keeps the scene, runs the
// lifecycle messages, frames, coroutines, Invoke, plain physics and level loading, and lets the
// example and the tests register scenes and prefabs, run frames and reset everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each frame advances by this fixed step times Time.timeScale, where Unity's deltaTime
        /// follows the real duration of each frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<Behaviour> behaviours = new List<Behaviour>();
        static List<GameObject> pending = new List<GameObject>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static int batch, assetMode;
        static string levelToLoad;
        static AsyncOperation loadingOperation;

        /// <summary>Every line the game logged (Debug.Log, print and the stand-ins' logs), in order.</summary>
        public static List<string> Log = new List<string>();
        static List<Action> nextFrame = new List<Action>();
        public static string LoadedLevelName = string.Empty;
        public static int LoadedLevel;
        public static bool QuitCalled;

        class Invocation { public MonoBehaviour target; public string method; public float time; }

        // ---- scene and prefab registration ----
        public static void RegisterScene(string name, Action build) { if (!sceneNames.Contains(name)) sceneNames.Add(name); sceneBuilders[name] = build; }
        public static void RegisterPrefab(string name, Func<GameObject> build)
        {
            assetMode++;
            try { GameObject template = build(); template.name = name; prefabs[name] = template; }
            finally { assetMode--; }
        }
        internal static GameObject Prefab(string name) { GameObject p; prefabs.TryGetValue(name, out p); return p; }

        /// <summary>Loads a scene at once, as Unity does with the first scene of the build.</summary>
        public static void LoadLevelNow(string name)
        {
            levelToLoad = null;
            foreach (GameObject go in scene.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyObject(go);
            scene.RemoveAll(g => g.destroyed);
            overlaps.Clear();
            LoadedLevelName = name;
            LoadedLevel = sceneNames.IndexOf(name);
            Time.levelLoadTime = Time.time;
            batch++;
            try { sceneBuilders[name](); }
            finally { EndBatch(); }
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour && b.isActiveAndEnabled) Call(b, "OnLevelWasLoaded", LoadedLevel);
        }
        internal static void QueueLoad(string name, AsyncOperation operation)
        {
            if (!sceneBuilders.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            levelToLoad = name;
            loadingOperation = operation;
        }

        // ---- frames ----
        public static void Frame()
        {
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in due) a();
            RunStarts();
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            // Physics and trigger messages run after LateUpdate here, whereas Unity steps physics
            // and sends OnTriggerEnter before Update.
            Physics.Step(FrameTime * Time.timeScale);
            RunDelayedDestroys();
            if (levelToLoad != null)
            {
                if (loadingOperation != null && loadingOperation.progress < 0.9f) loadingOperation.progress += 0.3f;
                else
                {
                    AsyncOperation op = loadingOperation;
                    loadingOperation = null;
                    LoadLevelNow(levelToLoad);
                    if (op != null) { op.progress = 1f; op.isDone = true; }
                }
            }
        }

        /// <summary>Runs frames for that much game time (scaled by Time.timeScale, as the game sees it).</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            int guard = 0;
            while (Time.time < end - 1e-5f && guard++ < 200000) { Frame(); if (Time.timeScale == 0) break; }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Behaviour> toStart = behaviours.Where(b => !b.started && b.awoken && b.isActiveAndEnabled).ToList();
                if (toStart.Count == 0) return;
                foreach (Behaviour b in toStart)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator e) StartCoroutine((MonoBehaviour)b, e, "Start");
                }
            }
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go)
        {
            if (assetMode > 0) { go.isAsset = true; return; }
            scene.Add(go);
            if (batch > 0) pending.Add(go);
        }

        /// <summary>Every active object of the scene, in creation order.</summary>
        public static GameObject[] ActiveObjects() { return scene.Where(g => g.activeInHierarchy).ToArray(); }
        /// <summary>The first object of the scene with that name, active or not (a button's target).</summary>
        public static GameObject FindAny(string name) { return GameObject.Find(name) ?? scene.FirstOrDefault(g => !g.destroyed && g.name == name); }
        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b && !c.go.isAsset) behaviours.Add(b);
            if (c.go.isAsset || batch > 0 || !c.go.activeInHierarchy) return;
            Wake(c);
        }

        static void EndBatch()
        {
            if (--batch > 0) return;
            List<GameObject> list = pending;
            pending = new List<GameObject>();
            foreach (GameObject go in list) if (go.activeInHierarchy) WakeObject(go);
        }

        internal static void Activate(GameObject go)
        {
            if (go.isAsset || batch > 0) return;
            WakeObject(go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void WakeObject(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableCalled = true;
                if (b is MonoBehaviour) Call(b, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
            coroutines.RemoveAll(r => r.owner.gameObject == go);
        }

        internal static void EnableChanged(Behaviour b)
        {
            if (b.enabled) Wake(b);
            else if (b.enableCalled) { b.enableCalled = false; if (b is MonoBehaviour) Call(b, "OnDisable"); }
        }

        /// <summary>
        /// Destruction here happens at once: children go first, OnDisable and OnDestroy run, and
        /// the object is marked destroyed before this returns. Unity's Object.Destroy completes
        /// only after the current frame's updates.
        /// </summary>
        internal static void DestroyObject(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
                if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
                foreach (Component c in go.components.ToList()) DestroyComponent(c, false);
                go.destroyed = true;
                Transform parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                pending.Remove(go);
            }
            else if (o is Component comp) DestroyComponent(comp, true);
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c.destroyed) return;
            if (alone && c is Behaviour b0 && b0.enableCalled) { b0.enableCalled = false; if (b0 is MonoBehaviour) Call(b0, "OnDisable"); }
            if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            invokes.RemoveAll(i => i.target == c);
            coroutines.RemoveAll(r => r.owner == c);
            if (alone) c.go.components.Remove(c);
        }

        static List<(Object, float)> delayedDestroys = new List<(Object, float)>();
        internal static void DestroyLater(Object o, float t) { delayedDestroys.Add((o, Time.time + t)); }
        static void RunDelayedDestroys()
        {
            foreach (var d in delayedDestroys.Where(d => d.Item2 <= Time.time + 1e-5f).ToList())
            {
                delayedDestroys.Remove(d);
                DestroyObject(d.Item1);
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        /// <summary>The method of that name (any access, base classes included); argCount -1 takes any.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, name, argCount), out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount));
            methodCache[(type, name, argCount)] = found;
            return found;
        }

        internal static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, -1);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            if (n > args.Length) return null;
            object[] pass = args.Take(n).Select((a, i) => ConvertArg(a, m.GetParameters()[i].ParameterType)).ToArray();
            // As in Unity, an exception in a script is logged and the frame goes on.
            try { return m.Invoke(target, pass); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        static object ConvertArg(object value, Type type)
        {
            if (value is string s && type != typeof(string) && type != typeof(object))
            {
                if (type.IsEnum) return Enum.Parse(type, s);
                return Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }

        internal static bool Send(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method, value == null ? 0 : 1) ?? FindMethod(c.GetType(), method, 0);
                if (m == null) continue;
                any = true;
                object result = Call(c, method, value == null ? new object[0] : new[] { value });
                if (result is IEnumerator e) StartCoroutine((MonoBehaviour)c, e, method);
            }
            return any;
        }

        /// <summary>For the stand-ins: runs the action at the start of the next frame (network answers).</summary>
        internal static void Later(Action action) { nextFrame.Add(action); }

        /// <summary>Sends the message to every active script of the scene, as PUN does with its callbacks.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b is MonoBehaviour && b.isActiveAndEnabled && FindMethod(b.GetType(), method, args.Length) != null) Call(b, method, args);
        }

        // ---- Invoke and coroutines ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, time = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == target && (method == null || i.method == method)); }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).ToList())
            {
                if (!invokes.Remove(i) || i.target.destroyed) continue;
                Call(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && !c.owner.destroyed && Ready(c.waiting)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }
        static bool Ready(object waiting)
        {
            if (waiting is WaitForSeconds w) return Time.time + 1e-5f >= w.until;
            if (waiting is AsyncOperation a) return a.isDone;
            if (waiting is Coroutine r) return r.done;
            if (waiting is WWW www) { www.Wait(); return true; }
            return true;
        }
        static void Step(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { c.done = true; Debug.LogError(e); return; }
                if (!more) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) w.until = Time.time + w.seconds;
                c.waiting = current;
                return;
            }
            c.done = true;
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Instantiate of a null or non-scene object");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            batch++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map);
                copy.name = source.name + "(Clone)";
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (Object o in map.Values.ToList()) if (o is Component c && !(c is Transform)) Remap(c, map);
            }
            finally { EndBatch(); }
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag; copy.layer = source.layer; copy.activeFlag = source.activeFlag;
            Transform t = copy.transform, st = source.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
            t.parentTransform = parent;
            if (parent != null) parent.children.Add(t);
            map[source] = copy; map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // leaves lists and other non-array references shared with the source. Unity's
                // Instantiate copies only serialized fields and gives serialized lists their own
                // copies.
                Component cc = (Component)MemberwiseCloneOf(c);
                cc.go = copy; cc.destroyed = false;
                if (cc is Behaviour b) { b.awoken = false; b.enableCalled = false; b.started = false; }
                cc.OnCloned();
                copy.components.Add(cc);
                if (cc is Behaviour bb) behaviours.Add(bb);
                map[c] = cc;
            }
            foreach (Transform child in st.children) CopyHierarchy(child.gameObject, t, map);
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCloneOf(object o) { return memberwiseClone.Invoke(o, null); }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && !f.IsInitOnly)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---- reset ----
        /// <summary>Forgets every object, scene, prefab, preference, log line and timer, and puts the
        /// game's static fields back to their initial values; for the tests, between two runs.</summary>
        public static void Reset()
        {
            scene = new List<GameObject>(); behaviours = new List<Behaviour>(); pending = new List<GameObject>();
            invokes = new List<Invocation>(); coroutines = new List<Coroutine>(); overlaps.Clear(); delayedDestroys.Clear();
            sceneBuilders.Clear(); sceneNames.Clear(); prefabs.Clear();
            batch = 0; assetMode = 0; levelToLoad = null; loadingOperation = null;
            Log.Clear(); nextFrame = new List<Action>(); LoadedLevelName = string.Empty; LoadedLevel = 0; QuitCalled = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Resources.Reset(); AudioListener.pause = false;
            Application.Reset(); Social.Reset(); PhotonNetwork.Reset();
            ResetStatics();
        }

        static Dictionary<FieldInfo, object> initialStatics;

        /// <summary>The first time: loads every assembly that uses the engine and records the static
        /// fields of its scripts as initialized; every time: puts those values back.</summary>
        static void ResetStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                string stubs = typeof(Host).Assembly.GetName().Name;
                HashSet<string> seen = new HashSet<string>();
                Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
                while (queue.Count > 0)
                {
                    Assembly asm = queue.Dequeue();
                    if (!seen.Add(asm.FullName)) continue;
                    AssemblyName[] refs = asm.GetReferencedAssemblies();
                    if (asm.GetName().Name != stubs && !refs.Any(r => r.Name == stubs)) continue;
                    foreach (AssemblyName r in refs) { try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { } }
                    foreach (Type t in asm.GetTypes().Where(t => typeof(Object).IsAssignableFrom(t) && !t.IsGenericTypeDefinition))
                    {
                        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
                    }
                }
            }
            foreach (KeyValuePair<FieldInfo, object> kv in initialStatics) kv.Key.SetValue(null, kv.Value);
        }

        // ---- physics: a flat floor at y = 0, gravity for non-kinematic rigidbodies, trigger enters ----
        internal static class Physics
        {
            internal static void Step(float dt)
            {
                // Rigidbodies are moved by velocity and gravity alone, with no collision response,
                // where Unity's rigidbodies are stopped by colliders.
                foreach (Rigidbody r in scene.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
                {
                    if (r.isKinematic) continue;
                    if (r.useGravity) r.velocity = r.velocity + UnityEngine.Physics.gravity * dt;
                    r.transform.position = r.transform.position + r.velocity * dt;
                }
                List<Collider> colliders = scene.Where(g => !g.destroyed && g.activeInHierarchy)
                    .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
                HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        // Any overlapping pair with a trigger counts, even with no Rigidbody on
                        // either, and pairs on one GameObject are skipped. Unity sends trigger
                        // messages only when one of the two has a Rigidbody.
                        if (!(a.isTrigger || b.isTrigger) || a.go == b.go || !a.bounds.Intersects(b.bounds)) continue;
                        now.Add((a, b));
                        // Only entry is reported. A pair that stays or stops overlapping sends
                        // nothing, so the OnTriggerStay and OnTriggerExit that Unity sends never
                        // come.
                        if (overlaps.Contains((a, b))) continue;
                        Trigger(a, b);
                        if (!b.destroyed && !a.destroyed) Trigger(b, a);
                    }
                overlaps = now;
            }
            static void Trigger(Collider self, Collider other)
            {
                if (self.destroyed || !self.go.activeInHierarchy) return;
                // Disabled scripts get no OnTriggerEnter here, and neither do scripts on a
                // Rigidbody's separate object. Unity sends trigger messages to disabled
                // MonoBehaviours too, and to the attached Rigidbody's GameObject.
                foreach (Component c in self.go.components.ToList())
                    if (c is MonoBehaviour m && m.isActiveAndEnabled) Call(m, "OnTriggerEnter", other);
            }
        }
    }
}
