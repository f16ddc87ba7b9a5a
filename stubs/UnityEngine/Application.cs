// Stand-in for UnityEngine.Application, RuntimePlatform and SystemLanguage (Unity engine, not available here):
// an Android player in English. Scenes are the ones the host registers (Host.RegisterScene, build index = order
// of registration). LoadLevel happens at the end of the current frame: every object not kept by
// DontDestroyOnLoad is destroyed, the scene's build() runs, its objects wake up (Awake/OnEnable) and
// OnLevelWasLoaded(index) is sent. LoadLevelAsync does the same at the end of the next frame, with
// isLoadingLevel true until then; LoadLevelAdditive keeps what is there. OpenURL and Quit only report.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { English = 10 }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static int loadedLevel { get; internal set; } = -1;
        public static bool isLoadingLevel { get { return SceneLoader.pending.Count > 0; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        public static bool CanStreamedLevelBeLoaded(string levelName) { return SceneLoader.Index(levelName) >= 0; }

        public static void LoadLevel(string name) { SceneLoader.Request(name, false, 0); }
        public static void LoadLevelAdditive(string name) { SceneLoader.Request(name, true, 0); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneLoader.Request(levelName, false, 1); }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
            Host.LastOpenedURL = url;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    internal static class SceneLoader
    {
        internal static readonly List<string> names = new List<string>();
        internal static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();

        internal sealed class Load
        {
            public string name;
            public bool additive;
            public int dueFrame;
            public AsyncOperation op;
        }
        internal static readonly List<Load> pending = new List<Load>();

        internal static int Index(string name)
        {
            if (name == null) return -1;
            int i = names.IndexOf(name);
            return i >= 0 ? i : names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
        }

        internal static AsyncOperation Request(string name, bool additive, int framesLater)
        {
            int index = Index(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var load = new Load { name = names[index], additive = additive, dueFrame = Time.frameCount + framesLater, op = new AsyncOperation() };
            pending.Add(load);
            return load.op;
        }

        // End of frame: the loads that are due, in the order asked.
        internal static void Flush()
        {
            foreach (Load load in pending.ToArray())
            {
                if (load.dueFrame > Time.frameCount) { load.op.progress = 0.5f; continue; }
                pending.Remove(load);
                LoadNow(load);
            }
        }

        static void LoadNow(Load load)
        {
            int index = Index(load.name);
            if (!load.additive)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && go.transform.parentTr is null && !go.keepOnLoad) Engine.DestroyNow(go);
                Application.loadedLevelName = load.name;
                Application.loadedLevel = index;
                Time.timeSinceLevelLoad = 0f;
            }
            Engine.BeginDefer();
            try { builds[load.name](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.EndDefer(); }
            load.op.progress = 1f;
            load.op.isDone = true;
            if (!load.additive) Engine.SendToAll("OnLevelWasLoaded", index);
        }

        internal static void Reset()
        {
            names.Clear();
            builds.Clear();
            pending.Clear();
            Application.loadedLevelName = string.Empty;
            Application.loadedLevel = -1;
            Application.targetFrameRate = -1;
        }
    }
}
