// Stand-in for the Unity engine's native object core (Unity engine, not available here): the registry of live
// scene objects and prefab assets, messages called by name through reflection (public or not, inherited, with
// 0 or 1 parameter; lookups cached per type), activation (Awake/OnEnable/OnDisable as objects and behaviours
// turn on and off, deferred while a scene is being built), the per-frame messages, and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();  // live scene objects, creation order
        internal static readonly List<GameObject> assets = new List<GameObject>();   // prefab assets
        internal static int assetDepth;   // > 0 while a prefab's build() runs: new objects are assets
        internal static int deferDepth;   // > 0 while a scene's build() runs: Awake/OnEnable wait
        static readonly List<Component> pendingAwake = new List<Component>();

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) { go.isAsset = true; assets.Add(go); }
            else objects.Add(go);
        }

        internal static void Reset()
        {
            pendingAwake.Clear();
            pendingDestroy.Clear();
            deferDepth = 0;
            assetDepth = 0;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTr is null) DestroyNow(go);
            foreach (GameObject go in objects) Kill(go);
            foreach (GameObject go in assets) Kill(go);
            objects.Clear();
            assets.Clear();
        }
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Script methods of that name (most derived first), with at most one parameter.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            if (methodCache.TryGetValue((type, name), out found)) return found;
            var list = new List<MethodInfo>();
            var seen = new HashSet<(Module, int)>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.IsAbstract || m.GetParameters().Length > 1) continue;
                    MethodInfo root = m.GetBaseDefinition();
                    if (!seen.Add((root.Module, root.MetadataToken))) continue;   // an override already listed
                    list.Add(m);
                }
            }
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        // The overload to call: with an argument, a one-parameter method taking it, else a parameterless one.
        internal static MethodInfo Choose(MethodInfo[] methods, bool hasArg, object arg)
        {
            if (hasArg)
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null
                                                       : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // Calls the message on the component; false if its type has no method of that name.
        internal static bool Send(Component c, string name, bool hasArg, object arg)
        {
            MethodInfo[] ms = Methods(c.GetType(), name);
            if (ms.Length == 0) return false;
            MethodInfo m = Choose(ms, hasArg, arg);
            if (m == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong parameters");
                return true;
            }
            Invoke(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            return true;
        }
        internal static bool Send(Component c, string name) { return Send(c, name, false, null); }

        // Exceptions are logged (as Unity does) and the frame goes on; a returned IEnumerator runs as a coroutine.
        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return; }
            catch (ArgumentException e) { Debug.LogException(e); return; }
            // Any message that returns an IEnumerator, Awake and Update included, is started as a
            // coroutine in this stub, unlike Unity, where Awake and Update cannot be coroutines.
            if (result is IEnumerator routine && c is MonoBehaviour mb && Object.Alive(mb)) mb.StartCoroutine(routine);
        }

        // ---------------- activation ----------------
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: can't add component of type " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && go.GetComponent(t) is null) AddComponent(go, t);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            if (c is MonoBehaviour) FillSerialized(c, 0);
            c.go = go;
            go.components.Add(c);
            SyncComponent(c);
            return c;
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its object's and its own state.
        internal static void SyncComponent(Component c)
        {
            GameObject go = c.go;
            if (go is null || go.isAsset || go.destroyed || c.destroyed) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                if (deferDepth > 0)
                {
                    if (!c.queued) { c.queued = true; pendingAwake.Add(c); }
                    return;
                }
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || go.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool on = active && c.awoken && (!(c is Behaviour b) || b.enabledField);
            if (on && !c.enableSent) { c.enableSent = true; Send(c, "OnEnable"); }
            else if (!on && c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
            if (!active && c is MonoBehaviour mb) Scheduler.StopAll(mb);
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.isAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) SyncComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.go);
        }

        internal static void BeginDefer() { deferDepth++; }
        // Awake+OnEnable for everything created meanwhile, in creation order.
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            Component[] list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (Component c in list) { c.queued = false; SyncComponent(c); }
        }

        // A new hierarchy (a clone) comes to life.
        internal static void Activate(GameObject root)
        {
            if (root.isAsset) return;
            SyncTree(root);
        }

        // ---------------- per-frame messages ----------------
        internal static void StartPending()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabledField && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
            }
        }

        // Update-type message to every started, enabled behaviour of an active object.
        internal static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabledField && !mb.destroyed && go.activeInHierarchy
                        && Methods(mb.GetType(), message).Length > 0)
                        Send(mb, message);
            }
        }

        // A message with an argument to every awoken behaviour of an active object (OnLevelWasLoaded, OnApplicationQuit).
        internal static void SendToAll(string message, object arg)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.activeInHierarchy)
                        Send(mb, message, true, arg);
            }
        }

        // ---------------- destruction ----------------
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        // End of frame: destroy what is due (also what OnDestroy handlers destroy meanwhile).
        internal static void FlushDestroy()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var due = new List<Object>();
                for (int i = 0; i < pendingDestroy.Count; i++)
                    if (pendingDestroy[i].Value <= Time.time) { due.Add(pendingDestroy[i].Key); pendingDestroy.RemoveAt(i--); }
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                // An object flagged as an asset is destroyed here like a scene object and taken
                // out of the asset list, unlike Unity, which refuses Destroy on an asset with a
                // "Destroying assets is not permitted" error.
                DestroyTree(go);
                Transform p = go.transform.parentTr;
                if (p is not null) RemoveRef(p.children, go.transform);
            }
            else if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                Gone(c);
                if (c.go is not null) RemoveRef(c.go.components, c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Gone(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.go);
            RemoveRef(go.isAsset ? assets : objects, go);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        // By reference: Equals treats any two destroyed objects as equal (both "null"), as Unity does.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Gone(Component c)
        {
            if (c.destroyed) return;
            if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            if (c is MonoBehaviour mb)
            {
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
            }
        }

        // ---------------- searches ----------------
        internal static Object[] Find(Type type, bool all)
        {
            var list = new List<Object>();
            var sources = new List<GameObject>(objects);
            if (all) sources.AddRange(assets);
            foreach (GameObject go in sources)
            {
                if (go.destroyed || (!all && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            if (all)
                foreach (Object o in Resources.LoadedAssets())
                    if (Object.Alive(o) && type.IsInstanceOfType(o)) list.Add(o);
            Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, list.Count) : new Object[list.Count];
            list.CopyTo(result);
            return result;
        }
    }
}
