// Stand-in for UnityEngine.GUI (Unity immediate-mode GUI, not available here): controls drawn in OnGUI are
// kept in GUI.drawnControls (screen rects, top-down, group offsets applied) so the host can show them; a
// Button is pressed when a mouse press or touch began inside it this frame; such a press inside a TextArea
// gives it the keyboard focus (unnamed TextAreas are known by their order in the frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // One control drawn this frame, as the host sees it.
        public class DrawnControl
        {
            public string kind;
            public Rect rect;
            public string text;
            public override string ToString() { return kind + " \"" + text + "\" (" + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height + ")"; }
        }

        public static readonly List<DrawnControl> drawnControls = new List<DrawnControl>();
        // Set by the host: appended to the focused named TextArea the next time it is drawn ('\b' erases one char).
        public static string typedText;

        static GUISkin _skin;
        static readonly List<Rect> _groups = new List<Rect>();   // absolute rects of open groups
        static string _nextControlName;
        static int _textAreas;
        internal static string focusedControlName = string.Empty;

        public static GUISkin skin
        {
            get { if (_skin == null) _skin = new GUISkin(); return _skin; }
            set { _skin = value; }
        }

        public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        internal static void BeginFrame() { drawnControls.Clear(); _groups.Clear(); _nextControlName = null; _textAreas = 0; }
        internal static void EndFrame() { _groups.Clear(); _nextControlName = null; }
        internal static void Reset() { BeginFrame(); _skin = null; typedText = null; focusedControlName = string.Empty; color = new Color(1f, 1f, 1f, 1f); GUIUtility.Reset(); }

        public static void BeginGroup(Rect position) { _groups.Add(ToScreen(position)); }
        public static void EndGroup() { if (_groups.Count > 0) _groups.RemoveAt(_groups.Count - 1); }

        public static void Box(Rect position, string text, GUIStyle style) { Add("Box", position, text); }
        public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, text); }
        public static void DrawTexture(Rect position, Texture image) { Add("Texture", position, image != null ? image.name : null); }

        public static bool Button(Rect position, string text)
        {
            Rect r = Add("Button", position, text);
            return PressBeganIn(r);
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            string name = string.IsNullOrEmpty(_nextControlName) ? "#" + _textAreas : _nextControlName;
            _textAreas++;
            if (PressBeganIn(Add("TextArea", position, text))) FocusControl(name);
            if (typedText != null && name == focusedControlName)
            {
                var sb = new System.Text.StringBuilder(text ?? string.Empty);
                foreach (char c in typedText)
                {
                    if (c == '\b') { if (sb.Length > 0) sb.Length--; }
                    else sb.Append(c);
                }
                typedText = null;
                text = sb.ToString();
                TextEditor editor = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
                if (editor != null) editor.pos = editor.selectPos = text.Length;
            }
            return text;
        }

        public static void SetNextControlName(string name) { _nextControlName = name; }

        public static void FocusControl(string name)
        {
            focusedControlName = name ?? string.Empty;
            GUIUtility.keyboardControl = GUIUtility.IdOfName(focusedControlName);
        }

        // rect in current group coordinates -> screen (top-down) coordinates
        static Rect ToScreen(Rect r)
        {
            if (_groups.Count == 0) return r;
            Rect g = _groups[_groups.Count - 1];
            return new Rect(r.x + g.x, r.y + g.y, r.width, r.height);
        }

        static Rect Add(string kind, Rect position, string text)
        {
            Rect r = ToScreen(position);
            drawnControls.Add(new DrawnControl { kind = kind, rect = r, text = text });
            _nextControlName = null;
            return r;
        }

        static bool Inside(Rect r, float x, float y)
        {
            if (!(x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height)) return false;
            foreach (Rect g in _groups)   // a group clips what is drawn in it
                if (!(x >= g.x && x < g.x + g.width && y >= g.y && y < g.y + g.height)) return false;
            return true;
        }

        static bool PressBeganIn(Rect r)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 m = Input.mousePosition;
                if (Inside(r, m.x, Screen.height - m.y)) return true;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Began && Inside(r, t.position.x, Screen.height - t.position.y)) return true;
            }
            return false;
        }
    }
}
