// Stand-in for pumpkin.tweener.Tweener (uniSWF, the Flash player plug-in for Unity; the SWF art is missing): moves
// properties of an object (float or Color, named as the Hashtable keys) to the given values over "time" seconds after
// "delay" seconds, linearly; a new tween of the same property of the same object replaces the old one. The overlay
// camera steps the tweens each engine frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace pumpkin.tweener
{
    public static class Tweener
    {
        private class Tween
        {
            public object target;
            public string property;
            public object from, to;
            public float delay, time, elapsed;
            public bool started;
        }

        private static readonly List<Tween> _tweens = new List<Tween>();

        public static void addTween(object target, Hashtable args)
        {
            float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 0f;
            float delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
            foreach (DictionaryEntry e in args)
            {
                string key = (string)e.Key;
                // The "transition" key is skipped, so every tween in this stub runs linearly;
                // uniSWF's Tweener uses that key to choose the easing.
                if (key == "time" || key == "delay" || key == "transition") continue;
                _tweens.RemoveAll(t => t.target == target && t.property == key);
                _tweens.Add(new Tween { target = target, property = key, to = e.Value, delay = delay, time = time });
            }
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.delay > 0f) { t.delay -= dt; continue; }
                if (!t.started) { t.from = Get(t.target, t.property); t.started = true; }
                t.elapsed += dt;
                float k = t.time > 0f ? Math.Min(1f, t.elapsed / t.time) : 1f;
                Set(t.target, t.property, Lerp(t.from, t.to, k));
                if (k >= 1f) _tweens.Remove(t);
            }
        }

        private static object Lerp(object from, object to, float k)
        {
            if (to is Color)
            {
                Color a = (Color)from, b = (Color)to;
                return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
            }
            float fa = Convert.ToSingle(from), fb = Convert.ToSingle(to);
            return fa + (fb - fa) * k;
        }

        private static object Get(object target, string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            return p != null ? p.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        private static void Set(object target, string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            if (p != null) p.SetValue(target, value);
            else target.GetType().GetField(name).SetValue(target, value);
        }
    }
}
