// Stand-in for the Unity engine (UnityEngine.dll): the player loop that Unity runs and the host
// drives. It keeps the objects, calls Awake/Start/Update/OnGUI, runs coroutines, destroys at the end
// of the frame, loads levels from the builders the host registered, and logs a script's exception
// and goes on, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> pendingAwake;
        internal static AsyncOperation pendingLoad;
        internal static string pendingLevel;

        /// <summary>Every Debug.Log line, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Called with each log line as it is written (the host prints them).</summary>
        public static Action<string> OnLog;
        /// <summary>Every call made on the Android activity: the method name and its arguments.</summary>
        public static readonly List<KeyValuePair<string, object[]>> ActivityCalls = new List<KeyValuePair<string, object[]>>();
        public static Action<string, object[]> OnActivityCall;
        /// <summary>What GUI.DrawTexture drew in the last frame.</summary>
        public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();
        /// <summary>The folder that Resources.Load reads.</summary>
        public static string ResourcesPath;
        /// <summary>Seconds a frame lasts.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Forgets every object, level, input and record: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); toDestroy.Clear(); coroutines.Clear(); levels.Clear();
            Log.Clear(); ActivityCalls.Clear(); Drawn.Clear();
            pendingAwake = null; pendingLoad = null; pendingLevel = null;
            Application.Reset(); Time.Reset(); Input.Reset(); Resources.Reset(); Screen.Reset(); GUI.skin = null;
        }

        public static void RegisterLevel(string name, Action build) { levels[name] = build; }
        internal static bool HasLevel(string name) { return levels.ContainsKey(name); }

        /// <summary>Builds a level at once (the start level that the player opens with).</summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject root in objects.Where(g => g.transform.parentTransform == null && !g.keepOnLoad && !g.destroyed).ToList())
                DestroyNow(root);
            Application.loadedLevelName = name;
            pendingAwake = new List<MonoBehaviour>();
            try { levels[name](); }
            finally
            {
                List<MonoBehaviour> awake = pendingAwake;
                pendingAwake = null;
                foreach (MonoBehaviour b in awake) Awake(b);
            }
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Unlist(GameObject g) { objects.Remove(g); }
        /// <summary>Takes an object out of the level so that it serves as a prefab (the host's part).</summary>
        public static GameObject AsPrefab(GameObject g)
        {
            foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) Unlist(t.gameObject);
            g.keepOnLoad = true;
            return g;
        }
        internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (pendingAwake != null) pendingAwake.Add(b);
            else if (c.gameObject.activeInHierarchy) Awake(b);
        }
        internal static void AwakeHierarchy(GameObject g)
        {
            if (pendingAwake != null || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(false)) Awake(b);
        }
        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        /// <summary>Calls a script method by name if the script has one; an exception is logged.</summary>
        public static bool Call(Component target, string method, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), method, args.Length);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(target, args);
                // Any called method that returns IEnumerator is started as a coroutine here; Unity
                // does this for Start but does not run Update as a coroutine.
                if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }
        static MethodInfo Find(Type type, string name, int argCount)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name + argCount), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            return methods[(type, name + argCount)] = m;
        }
        internal static void LogException(Exception e)
        {
            // Unity logs the exception with its full stack trace; this stub writes one line with
            // the exception's type name, its message and the method that threw it.
            Debug.Log(e.GetType().Name + ": " + e.Message + (e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")"));
        }

        /// <summary>UnitySendMessage: calls the method on every script of the active object so named.</summary>
        public static void SendMessage(string objectName, string method, string arg)
        {
            GameObject g = GameObject.Find(objectName);
            if (g == null) { Debug.Log("SendMessage: object " + objectName + " not found!"); return; }
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Call(b, method, arg);
        }

        /// <summary>A script that the loop calls: enabled, not destroyed, on an active object.</summary>
        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(Live).ToList();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            // One frame here runs Start, Update, coroutines, clip and sound timers, OnGUI,
            // end-of-frame coroutines and destruction, in that order. Unlike Unity's player loop,
            // it never calls FixedUpdate or LateUpdate, and OnGUI runs once per script per frame,
            // where Unity calls it once for each GUI event.
            Time.NextFrame(FrameTime);
            Input.BeginFrame();
            Drawn.Clear();
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!Live(b) || b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in LiveBehaviours())
                if (Live(b) && b.started) Call(b, "Update");
            ResumeCoroutines(false);
            foreach (GameObject g in AllObjects())
            {
                foreach (Animation a in g.GetComponents<Animation>()) a.Advance(Time.deltaTime);
                foreach (AudioSource s in g.GetComponents<AudioSource>()) s.Advance(Time.deltaTime);
            }
            GUI.BeginFrame();
            foreach (MonoBehaviour b in LiveBehaviours())
                if (Live(b) && b.started) { GUI.BeginScript(); Call(b, "OnGUI"); }
            ResumeCoroutines(true);
            DestroyPending();
            if (pendingLoad != null)
            {
                AsyncOperation op = pendingLoad;
                pendingLoad = null;
                LoadLevel(pendingLevel);
                op.done = true;
            }
        }
        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) ((WaitForSeconds)y).until = Time.time + ((WaitForSeconds)y).seconds;
                c.waitFor = y ?? new object();
                return;
            }
            c.done = true;
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }
        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.gameObject != null && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction and copies ----
        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
        /// <summary>
        /// Destroyed objects and components are only flagged and taken out of the lists. No
        /// OnDisable or OnDestroy is called, unlike Unity.
        /// </summary>
        static void DestroyPending()
        {
            List<Object> list = toDestroy.ToList();
            toDestroy.Clear();
            foreach (Object o in list)
            {
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component) { Component c = (Component)o; c.destroyed = true; c.gameObject?.components.Remove(c); }
                else o.destroyed = true;
            }
        }
        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            foreach (Object o in map.Values) if (o is Component) ((Component)o).OnCloned();
            copy.name = source.name + "(Clone)";
            Transform st = source.transform;
            copy.transform.position = st.position; copy.transform.rotation = st.rotation; copy.transform.localScale = st.localScale;
            AwakeHierarchy(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfFlag = source.activeSelfFlag };
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component k = (Component)c.CloneAsset();
                k.destroyed = false;
                if (k is MonoBehaviour) { ((MonoBehaviour)k).awoken = false; ((MonoBehaviour)k).started = false; }
                g.AddComponentInternal(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }
    }
}
