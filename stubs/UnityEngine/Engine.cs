// Stand-in for Unity's API: the player loop (life cycle, coroutines, triggers, destroys, scene loads), Time, Input, Screen, Camera, SceneManager and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Plays the engine's part for the host and the tests: scenes, prefab assets and frames.</summary>
    public static class Engine
    {
        static readonly List<GameObject> s_listObjects = new List<GameObject>();
        static readonly List<Behaviour> s_listPendingWake = new List<Behaviour>();
        static readonly List<Coroutine> s_listRoutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_listDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_dictScenes = new Dictionary<string, Action>();
        static readonly HashSet<long> s_setOverlaps = new HashSet<long>();
        static readonly Dictionary<object, int> s_dictIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_dictMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static int s_nBuildDepth;
        static string s_sPendingScene;
        static GameObject s_pMouseTarget;

        /// <summary>While true, new GameObjects are prefab assets: outside every scene, no life cycle.</summary>
        public static bool AssetMode;
        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> LiveObjects { get { return s_listObjects.Where(g => !g.m_bDestroyed).ToList(); } }

        /// <summary>Forgets every object, scene and asset (tests start clean).</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_listObjects.ToList()) MarkDestroyed(g);
            s_listObjects.Clear(); s_listPendingWake.Clear(); s_listRoutines.Clear(); s_listDestroys.Clear();
            s_dictScenes.Clear(); s_setOverlaps.Clear(); s_dictIds.Clear(); Resources.s_dictAssets.Clear();
            s_nBuildDepth = 0; s_sPendingScene = null; s_pMouseTarget = null; AssetMode = false; SceneName = null;
            Time.time = 0f; Time.frameCount = 0; Input.Reset();
        }

        public static void RegisterScene(string name, Action builder) { s_dictScenes[name] = builder; }

        internal static void Register(GameObject g) { if (!g.m_bAsset) s_listObjects.Add(g); }

        // ---------- life cycle ----------
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        static MethodInfo FindMethod(Type t, string name)
        {
            if (!s_dictMethods.TryGetValue(t, out Dictionary<string, MethodInfo> dict)) s_dictMethods[t] = dict = new Dictionary<string, MethodInfo>();
            if (dict.TryGetValue(name, out MethodInfo found)) return found;
            for (Type cur = t; cur != null && found == null; cur = cur.BaseType)
                found = cur.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return dict[name] = found;
        }

        /// <summary>Awake (once) and OnEnable for a behaviour whose object is alive and active; deferred while a scene is built.</summary>
        internal static void Wake(Behaviour b)
        {
            if (!b.gameObject.IsLive) return;
            if (s_nBuildDepth > 0) { if (!s_listPendingWake.Contains(b)) s_listPendingWake.Add(b); return; }
            if (!b.gameObject.activeInHierarchy || b.m_bDestroyed) return;
            if (!b.m_bAwoken) { b.m_bAwoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.m_bDestroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void WakeTree(GameObject g)
        {
            // Only enabled behaviours are woken, so a disabled one gets no Awake until it is
            // enabled, unlike Unity, which calls Awake on disabled scripts of an active object.
            foreach (Component c in g.m_listComponents.ToList()) if (c is Behaviour b && b.enabled) Wake(b);
            foreach (Transform t in g.transform.m_listChildren.ToList()) if (t.gameObject.m_bActiveSelf) WakeTree(t.gameObject);
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject g)
        {
            List<Behaviour> list = new List<Behaviour>();
            if (!g.activeInHierarchy) return list;
            foreach (Component c in g.m_listComponents) if (c is Behaviour b && b.enabled && b.m_bAwoken) list.Add(b);
            foreach (Transform t in g.transform.m_listChildren) list.AddRange(ActiveBehaviours(t.gameObject));
            return list;
        }

        static void FlushWakes()
        {
            List<Behaviour> list = s_listPendingWake.ToList();
            s_listPendingWake.Clear();
            foreach (Behaviour b in list) Wake(b);
        }

        // ---------- scenes ----------
        /// <summary>Loads a registered scene at once: destroys what is not kept and runs the scene's builder.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!s_dictScenes.TryGetValue(name, out Action builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject g in s_listObjects.ToList())
                if (!g.transform.root.gameObject.m_bKeepOnLoad) MarkDestroyed(g);
            s_listObjects.RemoveAll(g => g.m_bDestroyed);
            s_listRoutines.RemoveAll(r => r.m_pOwner.m_bDestroyed);
            SceneName = name;
            Debug.Log("Scene loaded: " + name);
            Build(builder);
            RunDestroys();
        }

        /// <summary>Runs a builder with Awake/OnEnable held back until it returns, so wired fields are set.</summary>
        public static void Build(Action builder)
        {
            s_nBuildDepth++;
            try { builder(); } finally { s_nBuildDepth--; }
            if (s_nBuildDepth == 0) FlushWakes();
        }

        internal static void RequestScene(string name) { s_sPendingScene = name; }

        // ---------- frames ----------
        public static void Step()
        {
            // Each frame sends only Start and Update, never FixedUpdate or LateUpdate, unlike
            // Unity's player loop, which calls both.
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            SendMouseEvents();
            foreach (Behaviour b in AllBehaviours())
                if (!b.m_bStarted && b.isActiveAndEnabled && b.m_bAwoken) { b.m_bStarted = true; Send(b, "Start"); }
            foreach (Behaviour b in AllBehaviours())
            {
                if (!b.isActiveAndEnabled || !b.m_bAwoken) continue;
                if (!b.m_bStarted) { b.m_bStarted = true; Send(b, "Start"); }
                if (b.isActiveAndEnabled) Send(b, "Update");
            }
            RunRoutines();
            RunTriggers();
            RunDestroys();
            if (s_sPendingScene != null)
            {
                string s = s_sPendingScene;
                s_sPendingScene = null;
                LoadSceneNow(s);
            }
        }

        public static void Run(float seconds)
        {
            int n = Mathf.Max(1, (int)Math.Round(seconds / Time.deltaTime));
            for (int i = 0; i < n; i++) Step();
        }

        static List<Behaviour> AllBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject g in s_listObjects.ToList())
                foreach (Component c in g.m_listComponents) if (c is Behaviour b) list.Add(b);
            return list;
        }

        // ---------- coroutines ----------
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_pOwner = owner, m_pRoutine = routine };
            s_listRoutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_listRoutines)
                if (co.m_pOwner == owner && (routine == null || co.m_pRoutine == routine)) co.m_bDone = true;
        }

        static void Advance(Coroutine co)
        {
            bool bMore;
            try { bMore = co.m_pRoutine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); bMore = false; }
            if (!bMore) { co.m_bDone = true; return; }
            // Any yield other than the four kinds handled here waits one frame, so
            // WaitForEndOfFrame resumes on the next frame, unlike Unity, which resumes it at the
            // end of the same frame.
            object y = co.m_pRoutine.Current;
            if (y is WaitForSeconds w) { float fEnd = Time.time + w.m_fSeconds; co.m_pWait = () => Time.time >= fEnd - 1e-5f; }
            else if (y is WWW www) co.m_pWait = () => www.isDone;
            else if (y is Coroutine other) co.m_pWait = () => other.m_bDone;
            else if (y is IEnumerator nested) { Coroutine inner = StartRoutine(co.m_pOwner, nested); co.m_pWait = () => inner.m_bDone; }
            else { int nFrame = Time.frameCount; co.m_pWait = () => Time.frameCount > nFrame; }
        }

        static void RunRoutines()
        {
            foreach (Coroutine co in s_listRoutines.ToList())
            {
                if (co.m_bDone) continue;
                if (co.m_pOwner.m_bDestroyed || !co.m_pOwner.gameObject.activeInHierarchy) { co.m_bDone = true; continue; }
                if (co.m_pWait == null || co.m_pWait()) Advance(co);
            }
            s_listRoutines.RemoveAll(c => c.m_bDone);
        }

        // ---------- 2D triggers ----------
        static void RunTriggers()
        {
            // Only circle colliders are tested and only OnTriggerEnter2D is sent, with isTrigger
            // and rigidbodies ignored, unlike Unity, which also sends Stay and Exit and needs a
            // trigger collider and a Rigidbody2D.
            List<CircleCollider2D> list = new List<CircleCollider2D>();
            foreach (GameObject g in s_listObjects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_listComponents) if (c is CircleCollider2D cc && cc.enabled) list.Add(cc);
            Vector2[] arrCentre = list.Select(c => (Vector2)c.transform.position + c.offset).ToArray();
            float[] arrRadius = list.Select(c => c.WorldRadius).ToArray();
            HashSet<long> setNow = new HashSet<long>();
            List<KeyValuePair<CircleCollider2D, CircleCollider2D>> listEnter = new List<KeyValuePair<CircleCollider2D, CircleCollider2D>>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (list[i].gameObject == list[j].gameObject) continue;
                    float r = arrRadius[i] + arrRadius[j];
                    if ((arrCentre[i] - arrCentre[j]).sqrMagnitude >= r * r) continue;
                    int a = Id(list[i]), b = Id(list[j]);
                    long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
                    setNow.Add(key);
                    if (!s_setOverlaps.Contains(key)) listEnter.Add(new KeyValuePair<CircleCollider2D, CircleCollider2D>(list[i], list[j]));
                }
            s_setOverlaps.Clear();
            s_setOverlaps.UnionWith(setNow);
            foreach (KeyValuePair<CircleCollider2D, CircleCollider2D> p in listEnter)
            {
                SendTrigger(p.Key, p.Value);
                SendTrigger(p.Value, p.Key);
            }
        }

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (!self || !other || !self.gameObject.activeInHierarchy) return;
            // Skips disabled behaviours, unlike Unity, which sends trigger messages to disabled
            // MonoBehaviours too.
            foreach (Component c in self.gameObject.m_listComponents.ToList())
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, "OnTriggerEnter2D", other);
        }

        static int Id(object o)
        {
            if (!s_dictIds.TryGetValue(o, out int n)) s_dictIds[o] = n = s_dictIds.Count + 1;
            return n;
        }

        // ---------- mouse picking ----------
        static void SendMouseEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                s_pMouseTarget = Pick(Input.mousePosition);
                if (s_pMouseTarget != null) SendAll(s_pMouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && s_pMouseTarget != null)
            {
                GameObject g = s_pMouseTarget;
                s_pMouseTarget = null;
                if (g) SendAll(g, "OnMouseUp");
            }
        }

        static void SendAll(GameObject g, string message)
        {
            foreach (Component c in g.m_listComponents.ToList()) if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, message);
        }

        static GameObject Pick(Vector3 screen)
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector2 p = cam.ScreenToWorldPoint(screen);
            GameObject best = null;
            float fBestZ = float.MaxValue;
            foreach (GameObject g in s_listObjects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_listComponents)
                {
                    if (!(c is CircleCollider2D cc) || !cc.enabled) continue;
                    float r = cc.WorldRadius;
                    if (((Vector2)g.transform.position + cc.offset - p).sqrMagnitude > r * r) continue;
                    float z = g.transform.position.z;
                    if (z <= fBestZ) { fBestZ = z; best = g; }
                }
            }
            return best;
        }

        // ---------- destroy ----------
        internal static void ScheduleDestroy(Object o, float t)
        {
            s_listDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, float>> listDue = s_listDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList();
            s_listDestroys.RemoveAll(p => p.Value <= Time.time + 1e-5f);
            foreach (KeyValuePair<Object, float> p in listDue)
            {
                if (p.Key is GameObject g) MarkDestroyed(g);
                else if (p.Key is Component c && !(c is Transform)) { c.m_bDestroyed = true; c.gameObject.m_listComponents.Remove(c); }
                else p.Key.m_bDestroyed = true;
            }
            s_listObjects.RemoveAll(g => g.m_bDestroyed);
        }

        /// <summary>
        /// Sends no OnDisable or OnDestroy, unlike Unity, which calls both on the destroyed
        /// object's awoken behaviours.
        /// </summary>
        static void MarkDestroyed(GameObject g)
        {
            if (g.m_bDestroyed) return;
            g.m_bDestroyed = true;
            foreach (Component c in g.m_listComponents) c.m_bDestroyed = true;
            foreach (Transform t in g.transform.m_listChildren.ToList()) MarkDestroyed(t.gameObject);
            Transform p = g.transform.parent;
            if (!ReferenceEquals(p, null)) p.m_listChildren.Remove(g.transform);
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> p in map.ToList())
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, (Component)p.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.m_bAsset) return (Object)map[original];
            List<Behaviour> list = new List<Behaviour>();
            CollectBehaviours(copy, list);
            foreach (Behaviour b in list) Wake(b);
            return (Object)map[original];
        }

        static void CollectBehaviours(GameObject g, List<Behaviour> list)
        {
            foreach (Component c in g.m_listComponents) if (c is Behaviour b && b.enabled) list.Add(b);
            foreach (Transform t in g.transform.m_listChildren) CollectBehaviours(t.gameObject, list);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.tag = src.tag; g.layer = src.layer; g.m_bActiveSelf = src.m_bActiveSelf;
            map[src] = g; map[src.transform] = g.transform;
            Transform t = g.transform;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            foreach (Component c in src.m_listComponents)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                if (n is Behaviour nb) SetEnabledQuiet(nb, ((Behaviour)c).enabled);
                g.m_listComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_listChildren) CloneTree(child.gameObject, t, map);
            return g;
        }

        static void SetEnabledQuiet(Behaviour b, bool value)
        {
            typeof(Behaviour).GetField("m_bEnabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, value);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            // Copies every instance field, private and unserialized ones too, unlike Unity's
            // Instantiate, which copies only serialized fields.
            for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            // Gives a new event with no listeners, unlike Unity's Instantiate, which keeps the
            // persistent listeners set in the Inspector.
            if (v is UnityEngine.Events.UnityEvent) return Activator.CreateInstance(v.GetType());
            if (v is Array arr && !(v is string))
            {
                Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) copy.Add(CopyValue(o, map));
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step of a sixtieth of a second, unlike Unity, where deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 unless set, unlike Unity, where width and height are read-only and
        /// give the real window size.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }

    public static class Input
    {
        static bool s_bHeld, s_bWasHeld, s_bDown, s_bUp;
        static readonly HashSet<KeyCode> s_setKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_setKeysThisFrame = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>The runner's side: where the mouse is and whether the left button is held.</summary>
        public static void SetMouse(float x, float y, bool held) { mousePosition = new Vector3(x, y, 0f); s_bHeld = held; }
        /// <summary>The runner's side: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) { s_setKeys.Add(key); }

        internal static void Reset() { s_bHeld = s_bWasHeld = s_bDown = s_bUp = false; s_setKeys.Clear(); s_setKeysThisFrame.Clear(); mousePosition = Vector3.zero; }
        internal static void BeginFrame()
        {
            s_bDown = s_bHeld && !s_bWasHeld;
            s_bUp = !s_bHeld && s_bWasHeld;
            s_bWasHeld = s_bHeld;
            s_setKeysThisFrame.Clear();
            s_setKeysThisFrame.UnionWith(s_setKeys);
            s_setKeys.Clear();
        }

        /// <summary>
        /// Only button 0 is tracked, so other buttons always give false, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_bDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_bUp; }
        public static bool GetMouseButton(int button) { return button == 0 && s_bWasHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_setKeysThisFrame.Contains(key); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Ignores whether the Camera component is enabled, unlike Unity, whose main camera
                // is the first enabled camera tagged MainCamera.
                foreach (GameObject g in Engine.LiveObjects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Assumes an unrotated orthographic camera whatever orthographic says, unlike Unity,
            // which also applies rotation and perspective.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_dictAssets = new Dictionary<string, Object>();
        /// <summary>The folder of TextAssets (Unity's Assets/Resources); the host sets it.</summary>
        public static string Root = "Resources";

        /// <summary>The host's side: an asset (a prefab GameObject) that Load returns under this path.</summary>
        public static void Register(string path, Object asset) { s_dictAssets[path] = asset; }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            // Registered assets match by exact path; any other path is read from a file under Root
            // ending in .xml, .json or .txt and only as a TextAsset, unlike Unity, which loads
            // every asset kind from its Resources folders.
            if (s_dictAssets.TryGetValue(path, out Object o)) return o as T;
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".xml", ".json", ".txt" })
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        /// <summary>
        /// Never loads anything, unlike Unity, which loads the scene at that build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Debug.LogError("Scene index " + sceneBuildIndex + " is not registered"); }
    }
}
