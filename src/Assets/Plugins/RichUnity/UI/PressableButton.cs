using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Plugins.RichUnity.UI
{
    /// <summary>
    /// A UI button that acts on the press itself, not on the click: OnPress fires as the pointer
    /// goes down on it (unless a Selectable beside it is not interactable), so a drag can begin
    /// with the same press.
    /// </summary>
    public class PressableButton : MonoBehaviour, IPointerDownHandler
    {
        public UnityEvent OnPress = new UnityEvent();

        public void OnPointerDown(PointerEventData eventData)
        {
            var selectable = GetComponent<Selectable>();
            if (selectable != null && !selectable.interactable)
            {
                return;
            }
            OnPress.Invoke();
        }
    }
}
