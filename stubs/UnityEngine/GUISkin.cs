// Stand-in for UnityEngine.GUISkin, GUIStyle, GUIStyleState, GUISettings and TextAnchor (Unity GUI styling,
// not available here): plain holders of the style values the code sets; nothing is rendered.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUISettings settings { get; } = new GUISettings();
    }

    public class GUIStyle
    {
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
        public Texture2D background { get; set; }
    }

    public sealed class GUISettings
    {
        public Color selectionColor { get; set; }
        public Color cursorColor { get; set; }
    }
}
