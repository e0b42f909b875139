// Stand-in for the Unity engine (not Unity's code): Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a GameObject. Forwards name, tag and the GetComponent family to its GameObject.</summary>
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        /// <summary>Awake has run.</summary>
        internal bool awoken;
        /// <summary>OnEnable has run and OnDisable not since.</summary>
        internal bool enabledState;

        public Component()
        {
            gameObjectRef = Engine.constructingFor;
        }

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef == null ? null : gameObjectRef.transformComponent; }
        }

        internal override string GetObjectName()
        {
            return gameObjectRef == null ? base.GetObjectName() : gameObjectRef.name;
        }

        internal override void SetObjectName(string value)
        {
            if (gameObjectRef == null)
            {
                base.SetObjectName(value);
            }
            else
            {
                gameObjectRef.name = value;
            }
        }

        public string tag
        {
            get { return gameObjectRef.tag; }
            // Any tag string is taken here (see GameObject.tag), while Unity throws for a tag that
            // is not defined in the project.
            set { gameObjectRef.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectRef.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectRef.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectRef.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return gameObjectRef.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return gameObjectRef.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectRef.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return gameObjectRef.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentInParent<T>(includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            return gameObjectRef.GetComponentInParent(type, false);
        }
    }

    /// <summary>A component that can be enabled or disabled (toggling calls OnEnable/OnDisable).</summary>
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                Engine.ComponentChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && gameObjectRef != null && gameObjectRef.activeInHierarchy && enabledState; }
        }
    }
}
