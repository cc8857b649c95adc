// Stand-in for UnityEngine.SceneManagement.SceneManager (the engine is not rebuilt here): the host's Builder makes a scene's objects when it loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        private static readonly List<AsyncOperation> _pending = new List<AsyncOperation>();
        private static string _active = "";
        private static string _building;

        public static Action<string> Builder { get; set; }

        internal static string SceneForNewObjects
        {
            get { return _building ?? _active; }
        }

        /// <summary>
        /// The scene is built at once through Builder inside this call, whereas Unity completes a
        /// synchronous LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                DestroyWhere(s => s != DontDestroyScene);
                _active = sceneName;
            }
            var outer = _building;
            _building = sceneName;
            try
            {
                Builder?.Invoke(sceneName);
            }
            finally
            {
                _building = outer;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Enqueue(() => LoadScene(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return Enqueue(() => DestroyWhere(s => s == sceneName));
        }

        internal static void RunPending()
        {
            while (_pending.Count > 0 && _pending[0].allowSceneActivation && _pending[0].RequestFrame < EngineLoop.FrameCount)
            {
                var op = _pending[0];
                _pending.RemoveAt(0);
                op.Work();
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            _pending.Clear();
            _active = "";
            _building = null;
        }

        private static AsyncOperation Enqueue(Action work)
        {
            var op = new AsyncOperation { Work = work, RequestFrame = EngineLoop.FrameCount };
            _pending.Add(op);
            return op;
        }

        private static void DestroyWhere(Func<string, bool> inScene)
        {
            foreach (var go in EngineLoop.Objects.Where(o => o.transform.parent == null && inScene(o.Scene)).ToArray())
            {
                Object.Destroy(go);
            }
        }
    }
}
