// Stand-in for UnityEngine.SceneManagement (Unity's engine): named, empty scenes whose objects the host builds.
// Timing: LoadSceneAsync/UnloadSceneAsync requests are queued and carried out in order at the start of a later
// frame (never the frame they were made in); a load held with allowSceneActivation=false stops at progress 0.9
// and blocks the operations queued after it. LoadScene (not async) takes effect at the end of the current frame,
// or at once when called outside a frame. While a scene loads, objects created (also inside sceneLoaded
// handlers) belong to it; otherwise they belong to the active scene ("Main" at start).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int s_next = 1;
        public readonly int handle = s_next++;
        public string name;
        public int buildIndex;
        public bool isLoaded;
        public bool dontDestroy;
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData d) { m_Data = d; }
        public int handle { get { return m_Data?.handle ?? 0; } }
        public string name { get { return m_Data?.name; } set { if (m_Data != null) m_Data.name = value; } }
        public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }
        public GameObject[] GetRootGameObjects()
        {
            var d = m_Data;
            if (d == null) return new GameObject[0];
            return Engine.s_objects.Where(g => !g._destroyed && g._transform._parent == null && ReferenceEquals(g._scene, d)).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return ReferenceEquals(a.m_Data, b.m_Data); }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public bool Equals(Scene o) { return this == o; }
        public override bool Equals(object o) { return o is Scene s && this == s; }
        public override int GetHashCode() { return handle; }
        public override string ToString() { return name ?? "(invalid scene)"; }
    }

    public static class SceneManager
    {
        // Scene names by build index, for LoadScene(int)/LoadSceneAsync(int) and Scene.buildIndex. Settable by the host.
        public static List<string> BuildScenes = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static SceneData s_active;
        static SceneData s_ddol;
        static readonly Stack<SceneData> s_constructing = new Stack<SceneData>();
        static readonly List<SceneOp> s_ops = new List<SceneOp>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_pending = new List<KeyValuePair<string, LoadSceneMode>>();

        sealed class SceneOp : AsyncOperation
        {
            public bool unload;
            public string name;
            public LoadSceneMode mode;
            public SceneData target;
            public int minFrame;
        }

        static SceneManager() { Reset(); }

        internal static SceneData DontDestroyScene
        {
            get { return s_ddol ?? (s_ddol = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true, dontDestroy = true }); }
        }

        internal static SceneData SceneForNewObject()
        {
            if (s_constructing.Count > 0) return s_constructing.Peek();
            if (s_active == null || !s_active.isLoaded) s_active = s_loaded.FirstOrDefault() ?? NewScene("Main");
            return s_active;
        }

        static SceneData NewScene(string name)
        {
            var d = new SceneData { name = name, buildIndex = BuildScenes.IndexOf(name), isLoaded = true };
            s_loaded.Add(d);
            return d;
        }

        static string NameOf(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < BuildScenes.Count ? BuildScenes[buildIndex] : "Scene" + buildIndex;
        }

        public static int sceneCount { get { return s_loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(s_loaded[index]); }
        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_loaded.FirstOrDefault(s => s.name == name || s.name == System.IO.Path.GetFileNameWithoutExtension(name ?? "")));
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Any scene name is accepted here and loads as a new empty scene. Unity logs an error
            // for a scene that is not in the build settings and loads nothing.
            if (Engine.InFrame) s_pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
            else DoLoad(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// An index outside BuildScenes still loads a scene, named "Scene" plus the index: index 5
        /// with three entries gives "Scene5". Unity logs an error and returns null for such an
        /// index.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Any name is queued and later yields a new empty scene, and progress jumps straight
            // to 0.9 on the first frame the operation is processed. Unity returns null for a scene
            // missing from the build settings, and raises progress over several frames.
            var op = new SceneOp { name = sceneName, mode = mode, minFrame = Time.frameCount + 1 };
            s_ops.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(GetSceneByName(sceneName).m_Data); }

        static AsyncOperation Unload(SceneData d)
        {
            // Unloading the only loaded scene is allowed here and leaves sceneCount at 0. Unity
            // refuses that with a warning and returns null.
            if (d == null || !d.isLoaded || d.dontDestroy)
            {
                Debug.LogWarning("UnloadSceneAsync: scene to unload is invalid or not loaded");
                return null;
            }
            var op = new SceneOp { unload = true, target = d, name = d.name, minFrame = Time.frameCount + 1 };
            s_ops.Add(op);
            return op;
        }

        // Called at the start of each frame.
        internal static void ProcessAsyncOperations()
        {
            while (s_ops.Count > 0)
            {
                var op = s_ops[0];
                if (op.minFrame > Time.frameCount) break;
                if (op.unload)
                {
                    s_ops.RemoveAt(0);
                    if (op.target.isLoaded) DoUnload(op.target);
                    op.Finish();
                    continue;
                }
                op.m_Progress = 0.9f;
                if (!op.allowSceneActivation) break;
                s_ops.RemoveAt(0);
                DoLoad(op.name, op.mode);
                op.Finish();
            }
        }

        // Called after the end of each frame: LoadScene requests made during it.
        internal static void ProcessPendingLoads()
        {
            while (s_pending.Count > 0)
            {
                var p = s_pending[0];
                s_pending.RemoveAt(0);
                DoLoad(p.Key, p.Value);
            }
        }

        static void DoUnload(SceneData d)
        {
            if (!d.isLoaded) return;
            foreach (var g in Engine.s_objects.ToArray())
                if (!g._destroyed && g._transform._parent == null && ReferenceEquals(g._scene, d)) Engine.DestroyNow(g);
            d.isLoaded = false;
            s_loaded.Remove(d);
            var u = sceneUnloaded;
            if (u != null) foreach (UnityAction<Scene> h in u.GetInvocationList()) Safe(() => h(new Scene(d)));
            if (ReferenceEquals(s_active, d))
            {
                s_active = s_loaded.FirstOrDefault();
                if (s_active != null) RaiseActiveChanged(d, s_active);
            }
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            SceneData prevActive = s_active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in s_loaded.ToArray()) DoUnloadQuiet(s);
            }
            var d = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                s_active = d;
                Time.MarkLevelLoad();
                RaiseActiveChanged(prevActive, d);
            }
            s_constructing.Push(d);
            try
            {
                var h = sceneLoaded;
                if (h != null) foreach (UnityAction<Scene, LoadSceneMode> x in h.GetInvocationList()) Safe(() => x(new Scene(d), mode));
            }
            finally { s_constructing.Pop(); }
        }

        // Unload for Single mode: the active scene stays as is until the new one replaces it.
        static void DoUnloadQuiet(SceneData d)
        {
            foreach (var g in Engine.s_objects.ToArray())
                if (!g._destroyed && g._transform._parent == null && ReferenceEquals(g._scene, d)) Engine.DestroyNow(g);
            d.isLoaded = false;
            s_loaded.Remove(d);
            var u = sceneUnloaded;
            if (u != null) foreach (UnityAction<Scene> h in u.GetInvocationList()) Safe(() => h(new Scene(d)));
        }

        static void RaiseActiveChanged(SceneData a, SceneData b)
        {
            var h = activeSceneChanged;
            if (h != null) foreach (UnityAction<Scene, Scene> x in h.GetInvocationList()) Safe(() => x(new Scene(a), new Scene(b)));
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Engine.Report(e); }
        }

        internal static void Reset()
        {
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            foreach (var s in s_loaded) s.isLoaded = false;
            s_loaded.Clear();
            s_ops.Clear();
            s_pending.Clear();
            s_constructing.Clear();
            s_ddol = null;
            s_active = NewScene("Main");
        }
    }
}
