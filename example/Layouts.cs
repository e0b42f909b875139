using UnityEngine;

namespace Host
{
    /// <summary>
    /// The one place layouts live: the scenes and prefabs the game's code expects, laid out as the
    /// Unity editor would hold them (objects, components, inspector values and event wiring), with
    /// blank placeholder art. The host and the tests register them through <see cref="RegisterAll"/>.
    /// Scene builders: <see cref="MainMenu"/>, <see cref="HomeScene"/>, <see cref="PonyCreation"/>
    /// (Layouts.Scenes.cs); prefabs: Layouts.Prefabs.cs.
    /// </summary>
    public static partial class Layouts
    {
        public const string MainMenuScene = "MainMenu";
        public const string HomeSceneName = "HomeScene";
        public const string PonyCreationScene = "PonyCreation";

        /// <summary>
        /// Builds the prefabs, then registers the scene builders and the Resources prefabs with
        /// UnityHost. Call it again after UnityHost.Reset (which destroys prefabs and forgets
        /// scenes and resources).
        /// </summary>
        public static void RegisterAll()
        {
            BuildPrefabs();
            UnityHost.RegisterScene(MainMenuScene, MainMenu);
            UnityHost.RegisterScene(HomeSceneName, HomeScene);
            UnityHost.RegisterScene(PonyCreationScene, PonyCreation);
            RegisterResources();
            RegisterLife();
            RegisterItems();
            RegisterShop();
            RegisterFurniture();
            RegisterLocations();
        }

        // Each area adds its prefabs, scenes and Resources in a file of its own
        // (Layouts.<Area>.cs), and its part of HomeScene through the matching HomeScene... method.
        static partial void RegisterLife();
        static partial void RegisterItems();
        static partial void RegisterShop();
        static partial void RegisterFurniture();
        static partial void RegisterLocations();
        static partial void HomeSceneLife(GameObject canvas);
        static partial void HomeSceneItems(GameObject canvas);
        static partial void HomeSceneShop(GameObject canvas);
        static partial void HomeSceneFurniture(GameObject canvas);
        static partial void HomeSceneLocations(GameObject canvas);

        /// <summary>
        /// The Resources prefabs: the play items that PlayItemsManager loads by name at a scene's
        /// load (a pony's poop is saved as one).
        /// </summary>
        public static void RegisterResources()
        {
            UnityHost.RegisterResource("Prefabs/Items/PlayItems/" + ShitPrefab.name, ShitPrefab);
        }

        #region Placeholder art

        /// <summary>
        /// A blank sprite of w x h pixels at 100 pixels per unit, pivot at its centre.
        /// </summary>
        public static Sprite Sprite(string name, int width = 64, int height = 64)
        {
            var texture = new Texture2D(width, height);
            texture.name = name;
            return UnityEngine.Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
        }

        public static Sprite[] Sprites(string name, int count)
        {
            var sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Sprite(name + "_" + i);
            }
            return sprites;
        }

        /// <summary>
        /// A silent clip of the given length.
        /// </summary>
        public static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        public static AudioClip[] Clips(string name, int count, float seconds)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = Clip(name + "_" + i, seconds);
            }
            return clips;
        }

        #endregion

        #region Building helpers

        /// <summary>
        /// A new GameObject under parent (none: a root), at a local position.
        /// </summary>
        static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
        {
            return Obj(name, parent != null ? parent.transform : null, x, y, z);
        }

        /// <summary>
        /// A UI object (with a RectTransform) under parent.
        /// </summary>
        static GameObject UI(string name, GameObject parent, float x = 0, float y = 0)
        {
            var go = Obj(name, parent);
            var rect = go.AddComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(x, y);
            return go;
        }

        /// <summary>
        /// A SpriteRenderer with a blank sprite of that name.
        /// </summary>
        static SpriteRenderer Renderer(GameObject go, string spriteName)
        {
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Sprite(spriteName);
            return renderer;
        }

        static UnityEngine.UI.Text Label(GameObject go, string text)
        {
            var label = go.AddComponent<UnityEngine.UI.Text>();
            label.text = text;
            return label;
        }

        static UnityEngine.UI.Image Image(GameObject go)
        {
            var image = go.AddComponent<UnityEngine.UI.Image>();
            image.sprite = Sprite(go.name);
            return image;
        }

        /// <summary>
        /// A UI button with an image and a child label.
        /// </summary>
        static UnityEngine.UI.Button Button(string name, GameObject parent, string text, float x = 0, float y = 0)
        {
            var go = UI(name, parent, x, y);
            Image(go);
            var button = go.AddComponent<UnityEngine.UI.Button>();
            Label(UI("Text", go), text);
            return button;
        }

        #endregion
    }
}
