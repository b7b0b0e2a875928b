// Stand-in for Unity's scene management (not Unity's code). Scenes have no files here: the host fills
// a scene when SceneManager.sceneLoaded is raised for it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal sealed class SceneData
    {
        internal string name;
        internal int buildIndex;
        internal bool loaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal Scene Handle => new Scene { data = this };
    }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null && data.loaded;
        public GameObject[] GetRootGameObjects() => data?.roots.ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        sealed class Request
        {
            internal AsyncOperation op;
            internal int buildIndex;
            internal LoadSceneMode mode;
            internal SceneData unload;
            internal bool async;
        }

        static string[] build = new string[0];
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Request> requests = new List<Request>();
        static SceneData active, filling;
        internal static SceneData DontDestroyScene { get; private set; }

        /// <summary>Raised when a scene has loaded; the host fills the scene here.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset(string[] buildScenes)
        {
            build = buildScenes ?? new string[0];
            loaded.Clear(); requests.Clear(); sceneLoaded = null; filling = null;
            DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            active = new SceneData { name = build.Length > 0 ? build[0] : "Untitled", buildIndex = build.Length > 0 ? 0 : -1, loaded = true };
            loaded.Add(active);
        }

        internal static SceneData Target => filling ?? active;
        internal static IEnumerable<SceneData> AllScenes() => loaded.Append(DontDestroyScene).Where(s => s != null).ToList();

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => active?.Handle ?? default;
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }
        public static Scene GetSceneAt(int index) => loaded[index].Handle;
        public static Scene GetSceneByBuildIndex(int buildIndex) => loaded.FirstOrDefault(s => s.buildIndex == buildIndex)?.Handle ?? default;
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name)?.Handle ?? default;

        static int IndexOf(string name)
        {
            int i = System.Array.IndexOf(build, name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(sceneBuildIndex, mode, false);
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(IndexOf(sceneName), mode, false);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(sceneBuildIndex, mode, true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(IndexOf(sceneName), mode, true);

        static AsyncOperation Queue(int buildIndex, LoadSceneMode mode, bool async)
        {
            if (buildIndex < 0 || buildIndex >= build.Length)
            {
                if (buildIndex >= build.Length) Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded");
                return null;
            }
            var r = new Request { op = new AsyncOperation(), buildIndex = buildIndex, mode = mode, async = async };
            requests.Add(r);
            return r.op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unlike Unity, which refuses to unload the last loaded scene, this stub queues that
            // unload too. Once it is applied, no scene is loaded and GetActiveScene returns an
            // invalid Scene.
            if (!scene.isLoaded || requests.Any(r => r.unload == scene.data)) return null;
            var r = new Request { op = new AsyncOperation(), unload = scene.data };
            requests.Add(r);
            return r.op;
        }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A child object or an unloaded scene is ignored without a message here, where Unity
            // reports an error.
            if (go.transform.parent != null || !scene.isLoaded) return;
            Engine.Unroot(go);
            Engine.Root(go, scene.data);
        }

        /// <summary>End of frame: loads advance (progress to 0.9, then activation), unloads and plain loads apply, in order.</summary>
        internal static void Process()
        {
            foreach (var r in requests.ToList())
            {
                // As in Unity, a load held with allowSceneActivation off stalls every request behind it.
                bool held = r.async && !r.op.allowSceneActivation;
                // Progress here is synthetic and not tied to any real loading. Each Process call
                // adds 0.3 up to 0.9, going 0, 0.3, 0.6, 0.9. An async load with activation
                // allowed is therefore applied on the fourth call at the earliest, while a plain
                // LoadScene is applied on the first call that reaches it.
                if (r.async && r.op.progress < 0.9f) { r.op.progress = Mathf.Min(0.9f, r.op.progress + 0.3f); if (held) break; continue; }
                if (held) break;
                requests.Remove(r);
                if (r.unload != null) Unload(r.unload);
                else Load(r.buildIndex, r.mode);
                r.op.progress = 1;
                r.op.isDone = true;
            }
        }

        static void Unload(SceneData s)
        {
            if (!s.loaded) return;
            foreach (var g in s.roots.ToList()) Engine.DestroyNow(g);
            s.loaded = false;
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
        }

        static void Load(int buildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToList()) Unload(s);
            var scene = new SceneData { name = build[buildIndex], buildIndex = buildIndex, loaded = true };
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            filling = scene;
            try { sceneLoaded?.Invoke(scene.Handle, mode); }
            finally { filling = null; }
        }
    }
}
