// Stand-in for pumpkin.events.MouseEvent (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): a
// pointer event on a display object; it bubbles up to the stage as in Flash. touch/touchId tell which finger did it.
using UnityEngine;

namespace pumpkin.events
{
    public class MouseEvent : CEvent
    {
        public const string CLICK = "click";
        public const string MOUSE_DOWN = "mouseDown";
        public const string MOUSE_UP = "mouseUp";
        public const string MOUSE_MOVE = "mouseMove";
        public const string MOUSE_LEAVE = "mouseLeave";

        public Touch touch;
        public int touchId;

        public MouseEvent(string type) : base(type, true)
        {
        }
    }
}
