// Stand-in for the Action<MouseEvent> listener forms of pumpkin.events.EventDispatcher (uniSWF, the Flash player plug-in
// for Unity; the SWF art is missing). They are extension methods so that an untyped lambda `e => ...` binds to the
// instance (string, EventCallback) form (extension methods are only tried when no instance method applies).
using System;

namespace pumpkin.events
{
    public static class EventDispatcherMouseListeners
    {
        public static bool addEventListener(this EventDispatcher dispatcher, string type, Action<MouseEvent> listenerFun)
        {
            return dispatcher.AddListener(type, listenerFun);
        }

        public static bool removeEventListener(this EventDispatcher dispatcher, string type, Action<MouseEvent> listenerFun)
        {
            return dispatcher.RemoveListener(type, listenerFun);
        }
    }
}
