/*
 * A singleton that runs one colour-editing session at a time. BeginColorChange records the object
 * and its starting colour, loads the picker, switches the game state and resets the price texts.
 * It can also centre the camera on the object with mouse panning turned off. EndColorChange either
 * restores the starting colour or applies the new one, gives panning back and detaches the object
 * from both itself and the picker.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.Colorizables
{
    public class ObjectColorChanger : MonoBehaviour
    {
        public static ObjectColorChanger Instance = null;
        public ColorizableObject ColorizableObject { get; private set; }
        public HSLColorPicker ColorPicker;

        public Text PriceText;
        public Text TotalPriceText;

        public Color ObjectStartColor { get; set; }

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void BeginColorChange(ColorizableObject colorizableObject)
        {
            ColorizableObject = colorizableObject;
            ObjectStartColor = colorizableObject.Color;
            // Set before the picker is given the object: the sliders move one at a time and would
            // paint it with half-set colours; the object already has this colour.
            ColorPicker.Color = ObjectStartColor;
            ColorPicker.ColorizableObject = colorizableObject;
            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.SetColorEditExactState();
            }
            
            if (PriceText != null)
            {
                PriceText.gameObject.SetActive(false);
            }
            if (TotalPriceText != null)
            {
                // The running total starts at zero for each session.
                TotalPriceText.text = "0@";
            }
            if (ColorizableObject.MoveCameraToObject)
            {
                var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
                camera.MouseInputEnabled = false;
                var panningMover = Camera.main.gameObject.GetComponent<SmoothMover>();
                var zoomer = CameraZoomer.Instance;
                zoomer.ResetZoom();
                // Only x is changed, so the camera keeps its height and depth and slides sideways
                // to the object.
                var mainPosition = panningMover.TargetPosition;
                mainPosition.x = colorizableObject.transform.position.x;
                panningMover.TargetPosition = mainPosition;
            }
        }

        public void EndColorChange(bool restoreColor)
        {
            if (restoreColor)
            {
                // The deny hook runs while the edited colour is still on the object, before the
                // starting colour is put back.
                ColorizableObject.OnColorDeny();
                ColorizableObject.Color = ObjectStartColor;
            }
            else
            {
                ColorizableObject.OnColorApply();
            }
            if (ColorizableObject.MoveCameraToObject)
            {
                var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
                // Gives back the mouse panning that was turned off when the session began.
                camera.MouseInputEnabled = true;
            }
            ColorizableObject = null;
            // Both references are cleared so later slider moves no longer paint the object.
            ColorPicker.ColorizableObject = null;
            if (GameStateManager.Instance != null)
            {
                // Returns to the general colour-edit state from the exact one set at the start.
                GameStateManager.Instance.SetColorEditState();
            }
        }
    }
}
