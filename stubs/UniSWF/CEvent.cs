// Stand-in for pumpkin.events.CEvent (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): an event
// with its type, the object it was dispatched on (target) and the one whose listener runs (currentTarget).
namespace pumpkin.events
{
    public class CEvent
    {
        public const string COMPLETE = "complete";
        public const string ENTER_FRAME = "enterFrame";

        public string type;
        public bool bubbles;
        public object target;
        public object currentTarget;

        public CEvent(string type) : this(type, false)
        {
        }

        public CEvent(string type, bool bubbles)
        {
            this.type = type;
            this.bubbles = bubbles;
        }
    }
}
