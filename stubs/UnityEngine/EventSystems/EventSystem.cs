// Stand-in for the Unity engine (not Unity's code): UIBehaviour, EventSystem, PointerEventData, RaycastResult and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: a MonoBehaviour whose OnEnable/OnDisable/Start subclasses override.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>Enabled on an object active in the hierarchy.</summary>
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    /// <summary>A pointer (mouse or touch) event: where it is.</summary>
    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
    }

    /// <summary>A UI object under the pointer.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
    }

    /// <summary>
    /// The UI event system. <see cref="current"/> is the one most recently enabled (null when none);
    /// RaycastAll reports the UI objects the host says are under the pointer (UnityHost.UiHits).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get => systems.Count > 0 ? systems[systems.Count - 1] : null;
            set
            {
                int index = systems.IndexOf(value);
                if (index >= 0)
                {
                    systems.RemoveAt(index);
                    systems.Add(value);
                }
            }
        }

        protected override void OnEnable()
        {
            systems.Remove(this);
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
        }

        /// <summary>Fills raycastResults with the host's UI hits, topmost first; clears it first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> hits = UnityHost.UiHits;
            for (int i = 0; i < hits.Count; i++)
            {
                if (hits[i] != null)
                {
                    raycastResults.Add(new RaycastResult { gameObject = hits[i], index = raycastResults.Count });
                }
            }
        }
    }
}
