// Stand-in for the Unity engine (not Unity's code): Resources, loading the assets the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Loads the assets registered with UnityHost.RegisterResource. A GameObject asked as a Component type gives that component.</summary>
    public static class Resources
    {
        /// <summary>
        /// Assets exist here only after the host registers them with UnityHost.RegisterResource,
        /// whereas Unity finds them in the project's Resources folders.
        /// </summary>
        internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        internal static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        static Object As(Object asset, Type type)
        {
            if (Object.IsNullOrDestroyed(asset))
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            foreach (KeyValuePair<string, Object> pair in assets)
            {
                if (pair.Key == key)
                {
                    Object found = As(pair.Value, systemTypeInstance);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>Every asset registered at the path or under that folder, in the order of their paths, as an assets folder lists them.</summary>
        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T)))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            List<Object> found = new List<Object>();
            foreach (KeyValuePair<string, Object> pair in assets.OrderBy(entry => entry.Key, StringComparer.Ordinal))
            {
                if (key.Length == 0 || pair.Key == key || pair.Key.StartsWith(key + "/", StringComparison.Ordinal))
                {
                    Object o = As(pair.Value, systemTypeInstance);
                    if (o != null)
                    {
                        found.Add(o);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
