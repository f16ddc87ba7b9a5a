// Stand-in for UnityEngine.GUIUtility and UnityEngine.TextEditor (Unity GUI internals, not available here):
// keyboardControl is the id of the control focused by GUI.FocusControl (0 = none); GetStateObject keeps one
// object per type and control id.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUIUtility
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        static readonly Dictionary<(Type, int), object> _states = new Dictionary<(Type, int), object>();

        public static int keyboardControl { get; set; }

        public static object GetStateObject(Type t, int controlID)
        {
            object o;
            if (!_states.TryGetValue((t, controlID), out o))
            {
                o = Activator.CreateInstance(t);
                _states[(t, controlID)] = o;
            }
            return o;
        }

        internal static int IdOfName(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int id;
            if (!_ids.TryGetValue(name, out id)) { id = _ids.Count + 1; _ids[name] = id; }
            return id;
        }

        internal static void Reset() { _ids.Clear(); _states.Clear(); keyboardControl = 0; }
    }

    public class TextEditor
    {
        public int pos;
        public int selectPos;
    }
}
