using UnityEngine;
using UnityEngine.UI;

namespace Assets.Plugins.RichUnity.UI
{
    /// <summary>
    /// Switches the Text beside it between its normal font and the font that marks "not enough"
    /// (money, for example).
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextFontSwitcher : MonoBehaviour
    {
        /// <summary>
        /// The Text's own font when left empty.
        /// </summary>
        public Font NormalFont;
        public Font NotEnoughFont;

        public void SetFont(bool notEnough)
        {
            var text = GetComponent<Text>();
            if (text == null)
            {
                return;
            }
            if (NormalFont == null)
            {
                NormalFont = text.font;
            }
            var font = notEnough ? NotEnoughFont : NormalFont;
            if (font != null)
            {
                text.font = font;
            }
        }
    }
}
