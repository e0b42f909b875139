// Stand-in for the Unity engine (not Unity's code): UnityHost, the stand-in's own API for the host and the tests (not Unity's).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity editor and player do around the game's code, driven by the host (example/) and the tests.
    /// <para>Scenes: <see cref="RegisterScene"/> a builder per scene name, then <see cref="LoadScene"/>.
    /// A builder creates the scene's objects (new GameObject, AddComponent, set fields); messages are deferred while it runs:
    /// when it returns, every component active in hierarchy gets Awake (in creation order), then OnEnable; then sceneLoaded fires.</para>
    /// <para>Prefabs: <see cref="CreatePrefab"/> makes an asset root; every GameObject parented under it is an asset too (never messaged,
    /// never found). Build a prefab's children inside <see cref="Deferred{T}"/> (or parent them before adding components), since a
    /// new GameObject is a scene object until it is parented under the prefab. <see cref="RegisterResource"/> makes assets loadable.</para>
    /// <para>Frames: <see cref="Step"/> runs frames: Time advances; pending scene loads swap; Start for components not yet started;
    /// FixedUpdate; Update; coroutines; LateUpdate; WaitForEndOfFrame coroutines; then the objects Destroy() marked go.</para>
    /// <para>Engine events: MouseDown/MouseUp/MouseEnter/MouseExit, Trigger, Collide, AnimationEvent call the game's methods by name.</para>
    /// <para>Errors: an exception thrown by a message, a coroutine or an event the host delivers is printed and kept in
    /// <see cref="Exceptions"/> (Unity logs it and goes on); tests can check it is empty.</para>
    /// </summary>
    public static class UnityHost
    {
        static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unityhost-data");

        /// <summary>Application.persistentDataPath (created when read). PlayerPrefs are in playerprefs.txt there.</summary>
        public static string PersistentDataPath
        {
            get { return persistentDataPath; }
            set
            {
                persistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        /// <summary>Every address Application.OpenURL was given.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();

        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The GameObjects EventSystem.RaycastAll reports as UI hits (empty: no UI under the pointer).</summary>
        public static List<GameObject> UiHits { get; } = new List<GameObject>();

        /// <summary>Exceptions thrown by the game's messages, coroutines and delivered events (printed to stderr too).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>Input.mousePosition, in screen pixels.</summary>
        public static Vector3 MousePosition
        {
            get { return Input.mousePosition; }
            set { Input.mousePosition = value; }
        }

        /// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle); GetMouseButtonDown/Up hold for the next frame.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Input.SetMouseButton(button, down);
        }

        /// <summary>Screen.width and Screen.height.</summary>
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void RegisterScene(string name, Action build)
        {
            int index = Engine.SceneIndex(name);
            if (index >= 0)
            {
                Engine.sceneBuilders[index] = new KeyValuePair<string, Action>(name, build);
            }
            else
            {
                Engine.sceneBuilders.Add(new KeyValuePair<string, Action>(name, build));
            }
        }

        /// <summary>Makes the asset loadable by Resources.Load(path) and by Resources.LoadAll of any folder above it.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.assets.Add(new KeyValuePair<string, Object>(Resources.Normalize(path), asset));
        }

        /// <summary>A new prefab asset root (an asset GameObject: Instantiate it to get a scene object).</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, Engine.AssetScene);
        }

        /// <summary>Runs build with messages deferred, as a scene builder is; Awake then OnEnable follow when it returns.</summary>
        public static T Deferred<T>(Func<T> build)
        {
            Engine.BeginDefer();
            try
            {
                return build();
            }
            finally
            {
                Engine.EndDefer();
            }
        }

        /// <summary>Runs build with messages deferred, as a scene builder is.</summary>
        public static void Deferred(Action build)
        {
            Deferred<object>(() =>
            {
                build();
                return null;
            });
        }

        /// <summary>Swaps to the registered scene at once (as SceneManager.LoadScene outside a frame).</summary>
        public static void LoadScene(string name)
        {
            Engine.LoadSceneNow(name);
        }

        /// <summary>Runs frames, each of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
        public static void Step(float deltaTime, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Step(deltaTime);
            }
        }

        /// <summary>Calls OnMouseDown on the object's enabled MonoBehaviours that have it.</summary>
        public static void MouseDown(GameObject go)
        {
            SendToEnabled(go, "OnMouseDown");
        }

        /// <summary>Calls OnMouseUp on the object's enabled MonoBehaviours that have it.</summary>
        public static void MouseUp(GameObject go)
        {
            SendToEnabled(go, "OnMouseUp");
        }

        public static void MouseEnter(GameObject go)
        {
            SendToEnabled(go, "OnMouseEnter");
        }

        public static void MouseExit(GameObject go)
        {
            SendToEnabled(go, "OnMouseExit");
        }

        static void SendToEnabled(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                {
                    Engine.CallMessage(mb, message);
                }
            }
        }

        /// <summary>Calls that method (with arg if it takes one) on the object's MonoBehaviours that have it.</summary>
        public static void AnimationEvent(GameObject go, string method, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.isDestroyed)
                {
                    Engine.CallMethod(c, method, arg);
                }
            }
        }

        /// <summary>
        /// phase "Enter", "Stay" or "Exit": OnTrigger{phase}2D(b) on a's object and OnTrigger{phase}2D(a) on b's object
        /// (also on the object of an attached Rigidbody2D above the collider). Disabled scripts get it too, as in Unity.
        /// </summary>
        public static void Trigger(Collider2D a, Collider2D b, string phase)
        {
            string message = "OnTrigger" + phase + "2D";
            SendPhysics(a, message, b);
            SendPhysics(b, message, a);
        }

        /// <summary>The 3D form: OnTrigger{phase}(b) on a's object and OnTrigger{phase}(a) on b's object.</summary>
        public static void Trigger(Collider a, Collider b, string phase)
        {
            string message = "OnTrigger" + phase;
            SendPhysics(a, message, b);
            SendPhysics(b, message, a);
        }

        /// <summary>phase "Enter", "Stay" or "Exit": OnCollision{phase}2D(Collision2D) on both objects, each seeing the other as collider.</summary>
        public static void Collide(Collider2D a, Collider2D b, string phase, Vector2 relativeVelocity)
        {
            string message = "OnCollision" + phase + "2D";
            SendPhysics(a, message, new Collision2D(a, b, relativeVelocity));
            SendPhysics(b, message, new Collision2D(b, a, relativeVelocity));
        }

        static void SendPhysics(Component receiver, string message, object arg)
        {
            if (!Engine.IsRunning(receiver))
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            Rigidbody2D body = receiver is Collider2D ? receiver.GetComponentInParent<Rigidbody2D>() : null;
            if (body != null && body.gameObject != receiver.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && Engine.IsRunning(c))
                    {
                        Engine.CallMessage(c, message, arg);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every object (scene, DontDestroyOnLoad, prefabs), forgets scenes, resources, sceneLoaded/sceneUnloaded handlers,
        /// resets Time, Input, Screen, UI hits, URLs, exceptions and loaded PlayerPrefs (the file stays); the active scene is empty (name "").
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
            Resources.assets.Clear();
            Time.Reset();
            Input.Reset();
            SetScreen(1920, 1080);
            UiHits.Clear();
            OpenedUrls.Clear();
            Exceptions.Clear();
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Forget();
        }
    }
}
