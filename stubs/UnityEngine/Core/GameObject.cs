// Stand-in for the Unity engine (not Unity's code): GameObject (components, activation, tags, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An object of a scene (or of a prefab asset): a Transform and a list of components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfValue = true;
        /// <summary>The scene of a root object (children read their root's).</summary>
        internal SceneData ownScene;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, (Type[])null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            base.SetObjectName(name);
            Engine.RegisterGameObject(this, null);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, SceneData scene)
        {
            base.SetObjectName(name);
            Engine.RegisterGameObject(this, scene);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any non-empty string becomes the tag in this stub, while Unity throws for a tag not
            // defined in the project's tag list; null or empty reads back as "Untagged".
            set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// The layer is stored as given with no range check, while Unity accepts only layers 0 to
        /// 31 and logs an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObjectRef.activeSelfValue)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public SceneManagement.Scene scene
        {
            get { return new SceneManagement.Scene(RootScene); }
        }

        internal SceneData RootScene
        {
            get { return transformComponent.root.gameObjectRef.ownScene; }
        }

        /// <summary>True for prefab assets and every object under one: never messaged, never found.</summary>
        internal bool IsAsset
        {
            get { return RootScene == Engine.AssetScene; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.HierarchyChanged(this);
        }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(typeof(T), found);
            return found.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> found = new List<Component>();
            CollectComponents(type, found);
            return found.ToArray();
        }

        internal void CollectComponents<T>(Type type, List<T> into)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    into.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // The object itself is searched even when inactive (its children are then inactive too).
            if (!includeInactive && !activeInHierarchy)
            {
                return GetComponent(type);
            }
            List<Component> found = new List<Component>();
            Engine.CollectInChildren(transformComponent, type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Engine.CollectInChildren(transformComponent, typeof(T), includeInactive, found, false);
            return found.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Engine.CollectInChildren(transformComponent, type, includeInactive, found, false);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObjectRef.activeInHierarchy)
                {
                    continue;
                }
                Component c = t.gameObjectRef.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>First active scene object with that name (a path "a/b" looks down from a root).</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (name.Contains("/"))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (go.transformComponent.parentTransform == null && go.name == path.Substring(0, slash))
                    {
                        Transform t = go.transformComponent.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObjectRef.activeInHierarchy)
                        {
                            return t.gameObjectRef;
                        }
                    }
                }
                else if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
