// Stand-in for UnityEngine.Animation and UnityEngine.GUIText (Unity components, not available here): the code
// only names Animation (via Component.animation) and sets GUIText.text, which is kept.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }
}
