using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    // Class which opens some website link
    [RequireComponent(typeof(Button))]
    public class FollowLinkButton : MonoBehaviour
    {
        // Link to open on click
        public string Link;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            // An empty Link is passed on to OpenURL unchanged.
            Application.OpenURL(Link);
        }
    }
}
