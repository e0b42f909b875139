/*
 * Turns a sprite with a collider into a press-and-release button. A press that is not over UI
 * marks the button down, shows PressedSprite and disables the main camera's panning component.
 * Moving the cursor off and back on toggles whether the release will count. On release, panning is
 * re-enabled, OnClickEvent fires only if the cursor is still over the button, and the normal
 * sprite is restored.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using Assets.Plugins.RichUnity.Cameras;

namespace Assets.Scripts
{
    public class InWorldButton : MonoBehaviour
    {
        public Sprite PressedSprite;
        Sprite normalSprite;

        SpriteRenderer spriteRenderer;
        public UnityEvent OnClickEvent;
        bool down;
        bool shouldBeClicked;

        public void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            // The sprite present at wake-up is the one restored on exit.
            normalSprite = spriteRenderer.sprite;

        }
        bool IsPointerOverUIObject() 
    {
               PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
                eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
                return results.Count > 0;
            }

        public void OnMouseDown()
        {

            // A press that lands on UI is ignored, so down stays false and the other handlers do
            // nothing.
            if (IsPointerOverUIObject()) return;
            if (enabled)
            {
                var cameraPanning = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
                if(cameraPanning != null)
                {
                    cameraPanning.enabled = false;
                }
                down = true;
                // Called directly so the pressed state shows right away, since the cursor is
                // already over the button.
                OnMouseEnter();

            }
        }

        public void OnMouseEnter()
        {
            if (down)
            {
                shouldBeClicked = true;
                if (PressedSprite != null)
                {
                    spriteRenderer.sprite = PressedSprite;
                }
            }
        }

        public void OnMouseExit()
        {
            if (down)
            {
                shouldBeClicked = false;
                // The normal sprite is restored whether or not PressedSprite was set.
                spriteRenderer.sprite = normalSprite;
            }
        }

        public void OnMouseUp()
        {
            if (down)
            {
                var cameraPanning = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
                if(cameraPanning != null)
                {
                    cameraPanning.enabled = true;
                }
                if(shouldBeClicked)
                    OnClickEvent.Invoke();
                // Clears shouldBeClicked and resets the sprite before down is cleared, because
                // OnMouseExit only acts while down is true.
                OnMouseExit();
                down = false;

            }
        }
    }
}
