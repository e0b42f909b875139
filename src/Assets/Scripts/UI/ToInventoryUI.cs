using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// The hint shown while a dragged item is over the return area at the top of the screen,
    /// telling the player that dropping it there puts it back in the inventory.
    /// </summary>
    public class ToInventoryUI : MonoBehaviour
    {
        public static ToInventoryUI Instance = null;

        // For showing and hiding
        public Lerper Lerper;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void Show()
        {
            Lerper.Increase();
        }

        public void Hide()
        {
            Lerper.Decrease();
        }
    }
}
