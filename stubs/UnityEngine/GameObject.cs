// Stand-in for UnityEngine.GameObject and SendMessageOptions (Unity engine, not available here): an object with a
// Transform and a list of components; active state (own and in hierarchy), tag, layer; messages sent by name;
// searches by name/path and tag over the live scene objects. Prefab assets (built by Host.RegisterPrefab) are
// GameObjects too but never active in the hierarchy and never found by the scene searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        string _tag = "Untagged";
        Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
        }

        public Transform transform { get { return _transform; } }

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfField) return false;
                Transform p = _transform.parentTr;
                return p is null || p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            Engine.SyncTree(this);
        }

        // Unity 3: sets the object and all its children.
        public void SetActiveRecursively(bool state)
        {
            SetAll(this, state);
            Engine.SyncTree(this);
        }
        static void SetAll(GameObject go, bool state)
        {
            go.activeSelfField = state;
            foreach (Transform child in go._transform.children) SetAll(child.go, state);
        }

        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return _tag == tag; }
        public int layer { get; set; }

        // ---- components ----
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            var list = new List<Component>();
            Collect(this, type, false, list);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, typeof(T), includeInactive, list);
            var result = new T[list.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
            return result;
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            // Each object is checked only by its own active flag, so when the start object is
            // active itself but sits under an inactive parent, its subtree is still searched.
            // Unity's GetComponentInChildren and GetComponentsInChildren, without includeInactive,
            // return components only from objects that are active in the hierarchy.
            if (!includeInactive && !go.activeSelfField) return;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in go._transform.children) Collect(child.go, type, includeInactive, list);
        }

        // Unity 3/4 shortcut properties.
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        // ---- messages: every MonoBehaviour of an active object, enabled or not ----
        public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options); }

        public void BroadcastMessage(string methodName) { Broadcast(methodName, false, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { Broadcast(methodName, true, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Broadcast(methodName, true, parameter, options); }

        void Send(string methodName, bool hasArg, object value, SendMessageOptions options)
        {
            bool found = activeInHierarchy && Deliver(this, methodName, hasArg, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        void Broadcast(string methodName, bool hasArg, object value, SendMessageOptions options)
        {
            bool found = false;
            var stack = new List<GameObject> { this };
            while (stack.Count > 0)
            {
                GameObject go = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                if (!go.activeInHierarchy) continue;
                found |= Deliver(go, methodName, hasArg, value);
                Transform[] children = go._transform.children.ToArray();
                for (int i = children.Length - 1; i >= 0; i--) stack.Add(children[i].go);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Deliver(GameObject go, string methodName, bool hasArg, object value)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Engine.Send(c, methodName, hasArg, value);
            return found;
        }

        // For engine parts (physics): the message with one argument to every MonoBehaviour on the object.
        internal static void SendMessageToComponents(GameObject go, string method, object arg)
        {
            if (Alive(go)) Deliver(go, method, true, arg);
        }

        // ---- searches over live scene objects ----
        // A name, or a path "a/b/c" (a leading '/' means a root object); only active objects are found.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rootOnly && go._transform.parentTr is not null) continue;
                Transform t = rest.Length == 0 ? go._transform : go._transform.Find(rest);
                if (t is not null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply matches no object here and gives null. Unity instead
        /// throws a UnityException saying the tag is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go._tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        /// <summary>
        /// An undefined tag gives an empty array in this stub. Unity throws a UnityException for
        /// it, as it does in FindWithTag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.objects.ToArray())
                if (go._tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
