// Stand-in for the Unity engine (not Unity's code): the engine's world: object registry, message loop, destruction, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A scene as the engine keeps it (Scene is the value games see).</summary>
    internal sealed class SceneData
    {
        static int nextHandle = 1;
        internal readonly string name;
        internal readonly int handle;

        internal SceneData(string name)
        {
            this.name = name;
            handle = nextHandle++;
        }
    }

    /// <summary>The world of the stand-in: every live object, the message loop, the destroy queue, coroutines and invokes.</summary>
    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static SceneData ActiveScene = new SceneData("");
        internal static readonly SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad");
        internal static readonly SceneData AssetScene = new SceneData("");
        internal static bool inFrame;
        [ThreadStatic] internal static GameObject constructingFor;

        static int deferDepth;
        static List<Component> pending = new List<Component>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        // ---------- registry ----------

        internal static void RegisterGameObject(GameObject go, SceneData scene)
        {
            go.ownScene = scene ?? ActiveScene;
            Transform t = new Transform();
            t.gameObjectRef = go;
            go.transformComponent = t;
            go.components.Add(t);
            objects.Add(go);
        }

        /// <summary>Live, non-asset GameObjects in creation order (active in hierarchy only unless includeInactive).</summary>
        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && !go.IsAsset && (includeInactive || go.activeInHierarchy))
                {
                    yield return go;
                }
            }
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in SceneObjects(includeInactive))
            {
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    found.Add(go);
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.isDestroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        internal static void CollectInChildren<T>(Transform t, Type type, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (!includeInactive && !t.gameObjectRef.activeInHierarchy)
            {
                return;
            }
            t.gameObjectRef.CollectComponents(type, into);
            foreach (Transform child in t.children)
            {
                if (firstOnly && into.Count > 0)
                {
                    return;
                }
                CollectInChildren(child, type, includeInactive, into, firstOnly);
            }
        }

        static void CollectSubtree(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObjectRef);
            foreach (Transform child in t.children)
            {
                CollectSubtree(child, into);
            }
        }

        static List<Component> SubtreeComponents(GameObject go)
        {
            List<GameObject> gos = new List<GameObject>();
            CollectSubtree(go.transformComponent, gos);
            List<Component> comps = new List<Component>();
            foreach (GameObject g in gos)
            {
                comps.AddRange(g.components);
            }
            return comps;
        }

        // ---------- components ----------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && go.GetComponent(needed) == null)
                    {
                        AddComponent(go, needed);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(go, type);
            }
            Component c = CreateComponent(go, type);
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            ComponentChanged(c);
            return c;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject previous = constructingFor;
            constructingFor = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.gameObjectRef = go;
                if (c is MonoBehaviour)
                {
                    FillSerializedFields(c);
                }
                return c;
            }
            finally
            {
                constructingFor = previous;
            }
        }

        /// <summary>
        /// As Unity's serializer does for a script added in the editor: a serialized field (public or [SerializeField]) of a
        /// [Serializable] class, an array or a List is never null.
        /// </summary>
        static void FillSerializedFields(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
                        || ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string)
                        && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        f.SetValue(target, Activator.CreateInstance(ft));
                    }
                }
            }
        }

        /// <summary>A RectTransform takes the place of the plain Transform, keeping its values and hierarchy.</summary>
        static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.transformComponent;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            Transform t = (Transform)CreateComponent(go, type);
            t.localPositionValue = old.localPositionValue;
            t.localRotationValue = old.localRotationValue;
            t.localScaleValue = old.localScaleValue;
            t.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children)
            {
                child.parentTransform = t;
                t.children.Add(child);
            }
            old.children.Clear();
            old.isDestroyed = true;
            go.components[go.components.IndexOf(old)] = t;
            go.transformComponent = t;
            return t;
        }

        // ---------- messages ----------

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth == 0)
            {
                List<Component> list = pending;
                pending = new List<Component>();
                Refresh(list);
            }
        }

        internal static void HierarchyChanged(GameObject go)
        {
            Refresh(SubtreeComponents(go));
        }

        internal static void ComponentChanged(Component c)
        {
            Refresh(new List<Component> { c });
        }

        /// <summary>Brings components' Awake/OnEnable/OnDisable state in line with their object (all Awakes first, then enables).</summary>
        internal static void Refresh(List<Component> list)
        {
            if (deferDepth > 0)
            {
                pending.AddRange(list);
                return;
            }
            foreach (Component c in list)
            {
                if (!c.awoken && IsRunning(c))
                {
                    c.awoken = true;
                    CallMessage(c, "Awake");
                }
            }
            foreach (Component c in list)
            {
                UpdateEnabled(c);
            }
        }

        /// <summary>The component is alive on a scene object that is active in hierarchy.</summary>
        internal static bool IsRunning(Component c)
        {
            GameObject go = c.gameObjectRef;
            return !c.isDestroyed && go != null && !go.isDestroyed && go.activeInHierarchy && !go.IsAsset;
        }

        static bool ShouldBeEnabled(Component c)
        {
            return c.awoken && IsRunning(c) && (!(c is Behaviour b) || b.enabledValue);
        }

        static void UpdateEnabled(Component c)
        {
            bool want = ShouldBeEnabled(c);
            if (want && !c.enabledState)
            {
                c.enabledState = true;
                CallMessage(c, "OnEnable");
            }
            else if (!want && c.enabledState)
            {
                c.enabledState = false;
                CallMessage(c, "OnDisable");
            }
            if (!IsRunning(c) && c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
            }
        }

        /// <summary>The most derived instance method of that name (any access) taking argCount parameters, or none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + argCount;
            if (methodCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message by name; an exception in it is logged (and kept in UnityHost.Exceptions) as Unity does.</summary>
        internal static object CallMessage(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour) && c.GetType().Assembly == typeof(Engine).Assembly)
            {
                return null;
            }
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null && args.Length > 0)
            {
                m = FindMethod(c.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null)
            {
                return null;
            }
            return Invoke(c, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void ReportException(Exception e)
        {
            UnityHost.Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>Calls a method by name (for animation events).</summary>
        internal static object CallMethod(Component c, string name, object value)
        {
            MethodInfo m = value == null ? FindMethod(c.GetType(), name, 0) ?? FindMethod(c.GetType(), name, 1) : FindMethod(c.GetType(), name, 1) ?? FindMethod(c.GetType(), name, 0);
            if (m == null)
            {
                return null;
            }
            return Invoke(c, m, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
        }

        // ---------- destruction ----------

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNullOrDestroyed(obj))
            {
                return;
            }
            if (t > 0f)
            {
                timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        static void ProcessDestroyQueue()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (Time.time >= timedDestroys[i].Value)
                {
                    Destroy(timedDestroys[i].Key, 0f);
                    timedDestroys.RemoveAt(i);
                }
            }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Destroys at once: OnDisable then OnDestroy (children too), then the object reads as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNullOrDestroyed(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> gos = new List<GameObject>();
                CollectSubtree(go.transformComponent, gos);
                List<Component> comps = SubtreeComponents(go);
                foreach (Component c in comps)
                {
                    if (c.enabledState)
                    {
                        c.enabledState = false;
                        CallMessage(c, "OnDisable");
                    }
                }
                foreach (Component c in comps)
                {
                    if (c.awoken && !c.isDestroyed)
                    {
                        CallMessage(c, "OnDestroy");
                    }
                }
                Transform t = go.transformComponent;
                if (t.parentTransform != null)
                {
                    t.parentTransform.children.Remove(t);
                }
                foreach (GameObject g in gos)
                {
                    g.isDestroyed = true;
                    objects.Remove(g);
                    foreach (Component c in g.components)
                    {
                        ForgetComponent(c);
                    }
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp.enabledState)
                {
                    comp.enabledState = false;
                    CallMessage(comp, "OnDisable");
                }
                if (comp.awoken)
                {
                    CallMessage(comp, "OnDestroy");
                }
                if (comp.gameObjectRef != null)
                {
                    comp.gameObjectRef.components.Remove(comp);
                }
                ForgetComponent(comp);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void ForgetComponent(Component c)
        {
            c.isDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopAllCoroutines(mb);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObjectRef;
            if (go == null || go.IsAsset)
            {
                return;
            }
            Transform root = go.transformComponent.root;
            if (root != go.transformComponent)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects.");
            }
            root.gameObjectRef.ownScene = DontDestroyScene;
        }

        // ---------- frames ----------

        /// <summary>One frame: scene swap, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        internal static void Step(float dt)
        {
            inFrame = true;
            try
            {
                Time.BeginFrame(dt);
                ProcessSceneLoads();
                // What a loaded scene's Awake destroyed is gone before any Start.
                ProcessDestroyQueue();
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.started && mb.enabledState && ShouldBeEnabled(mb))
                    {
                        mb.started = true;
                        if (CallMessage(mb, "Start") is IEnumerator routine)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
                // FixedUpdate runs exactly once per Step, whatever dt is, while Unity runs it on a
                // fixed timestep, zero or several times in a frame as the elapsed time requires.
                RunMessage("FixedUpdate");
                RunMessage("Update");
                RunCoroutines(false);
                RunMessage("LateUpdate");
                RunCoroutines(true);
                ProcessDestroyQueue();
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledState && ShouldBeEnabled(mb))
                {
                    CallMessage(mb, name);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && go.transformComponent.parentTransform == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            coroutines.Clear();
            pending.Clear();
            deferDepth = 0;
            ActiveScene = new SceneData("");
            ResetScenes();
        }
    }
}
