// Stand-in for the Unity engine (not Unity's code): Object.Instantiate, cloning a hierarchy and re-pointing its references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static partial class Engine
    {
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, bool> structNeedsCopy = new Dictionary<Type, bool>();

        /// <summary>
        /// Clones a GameObject's whole hierarchy (or a component's GameObject, returning the matching component) as a scene object,
        /// names the root "name(Clone)", then runs Awake/OnEnable on its active components. See CopyValue for how fields are copied.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNullOrDestroyed(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObjectRef;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)CopyPlainObject(original, map);
                copy.instanceId = Object.NextInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root;
            BeginDefer();
            try
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component from && !(from is Transform && from.GetType() == typeof(Transform)))
                    {
                        CopyComponentFields(from, (Component)pair.Value, map);
                    }
                }
                root.name = source.name + "(Clone)";
                Transform t = root.transformComponent;
                Transform sourceTransform = source.transformComponent;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation ?? Quaternion.identity;
                }
                else if (parent != null && !worldPositionStays)
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t.localPositionValue = sourceTransform.position;
                    t.localRotationValue = sourceTransform.rotation;
                    t.localScaleValue = sourceTransform.lossyScale;
                    t.SetParent(parent, true);
                }
                Refresh(SubtreeComponents(root));
            }
            finally
            {
                EndDefer();
            }
            return original is GameObject ? root : (Object)map[original];
        }

        /// <summary>New GameObjects (registered, not yet messaged) mirroring the source tree; map gets original -> clone.</summary>
        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, ActiveScene);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            Transform from = source.transformComponent;
            if (from.GetType() != typeof(Transform))
            {
                ReplaceTransform(go, from.GetType());
            }
            Transform to = go.transformComponent;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component clone = CreateComponent(go, c.GetType());
                go.components.Add(clone);
                if (clone is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                }
                map[c] = clone;
            }
            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneTree(child.gameObjectRef, map);
                childClone.transformComponent.parentTransform = to;
                to.children.Add(childClone.transformComponent);
            }
            return go;
        }

        /// <summary>Copies the fields the component's own classes declare (and Behaviour.enabled); engine bookkeeping is not copied.</summary>
        static void CopyComponentFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)to).enabledValue = ((Behaviour)from).enabledValue;
                    continue;
                }
                if (t == typeof(MonoBehaviour))
                {
                    continue;
                }
                // Every declared instance field is copied here, private ones and fields of types
                // Unity cannot serialize included; Unity's Instantiate copies only the fields it
                // serializes (public or marked SerializeField), so in a Unity clone the other
                // fields keep their initializer values instead of the original's.
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// A field's value in the clone: Unity Objects inside the cloned hierarchy become their clones, others stay;
        /// arrays, List and Dictionary become new ones with copied items; delegates are re-bound to the clones of their
        /// targets (closures are copied the same way); plain classes and structs of the game, its plug-ins and the engine
        /// (UnityEvent, timers, data) are deep-copied; other framework objects and strings are shared.
        /// </summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (t.IsValueType)
            {
                return StructNeedsCopy(t) ? CopyPlainObject(value, map) : value;
            }
            // Through map, a plain object reached twice is copied once and the copy is shared, as
            // in the original; Unity's serializer stores plain serializable classes inline by
            // value (unless SerializeReference is used), so there a shared reference becomes
            // separate copies.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Delegate d)
            {
                // The delegate is re-bound to the clones of its targets; Unity does not serialize
                // plain C# delegates, so a Unity clone does not carry the original's delegate
                // fields over.
                return CopyDelegate(d, map);
            }
            if (value is Array array)
            {
                Array newArray = (Array)array.Clone();
                map[value] = newArray;
                if (array.Rank == 1 && !StructOrPrimitive(t.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                }
                return newArray;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            // Dictionary fields are copied entry by entry; Unity does not serialize Dictionary, so
            // in a Unity clone such a field does not get the original's entries.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                map[value] = dict;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    dict[CopyValue(entry.Key, map)] = CopyValue(entry.Value, map);
                }
                return dict;
            }
            if (IsSharedType(t))
            {
                return value;
            }
            return CopyPlainObject(value, map);
        }

        static bool StructOrPrimitive(Type t)
        {
            return t.IsPrimitive || t.IsEnum || (t.IsValueType && !StructNeedsCopy(t));
        }

        /// <summary>Framework and SmartLocalization objects are shared by the clone, not copied.</summary>
        static bool IsSharedType(Type t)
        {
            string assembly = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || assembly.StartsWith("System", StringComparison.Ordinal)
                || assembly.StartsWith("Microsoft", StringComparison.Ordinal) || assembly == "netstandard" || assembly == "SmartLocalization";
        }

        static bool StructNeedsCopy(Type t)
        {
            if (structNeedsCopy.TryGetValue(t, out bool needs))
            {
                return needs;
            }
            structNeedsCopy[t] = false;
            needs = false;
            if (!IsSharedType(t) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(KeyValuePair<,>)))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (!(ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || (ft.IsValueType && !StructNeedsCopy(ft))))
                    {
                        needs = true;
                    }
                }
            }
            structNeedsCopy[t] = needs;
            return needs;
        }

        /// <summary>A new object of the same type with every field copied through CopyValue.</summary>
        static object CopyPlainObject(object value, Dictionary<object, object> map)
        {
            Type type = value.GetType();
            object copy = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
            {
                map[value] = copy;
            }
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredFields))
                {
                    object fieldValue = f.GetValue(value);
                    f.SetValue(copy, t == typeof(Object) || value is Object ? fieldValue : CopyValue(fieldValue, map));
                }
            }
            return copy;
        }

        static object CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target = part.Target;
                object newTarget = target;
                if (target is Object o)
                {
                    newTarget = map.TryGetValue(o, out object mapped) ? mapped : o;
                }
                else if (target != null && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false) && target.GetType().Name.Contains("DisplayClass"))
                {
                    newTarget = CopyValue(target, map);
                }
                result = Delegate.Combine(result, ReferenceEquals(newTarget, target) ? part : Delegate.CreateDelegate(part.GetType(), newTarget, part.Method));
            }
            map[d] = result;
            return result;
        }
    }
}
