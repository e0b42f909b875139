// Stand-in for the Unity engine (not Unity's code): scenes (Scene, SceneManager, LoadSceneMode, AsyncOperation) and scene swapping.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A scene load in progress; done when the swap has happened (at the next frame's start).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    internal static partial class Engine
    {
        sealed class PendingLoad
        {
            internal string name;
            internal AsyncOperation operation;
        }

        internal static readonly List<KeyValuePair<string, Action>> sceneBuilders = new List<KeyValuePair<string, Action>>();
        static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        /// <summary>A scene is being swapped in (its builder, Awakes or sceneLoaded handlers run).</summary>
        internal static bool loadingScene;

        internal static int SceneIndex(string name)
        {
            return sceneBuilders.FindIndex(p => p.Key == name);
        }

        internal static AsyncOperation QueueSceneLoad(string name)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add(new PendingLoad { name = name, operation = op });
            return op;
        }

        /// <summary>At a frame's start: swaps the scenes asked for before it.</summary>
        static void ProcessSceneLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                LoadSceneNow(load.name);
                load.operation.isDone = true;
            }
        }

        /// <summary>Destroys the old scene's objects (not DontDestroyOnLoad ones), runs the builder with messages deferred, fires sceneLoaded.</summary>
        internal static void LoadSceneNow(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                throw new ArgumentException("Scene '" + name + "' is not registered (UnityHost.RegisterScene).");
            }
            SceneData old = ActiveScene;
            // As Unity unloads a scene: every object of it is disabled (OnDisable) before any is
            // destroyed (OnDestroy), so OnDisable may still reach the scene's other objects.
            List<GameObject> roots = objects.FindAll(go => !go.isDestroyed && go.transformComponent.parentTransform == null && go.ownScene == old);
            foreach (GameObject go in roots)
            {
                foreach (Component c in SubtreeComponents(go))
                {
                    if (c.enabledState && !c.isDestroyed)
                    {
                        c.enabledState = false;
                        CallMessage(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in roots)
            {
                DestroyNow(go);
            }
            ActiveScene = new SceneData(name);
            loadingScene = true;
            try
            {
                BeginDefer();
                try
                {
                    sceneBuilders[index].Value();
                }
                finally
                {
                    EndDefer();
                }
                SceneManager.RaiseSceneLoaded(new Scene(ActiveScene), LoadSceneMode.Single);
            }
            finally
            {
                loadingScene = false;
            }
        }

        static void ResetScenes()
        {
            sceneBuilders.Clear();
            pendingLoads.Clear();
            loadingScene = false;
            SceneManager.ClearEvents();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>A scene as games see it: a value naming a loaded scene (or none).</summary>
    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data == null ? null : data.name; }
        }

        internal int handle
        {
            get { return data == null ? 0 : data.handle; }
        }

        public bool Equals(Scene other)
        {
            return data == other.data;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && Equals(s);
        }

        public override int GetHashCode()
        {
            return handle;
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.data == b.data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.data != b.data;
        }
    }

    /// <summary>Loads scenes through the builders the host registers (UnityHost.RegisterScene).</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.ActiveScene);
        }

        /// <summary>Swaps at once outside a frame; during a frame or a scene load, at the next frame's start (as Unity does).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Engine.inFrame || Engine.loadingScene)
            {
                Engine.QueueSceneLoad(sceneName);
            }
            else
            {
                Engine.LoadSceneNow(sceneName);
            }
        }

        /// <summary>The swap happens at the next frame's start.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Engine.SceneIndex(sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not registered.");
                return null;
            }
            return Engine.QueueSceneLoad(sceneName);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
        }
    }
}
