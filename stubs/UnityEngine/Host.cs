// Stand-in for the Unity player loop (Unity engine, not available here): the host program's side. It names the
// Resources folder and the PlayerPrefs file, registers the scenes and prefabs (not in the tree), and steps
// frames: Time, Input edges, pending Start calls, FixedUpdate + Physics.Simulate (as many fixed steps as the
// scaled time allows), Update, coroutines and Invoke, LateUpdate, OnGUI (between GUI.BeginFrame/EndFrame),
// end-of-frame Destroy, pending scene loads, and OnApplicationQuit after Application.Quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static string ResourcesFolder;
        public static string PlayerPrefsFile;

        public static string LastOpenedURL { get; set; }
        public static bool QuitRequested { get; set; }
        static bool _quitSent;

        internal static readonly List<Exception> exceptions = new List<Exception>();
        // Exceptions thrown by scripts (logged and passed over, as Unity does).
        public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }

        public static void RegisterScene(string name, Action build)
        {
            if (!SceneLoader.builds.ContainsKey(name)) SceneLoader.names.Add(name);
            SceneLoader.builds[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.Register(path, build); }

        // Live scene objects (not prefab assets), in creation order.
        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject go in Engine.objects) if (!go.destroyed) list.Add(go);
                return list;
            }
        }

        // Destroys everything and clears scenes, prefabs, time, input, pending work (for tests).
        public static void Reset()
        {
            Engine.Reset();
            Scheduler.Reset();
            SceneLoader.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Unload();
            Physics.Reset();
            GUI.Reset();
            LastOpenedURL = null;
            QuitRequested = false;
            _quitSent = false;
            exceptions.Clear();
        }

        // One engine frame of dt seconds (unscaled).
        public static void Step(float dt)
        {
            if (dt < 0f) dt = 0f;
            Time.BeginFrame(dt);
            Input.BeginFrame();
            Engine.StartPending();

            float fixedDt = Time.fixedDeltaTime;
            if (fixedDt > 0f)
            {
                Time.fixedAccumulator += Time.deltaTime;
                while (Time.fixedAccumulator >= fixedDt - 1e-6f)
                {
                    Time.fixedAccumulator -= fixedDt;
                    Time.inFixedStep = true;
                    try
                    {
                        Engine.Broadcast("FixedUpdate");
                        Physics.Simulate(fixedDt);
                    }
                    finally { Time.inFixedStep = false; }
                }
            }

            Engine.Broadcast("Update");
            Scheduler.TickCoroutines();
            Scheduler.TickInvokes();
            Engine.Broadcast("LateUpdate");

            GUI.BeginFrame();
            try { Engine.Broadcast("OnGUI"); }
            finally { GUI.EndFrame(); }

            Engine.FlushDestroy();
            SceneLoader.Flush();

            if (QuitRequested && !_quitSent)
            {
                _quitSent = true;
                Engine.SendToAll("OnApplicationQuit", null);
            }
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Step(dt);
        }
    }
}
