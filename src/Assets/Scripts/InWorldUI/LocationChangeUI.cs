using Assets.Scripts.Cameras;
using Assets.Scripts.LocationChange;
using Assets.Scripts.Selectables;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.InWorldUI
{
    /// <summary>
    /// The button shown while a location changer (a door, a path) is selected: on the side the
    /// changer names, it takes the player to the changer's scene.
    /// </summary>
    [RequireComponent(typeof(LocationChangeProxy))]
    public class LocationChangeUI : MonoBehaviour
    {
        public static LocationChangeUI Instance = null;

        public Button LeftButton;
        public Button RightButton;

        private SelectableLocationChanger locationChanger;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                LeftButton.onClick.AddListener(OnButtonClick);
                RightButton.onClick.AddListener(OnButtonClick);
                LeftButton.gameObject.SetActive(false);
                RightButton.gameObject.SetActive(false);
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public static void ShowButton(SelectableLocationChanger locationChanger)
        {
            Instance.locationChanger = locationChanger;
            Instance.LeftButton.gameObject.SetActive(!locationChanger.ButtonOnRightSide);
            Instance.RightButton.gameObject.SetActive(locationChanger.ButtonOnRightSide);
        }

        public static void HideButton()
        {
            // Also reached while the scene unloads, after this UI may be gone.
            if (Instance != null)
            {
                Instance.locationChanger = null;
                Instance.LeftButton.gameObject.SetActive(false);
                Instance.RightButton.gameObject.SetActive(false);
            }
        }

        private void OnButtonClick()
        {
            if (locationChanger == null)
                return;

            // The new scene then starts with its camera at x 0 instead of the saved position.
            if (locationChanger.ZeroCameraPosition)
            {
                var cameraScenePosition = Camera.main.GetComponent<CameraScenePosition>();
                if (cameraScenePosition != null)
                    cameraScenePosition.ZeroPosition();
            }

            GetComponent<LocationChangeProxy>().ChangeLocation(locationChanger.SceneName);
            HideButton();
        }
    }
}
