// Stand-in for pumpkin.events.EventDispatcher (uniSWF, the Flash player plug-in for Unity; the SWF art is missing):
// listeners by event type; dispatchEvent calls them and, for bubbling events, those of the parents up to the stage.
using System;
using System.Collections.Generic;

namespace pumpkin.events
{
    public class EventDispatcher
    {
        public delegate void EventCallback(CEvent e);

        private readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();

        public bool addEventListener(string type, EventCallback listenerFun)
        {
            return AddListener(type, listenerFun);
        }

        public bool removeEventListener(string type, EventCallback listenerFun)
        {
            return RemoveListener(type, listenerFun);
        }

        public bool hasEventListener(string type)
        {
            List<Delegate> list;
            return _listeners.TryGetValue(type, out list) && list.Count > 0;
        }

        // Calls the listeners of this object (target) and, if the event bubbles, of each parent in turn (currentTarget).
        public bool dispatchEvent(CEvent e)
        {
            e.target = this;
            for (EventDispatcher d = this; d != null; d = e.bubbles ? d.BubbleParent : null)
            {
                e.currentTarget = d;
                d.CallListeners(e);
            }
            return true;
        }

        internal virtual EventDispatcher BubbleParent
        {
            get { return null; }
        }

        internal bool AddListener(string type, Delegate listener)
        {
            if (listener == null) return false;
            List<Delegate> list;
            if (!_listeners.TryGetValue(type, out list)) _listeners[type] = list = new List<Delegate>();
            if (list.Contains(listener)) return false;
            list.Add(listener);
            return true;
        }

        internal bool RemoveListener(string type, Delegate listener)
        {
            List<Delegate> list;
            return _listeners.TryGetValue(type, out list) && list.Remove(listener);
        }

        private void CallListeners(CEvent e)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(e.type, out list)) return;
            foreach (Delegate d in list.ToArray())
            {
                if (!list.Contains(d)) continue; // removed by an earlier listener
                EventCallback callback = d as EventCallback;
                if (callback != null) callback(e);
                else ((Action<MouseEvent>)d)(e as MouseEvent);
            }
        }
    }
}
