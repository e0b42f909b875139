/*
 * Three sliders for hue, saturation and brightness that build a colour with HSVToRGB and paint it
 * live onto the attached ColorizableObject. Each slider handler pushes the colour and then
 * recolours the slider hands and the brightness track so they preview the choice. Setting Color
 * moves all three sliders at once and refreshes every preview.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Slider = UnityEngine.UI.Slider;

namespace Assets.Scripts.Colorizables
{
    public class HSLColorPicker : MonoBehaviour
    {
        public Slider HueSlider;
        public Image HueSliderHand;

        public Slider SaturationSlider;
        public Image SaturationSliderHand;

        public Slider LightSlider;
        public Image LightSliderBackground;
        public Image LightSliderHand;

        public UnityEvent OnColorChange;

        public ColorizableObject ColorizableObject { get; set; }

        public Color Color
        {
            get
            {
                // The third slider feeds the value channel of HSV, and all three work in the 0 to
                // 1 range.
                return Color.HSVToRGB(HueSlider.value, SaturationSlider.value, LightSlider.value);
            }
            set
            {
                float hue, saturation, light;
                Color.RGBToHSV(value, out hue, out saturation, out light);
                HueSlider.value = hue;
                SaturationSlider.value = saturation;
                LightSlider.value = light;
                // The refreshes run only after every slider is set, so the previews agree with the
                // new colour.
                ChangeHueSliderColor();
                ChangeSaturationSliderColor();
                ChangeLightSliderColor();
            }
        }

        public void ChangeHueSliderColor()
        {
            UpdateColor();
            // The hue hand shows the pure hue at full saturation and brightness.
            HueSliderHand.color = Color.HSVToRGB(HueSlider.value, 1, 1);
            ChangeLightSliderBackgroundColor();
            ChangeLightHandColor();
        }

        public void ChangeSaturationSliderColor()
        {
            UpdateColor();
            // A grey that brightens with saturation, e.g. 0.4 gives 0.5 + 0.2 = 0.7.
            var saturationColor = Color.HSVToRGB(0, 0, 0.5f + 0.5f * SaturationSlider.value);
            SaturationSliderHand.color = saturationColor;
            ChangeLightSliderBackgroundColor();
            ChangeLightHandColor();
        }

        public void ChangeLightSliderColor()
        {
            UpdateColor();
            ChangeLightHandColor();
        }

        private void ChangeLightSliderBackgroundColor()
        {
            // The track shows the current hue and saturation at full brightness, the top of the
            // slider's range.
            LightSliderBackground.color = Color.HSVToRGB(HueSlider.value, SaturationSlider.value, 1);
        }

        private void ChangeLightHandColor()
        {
            LightSliderHand.color = Color.HSVToRGB(HueSlider.value, SaturationSlider.value, LightSlider.value);
        }

        public void UpdateColor()
        {
            // With no object attached, nothing is painted and OnColorChange stays silent.
            if (ColorizableObject != null)
            {
                ColorizableObject.Color = Color;
                OnColorChange.Invoke();
            }
        }
    }
}
