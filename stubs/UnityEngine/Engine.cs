// Stand-in for the Unity engine's player loop. Not a Unity API: the host side that the start program and
// the tests drive (frames, keys, native messages, scene loading) and that the other stand-ins use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of game time that one frame advances.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<KeyValuePair<float, Object>> sDestroyQueue = new List<KeyValuePair<float, Object>>();
        static readonly Queue<Action> sNextFrame = new Queue<Action>();
        static string sPendingScene;
        static readonly List<AsyncOperation> sSceneOps = new List<AsyncOperation>();
        internal static bool sBuildingAsset;
        internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>(), sKeysHeld = new HashSet<KeyCode>(), sKeysUp = new HashSet<KeyCode>();
        static readonly List<KeyCode> sPressed = new List<KeyCode>();

        /// <summary>Creates the root objects of a scene by name (the host's scene table); false when unknown.</summary>
        public static Func<string, bool> SceneBuilder;
        public static bool QuitRequested { get; internal set; }
        public static string LoadedScene { get; private set; } = "";

        internal sealed class Invocation
        {
            internal readonly string mMethod;
            internal float mTime;
            internal readonly float mRepeat;
            internal Invocation(string method, float time, float repeat) { mMethod = method; mTime = time; mRepeat = repeat; }
        }

        static bool sAssembliesLoaded;

        /// <summary>The loaded assemblies, after loading those next to the build (the project's, the stand-ins').</summary>
        internal static Assembly[] Assemblies()
        {
            if (!sAssembliesLoaded)
            {
                sAssembliesLoaded = true;
                foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }
                }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        // ---- host calls ----

        /// <summary>Destroys every object and clears the loop's state (a fresh process, for tests).</summary>
        public static void Reset()
        {
            // OnDestroy may make new objects (a singleton asked for): they go in a further pass.
            while (sObjects.Any(g => !g.mDestroyed))
                foreach (GameObject go in sObjects.ToList()) if (go.mTransform.mParent == null) DestroyNow(go);
            sObjects.Clear();
            sDestroyQueue.Clear();
            sNextFrame.Clear();
            sSceneOps.Clear();
            sPendingScene = null;
            QuitRequested = false;
            LoadedScene = "";
            Pointer.Gazed = null;
            Time.Reset();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            sKeysDown.Clear(); sKeysHeld.Clear(); sKeysUp.Clear(); sPressed.Clear();
        }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f)); }

        /// <summary>Presses a key: it reads as down on the next frame and up on the one after.</summary>
        public static void PressKey(KeyCode key) { sPressed.Add(key); }

        /// <summary>What the native side's UnitySendMessage does: the call reaches the object on the next frame.</summary>
        public static void SendNativeMessage(string objectName, string method, string text)
        {
            sNextFrame.Enqueue(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
                else go.SendMessage(method, text);
            });
        }
        /// <summary>Runs an action at the start of the next frame (stand-ins answering later).</summary>
        public static void Later(Action action) { sNextFrame.Enqueue(action); }

        /// <summary>Application.Quit: OnApplicationQuit on every behaviour, then everything is destroyed.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours()) CallByName(b, "OnApplicationQuit", null, out _, true);
            foreach (GameObject go in sObjects.ToList()) if (go.mTransform.mParent == null) DestroyNow(go);
        }

        public static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(g => !g.mAsset && !g.mDestroyed).ToList(); }
        public static IEnumerable<GameObject> RootObjects() { return SceneObjects().Where(g => g.mTransform.mParent == null); }

        // ---- the frame ----

        public static void Frame()
        {
            // Each frame moves game time on by FrameTime, however much real time it takes; Unity's
            // frames follow the real clock.
            Time.Advance(FrameTime);
            sKeysUp.Clear();
            foreach (KeyCode k in sKeysDown) { sKeysHeld.Remove(k); sKeysUp.Add(k); }
            sKeysDown.Clear();
            foreach (KeyCode k in sPressed) { sKeysDown.Add(k); sKeysHeld.Add(k); }
            sPressed.Clear();

            int n = sNextFrame.Count;
            for (int i = 0; i < n; i++) Guard(sNextFrame.Dequeue());

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.mStarted && Live(b)) { b.mStarted = true; Run(b, "Start"); }
            }
            foreach (MonoBehaviour b in Behaviours()) RunInvokes(b);
            // FixedUpdate runs exactly once per frame here; Unity runs it as many times as fixed
            // steps fit into the real time elapsed, none included.
            foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.mStarted) CallByName(b, "FixedUpdate", null, out _, true);
            foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.mStarted) CallByName(b, "Update", null, out _, true);
            foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, false);
            foreach (MonoBehaviour b in Behaviours()) if (Live(b) && b.mStarted) CallByName(b, "LateUpdate", null, out _, true);
            foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, true);

            foreach (var d in sDestroyQueue.Where(d => d.Key <= Time.time + 1e-4f).ToList())
            {
                sDestroyQueue.Remove(d);
                DestroyNow(d.Value);
            }
            sObjects.RemoveAll(g => g.mDestroyed);
            foreach (AsyncOperation op in sSceneOps) { op.progress = 1; op.isDone = true; }
            sSceneOps.Clear();
            if (sPendingScene != null)
            {
                string scene = sPendingScene;
                sPendingScene = null;
                DoLoadScene(scene);
            }
        }

        static bool Live(Behaviour b) { return !b.mDestroyed && b.mEnabled && b.mGameObject.activeInHierarchy; }
        static List<MonoBehaviour> Behaviours()
        {
            return sObjects.Where(g => !g.mAsset && !g.mDestroyed).SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToList();
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (Invocation inv in b.mInvokes.ToList())
            {
                if (b.mDestroyed || !b.mInvokes.Contains(inv) || Time.time < inv.mTime - 1e-4f) continue;
                if (inv.mRepeat >= 0) inv.mTime += Math.Max(inv.mRepeat, FrameTime);
                else b.mInvokes.Remove(inv);
                if (b.mGameObject.activeInHierarchy) CallByName(b, inv.mMethod, null, out _, true);
            }
        }

        static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
        {
            foreach (Coroutine co in b.mCoroutines.ToList())
            {
                if (co.mDone || !co.Ready(endOfFrame)) continue;
                co.mWait = null;
                co.Step();
            }
            b.mCoroutines.RemoveAll(c => c.mDone);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- life cycle ----

        internal static void Register(GameObject go) { sObjects.Add(go); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.mTransform)) return go.mTransform;
                c = ReplaceTransform(go, (Transform)Activator.CreateInstance(type));
                return c;
            }
            c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            if (!go.mAsset && !sBuildingAsset && go.activeInHierarchy) Wake(c);
            return c;
        }

        static Transform ReplaceTransform(GameObject go, Transform t)
        {
            Transform old = go.mTransform;
            t.mGameObject = go;
            t.mParent = old.mParent;
            t.mChildren = old.mChildren;
            foreach (Transform c in t.mChildren) c.mParent = t;
            if (old.mParent != null) old.mParent.mChildren[old.mParent.mChildren.IndexOf(old)] = t;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            go.mComponents[go.mComponents.IndexOf(old)] = t;
            go.mTransform = t;
            return t;
        }

        /// <summary>Awake, then OnEnable when enabled: what a component gets when its object first becomes active.</summary>
        internal static void Wake(Component c)
        {
            if (c.mAwoken || c.mDestroyed) return;
            c.mAwoken = true;
            if (!(c is MonoBehaviour b)) return;
            CallByName(b, "Awake", null, out _, true);
            if (!b.mDestroyed && b.mEnabled && b.mGameObject.activeInHierarchy) CallByName(b, "OnEnable", null, out _, true);
        }

        /// <summary>Awake and OnEnable for every component of a hierarchy that has just become active.</summary>
        internal static void WakeTree(GameObject go)
        {
            foreach (Transform t in go.mTransform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.mComponents.ToList())
                {
                    if (!c.mAwoken) Wake(c);
                    else if (c is MonoBehaviour b && b.mEnabled && !b.mDestroyed) CallByName(b, "OnEnable", null, out _, true);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.mAsset || sBuildingAsset) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) { WakeTree(go); return; }
            foreach (Transform t in go.mTransform.SelfAndDescendants())
            {
                if (t != go.mTransform && !t.gameObject.mActiveSelf) continue;
                foreach (MonoBehaviour b in t.gameObject.mComponents.OfType<MonoBehaviour>().ToList())
                {
                    b.mCoroutines.ForEach(c => c.mDone = true);
                    if (b.mAwoken && b.mEnabled) CallByName(b, "OnDisable", null, out _, true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.mGameObject == null || b.mGameObject.mAsset || !b.mGameObject.activeInHierarchy || !(b is MonoBehaviour m)) return;
            if (!m.mAwoken) { if (b.mEnabled) Wake(b); return; }
            CallByName(m, b.mEnabled ? "OnEnable" : "OnDisable", null, out _, true);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            sDestroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveDisable(go);
                foreach (Transform t in go.mTransform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.mComponents.ToList()) DestroyComponent(c, false);
                    t.gameObject.mDestroyed = true;
                }
                go.mTransform.mParent?.mChildren.Remove(go.mTransform);
                go.mTransform.mParent = null;
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.mAwoken && b.mEnabled && b.mGameObject.activeInHierarchy) CallByName(b, "OnDisable", null, out _, true);
                DestroyComponent(c, true);
            }
            else obj.mDestroyed = true;
        }

        static void ActiveDisable(GameObject go)
        {
            foreach (Transform t in go.mTransform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour b in t.gameObject.mComponents.OfType<MonoBehaviour>().ToList())
                    if (b.mAwoken && b.mEnabled) CallByName(b, "OnDisable", null, out _, true);
            }
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c.mDestroyed) return;
            if (c is MonoBehaviour b)
            {
                b.mCoroutines.ForEach(x => x.mDone = true);
                b.mInvokes.Clear();
                if (b.mAwoken) CallByName(b, "OnDestroy", null, out _, true);
            }
            c.mDestroyed = true;
            if (detach) c.mGameObject.mComponents.Remove(c);
        }

        // ---- messages by name ----

        static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (sMethods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            }
            return sMethods[key] = m;
        }

        /// <summary>Calls a method by name with no argument or one; exceptions are logged as the engine does.</summary>
        internal static object CallByName(MonoBehaviour b, string name, object value, out bool found, bool lifeCycle = false)
        {
            MethodInfo m = value == null ? FindMethod(b.GetType(), name, 0) : null;
            object[] args = null;
            if (m == null)
            {
                m = FindMethod(b.GetType(), name, 1);
                if (m != null && lifeCycle) m = null;
                if (m != null) args = new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) };
            }
            if (m == null && value != null && !lifeCycle) m = FindMethod(b.GetType(), name, 0);
            found = m != null;
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, args);
                if (lifeCycle && name == "Start" && result is IEnumerator e) b.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            try { return Convert.ChangeType(value, type); } catch { return value; }
        }

        static void Run(MonoBehaviour b, string name) { CallByName(b, name, null, out _, true); }

        internal static bool Message(GameObject go, string method, object value)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;
            foreach (MonoBehaviour b in go.mComponents.OfType<MonoBehaviour>().ToList())
            {
                if (b.mDestroyed) continue;
                CallByName(b, method, value, out bool found);
                any |= found;
            }
            return any;
        }

        // ---- scenes ----

        internal static void LoadScene(string name) { sPendingScene = name; }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            // Loading starts on the next frame and the operation is done at that frame's end, with
            // no progress in between; Unity loads over as many frames as it needs.
            Later(() => { sPendingScene = name; sSceneOps.Add(op); });
            return op;
        }

        static void DoLoadScene(string name)
        {
            foreach (GameObject go in RootObjects().Where(g => !g.mKeep && (g.hideFlags & HideFlags.DontSaveInBuild) == 0).ToList()) DestroyNow(go);
            sObjects.RemoveAll(g => g.mDestroyed);
            LoadedScene = name;
            if (SceneBuilder == null || !SceneBuilder(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Debug.Log("Loaded scene " + name);
        }

        // ---- copies ----

        /// <summary>Instantiate: a deep copy of an object's hierarchy, with references inside it pointing at the copy.</summary>
        internal static Object Clone(Object original, Transform parent, bool keepName = false)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            var map = new Dictionary<Object, Object>();
            bool building = sBuildingAsset;
            sBuildingAsset = true;
            GameObject copy;
            try { copy = CopyTree(src, map, !keepName); }
            finally { sBuildingAsset = building; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            foreach (Transform t in copy.mTransform.SelfAndDescendants()) t.gameObject.mAsset = building;
            if (parent != null) copy.mTransform.SetParent(parent, false);
            if (!building) WakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, bool root)
        {
            var go = new GameObject(root ? src.name + "(Clone)" : src.name, true);
            go.mActiveSelf = src.mActiveSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            foreach (Component c in src.mComponents)
            {
                if (c.mDestroyed) continue;
                Component cc = c is Transform ? go.AddComponent(c.GetType()) : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { cc.mGameObject = go; go.mComponents.Add(cc); }
                if (cc is Behaviour cb) cb.mEnabled = ((Behaviour)c).mEnabled;
                map[c] = cc;
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                GameObject cg = CopyTree(child.gameObject, map, false);
                cg.mTransform.mParent = go.mTransform;
                go.mTransform.mChildren.Add(cg.mTransform);
            }
            return go;
        }

        static readonly HashSet<Type> sEngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>The serialized fields, as the engine copies them: public or [SerializeField] ones of the project's
        /// types, every field of the stand-ins' own components.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !sEngineBases.Contains(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Transform) && (f.Name == "mParent" || f.Name == "mChildren")) continue;
                    if (!engineType && (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly
                        || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsGenericType && !(f.GetValue(src) is IList))) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is IRemappable r) return r.Remap(x => map.TryGetValue(x, out Object m) ? m : x);
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list) copy.Add(Remap(x, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && value.GetType().Assembly == typeof(Engine).Assembly && !(value is Delegate))
            {
                // The stand-ins' own data (an EventTrigger entry): copied with its references.
                object copy = value.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    /// <summary>Stand-in data holding references to objects (UnityEvent), copied with them by Instantiate.</summary>
    internal interface IRemappable
    {
        object Remap(Func<Object, Object> map);
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;

    /// <summary>Host input: what the headset's trigger and gaze do to an object.</summary>
    public static class Pointer
    {
        /// <summary>The object the gaze rests on, which the head's ray hits (Physics.Raycast).</summary>
        public static GameObject Gazed { get; internal set; }

        /// <summary>A trigger press or tap: a pointer click on the nearest object at or above that
        /// handles clicks (Button onClick, EventTrigger entries); where none does, NGUI's OnClick message.</summary>
        public static void Click(GameObject go)
        {
            var data = new PointerEventData(null) { pointerPress = go, pointerEnter = go };
            GameObject target = Handler<IPointerClickHandler>(go);
            if (target == null)
            {
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                return;
            }
            foreach (var h in target.GetComponents<IPointerClickHandler>()) if (((Behaviour)h).isActiveAndEnabled) h.OnPointerClick(data);
        }

        /// <summary>The gaze reaching an object (enter) or leaving it (exit), and NGUI's OnHover message.</summary>
        public static void Gaze(GameObject go, bool enter)
        {
            Gazed = enter ? go : null;
            var data = new PointerEventData(null) { pointerEnter = go };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (var h in t.gameObject.GetComponents<IPointerEnterHandler>()) if (enter && ((Behaviour)h).isActiveAndEnabled) h.OnPointerEnter(data);
                foreach (var h in t.gameObject.GetComponents<IPointerExitHandler>()) if (!enter && ((Behaviour)h).isActiveAndEnabled) h.OnPointerExit(data);
            }
            go.SendMessage("OnHover", enter, SendMessageOptions.DontRequireReceiver);
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }
    }
}
