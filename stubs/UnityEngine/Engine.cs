// Stand-in for the Unity engine's player loop: the scene's objects, their life-cycle messages,
// coroutines, Invoke, destruction at the end of the frame and scene loading. The host drives it
// through Engine.Step and Engine.Run, one frame = 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs a frame loop for scripts: it wakes them, sends Start, FixedUpdate, Update and
    /// LateUpdate, resumes coroutines and Invoke calls, and at the end of the frame destroys queued
    /// objects and loads a pending scene. Cloner copies hierarchies for Instantiate. While the
    /// building flag is set, added scripts are not woken at once: a scene load wakes the ones its
    /// build collected, and Cloner wakes the copy's scripts itself unless it was called during a
    /// build. Each Step runs FixedUpdate exactly once, before Update, whereas Unity runs it on its
    /// own fixed timestep, zero or more times per frame.
    /// </summary>
    public class YieldInstruction { }
    public class CustomYieldInstruction : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int resumeFrame;
        internal bool endOfFrame, done;
        internal Coroutine waitingFor;
        internal WWW waitingWww;

        internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }
    }

    /// <summary>The engine's loop, driven by the host.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        internal static bool building;
        static readonly List<Component> builtComponents = new List<Component>();
        internal static string pendingScene;

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
            public Invocation(MonoBehaviour owner, string method, float at, float repeat)
            {
                this.owner = owner; this.method = method; this.at = at; this.repeat = repeat;
            }
        }

        /// <summary>Every live object of the scene (and of DontDestroyOnLoad), in creation order.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Makes objects as a scene file would: their scripts wake only once they are in a loaded scene.</summary>
        public static T Unawake<T>(Func<T> make)
        {
            bool was = building;
            building = true;
            try { return make(); }
            finally { building = was; }
        }

        /// <summary>Turns an object and its children into an asset (a prefab): out of the scene.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform t in go.transform.children) MakeAsset(t.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) yield return (MonoBehaviour)c;
        }

        internal static void ComponentAdded(Component c)
        {
            if (building) { builtComponents.Add(c); return; }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Messages.Call(mb, "OnEnable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || building || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Messages.Call(mb, "OnDisable");
        }

        /// <summary>An object became active or inactive in the hierarchy: wakes or disables it and its active children.</summary>
        internal static void SetHierarchyActive(GameObject go, bool active)
        {
            if (building || go.asset) return;
            foreach (MonoBehaviour mb in Behaviours(go))
            {
                if (active) Wake(mb);
                else
                {
                    if (mb.enabled && mb.awoken) Messages.Call(mb, "OnDisable");
                    StopCoroutines(mb, c => true);
                }
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active && !t.destroyed) SetHierarchyActive(t.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        static void Advance(Coroutine c)
        {
            c.endOfFrame = false;
            c.waitingFor = null;
            c.waitingWww = null;
            c.resumeAt = 0;
            c.resumeFrame = 0;
            while (!c.done)
            {
                if (c.owner.destroyed) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) c.endOfFrame = true;
                else if (y is Coroutine) c.waitingFor = (Coroutine)y;
                else if (y is WWW) c.waitingWww = (WWW)y;
                else c.resumeFrame = Time.frameCount + 1;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingFor != null) return c.waitingFor.done;
            if (c.waitingWww != null) return c.waitingWww.isDone;
            return !c.endOfFrame && Time.frameCount >= c.resumeFrame && Time.time >= c.resumeAt;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in Objects()) if (go.activeInHierarchy) all.AddRange(Behaviours(go));

            foreach (MonoBehaviour mb in all)
            {
                if (mb.started || !mb.awoken || !Live(mb)) continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }
            foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Messages.Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Messages.Call(mb, "Update");

            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c)) Advance(c);

            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time + 1e-6f < i.at) continue;
                if (i.repeat > 0) i.at += i.repeat;
                else invokes.Remove(i);
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!Messages.Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }

            foreach (MonoBehaviour mb in all) if (mb.started && Live(mb)) Messages.Call(mb, "LateUpdate");

            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.endOfFrame) Advance(c);
            EndOfFrame();
        }

        /// <summary>Runs the frames of that many seconds (scaled time does not matter: frames are counted).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<float, Object> d in delayedDestroys.ToArray())
                if (Time.time >= d.Key) { destroyQueue.Add(d.Value); delayedDestroys.Remove(d); }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadNow(scene);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (MonoBehaviour mb in Behaviours(go))
                {
                    if (wasActive && mb.enabled && mb.awoken) Messages.Call(mb, "OnDisable");
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                }
                foreach (Component c in go.components) Forget(c);
                go.destroyed = true;
                Transform tr = go.transform;
                if (tr.parentT != null && !tr.parentT.destroyed) tr.parentT.children.Remove(tr);
                objects.Remove(go);
                return;
            }
            Component comp = o as Component;
            // Destroying a Transform is silently ignored here, while Unity refuses it with an
            // error that says to destroy the GameObject instead.
            if (comp is Transform) return;
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.awoken && comp.go.activeInHierarchy)
                {
                    if (mb.enabled) Messages.Call(mb, "OnDisable");
                    Messages.Call(mb, "OnDestroy");
                }
                Forget(comp);
                comp.go.components.Remove(comp);
                return;
            }
            o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb, x => true);
            invokes.RemoveAll(i => i.owner == (object)mb);
        }

        /// <summary>Builds a scene: destroys what was not kept, runs the builder, then wakes the new objects.</summary>
        internal static void LoadNow(string scene)
        {
            foreach (GameObject go in Objects())
                if (!go.keep && go.transform.parentT == null) DestroyNow(go);
            SceneManager.BeginLoad(scene);
            building = true;
            builtComponents.Clear();
            try { SceneManager.Build(scene); }
            finally { building = false; }
            Time.LevelLoaded();
            foreach (Component c in builtComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && !mb.go.asset && mb.go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Messages.Call(mb, "Awake");
                    if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Messages.Call(mb, "OnEnable");
                }
            }
            builtComponents.Clear();
        }

        /// <summary>Sends an engine message (OnMouseDown, OnTriggerEnter2D, OnApplicationPause ...) to every script of the object.</summary>
        public static void Send(GameObject go, string message, object arg = null)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in Behaviours(go)) if (mb.enabled || message.StartsWith("OnTrigger") || message.StartsWith("OnCollision")) Messages.Call(mb, message, arg);
        }

        /// <summary>Sends an engine message to every active script (OnApplicationPause).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (GameObject go in Objects()) if (go.activeInHierarchy) Send(go, message, arg);
        }

        /// <summary>Clears everything: objects, coroutines, invokes, the clock (a fresh start for the host).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            pendingScene = null;
            Time.Reset();
            Input.Reset();
            Social.Reset();
            SceneManager.ResetActive();
        }
    }

    /// <summary>Instantiate's copy: the hierarchy, its components and their serialized fields; references inside the original point into the copy.</summary>
    internal static class Cloner
    {
        public static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)(Object)original).go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Engine.building;
            Engine.building = true;
            List<Component> created = new List<Component>();
            GameObject copy;
            try
            {
                copy = CopyObjects(source, map, created);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            finally { Engine.building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            if (wasBuilding) return Result(original, copy, map);
            foreach (Component c in created)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Messages.Call(mb, "Awake");
                    if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Messages.Call(mb, "OnEnable");
                }
            }
            return Result(original, copy, map);
        }

        static T Result<T>(T original, GameObject copy, Dictionary<Object, Object> map) where T : Object
        {
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, List<Component> created)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = copy.AddComponent(c.GetType());
                created.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyObjects(child.gameObject, map, created);
                Transform ct = cc.transform;
                ct.parentT = copy.transform;
                copy.transform.children.Add(ct);
                ct.localPosition = child.localPosition;
                ct.localRotation = child.localRotation;
                ct.localScale = child.localScale;
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                    if (!serialized && t.Namespace != null && t.Assembly == typeof(Object).Assembly) serialized = true;
                    if (!serialized) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            // Any other reference value is shared with the original, such as an instance of a
            // serializable class or a dictionary. Unity's Instantiate gives the copy its own
            // instance of a serializable class, and leaves a field of a type it cannot serialize,
            // such as Dictionary, as the new script's initializer set it.
            return v;
        }
    }
}
