// Stand-in for UnityEngine.Object (Unity engine, not available here): base of every engine object, with Unity's
// "destroyed equals null" (==, != and the bool conversion treat a destroyed object as null), deferred Destroy,
// DontDestroyOnLoad, Instantiate (deep clone, see Engine.Clone) and the FindObjectsOfType searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        int _id = ++_nextId;
        string _name = string.Empty;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return _name; }
        internal virtual void SetName(string value) { _name = value; }

        internal static bool Alive(Object o) { return o is not null && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xa = Alive(x), ya = Alive(y);
            if (!xa || !ya) return xa == ya;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return Alive(exists); }

        public override bool Equals(object other)
        {
            if (other is null) return !Alive(this);
            Object o = other as Object;
            return o is not null && this == o;
        }
        public override int GetHashCode() { return _id; }
        public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        internal Object ShallowClone()
        {
            Object copy = (Object)MemberwiseClone();
            copy._id = ++_nextId;
            copy.destroyed = false;
            return copy;
        }

        // Destruction happens at the end of the current frame (or after t seconds of scaled time).
        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Engine.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.gameObject;
            if (go is not null) go.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, default, default); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, false, default, default); }

        // Active scene objects (GameObjects or components) of the type; the array's runtime type is type[].
        public static Object[] FindObjectsOfType(Type type) { return Engine.Find(type, false); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = Engine.Find(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        // Also inactive objects and loaded assets (prefabs, resources).
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.Find(type, true); }
    }
}
