/*
 * Runs a singleton editor for one pony's hair color, hairstyle, cutie mark, hat and glasses,
 * pricing each change against the starting look. Begin records the pony's current values, turns
 * off flying and camera panning, centres and zooms the camera, and refreshes every panel. Each
 * arrow button shifts one index, applies it to the pony at once as a preview, then refreshes that
 * panel and the total. The total is built from which price labels are active, so each panel
 * refresh must run before UpdateResultUI. End either restores the recorded values or writes the
 * current ones into ponyData and charges the total, then gives back camera input, flying and play
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Coins;
using Assets.Plugins.RichUnity.UI;
using Ponies.Appearance;
using Ponies;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;

namespace Assets.Scripts.Pony.Appearance
{
    public class PonyAppereanceEditor : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake; any later instance destroys its own GameObject.
        /// </summary>
        public static PonyAppereanceEditor Instance = null;
        public Ponies.Pony Pony { get; private set; }

		/// <summary>
		/// A flat charge, added once whenever the hair color price label is active, no matter how
		/// far the color moved.
		/// </summary>
		public int ChangeHairColorPrice;
		public HSLColorPicker ColorPicker;
        /// <summary>
        /// Captured in Begin. It is used to detect the first color change, as the target of the
        /// revert button, and to restore the hair on deny.
        /// </summary>
        private Color beginHairColor;

        /// <summary>
        /// The pony's saved values at Begin. A current index equal to its begin index costs
        /// nothing.
        /// </summary>
        private int beginHairIndex;
        private int beginCutieMarkIndex;
        private int beginHatIndex;
        private int beginGlassesIndex;

        /// <summary>
        /// The indices now being previewed. For cutie mark, hat and glasses, -1 means none.
        /// Hairstyle has no such value, and its lowest index is 0.
        /// </summary>
        private int currentHairIndex;
        private int currentCutieMarkIndex;
        private int currentHatIndex;
        private int currentGlassesIndex;

        public Button RevertColorButton;
		public Text HairColorPrice;
		public Image HairImage;
		public Button PrevHairButton;
		public Button NextHairButton;
		public Text HairPriceText;
        public Image CutieMarkImage;
        public Button PrevCutieMarkButton;
        public Button NextCutieMarkButton;
        public Text CutieMarkPriceText;
		public Image HatImage;
		public Button PrevHatButton;
		public Button NextHatButton;
		public Text HatPriceText;	
		public Image GlassesImage;
		public Button PrevGlassesButton;
		public Button NextGlassesButton;
        public Text GlassesPriceText;	
        public Text TotalPriceText;
        public Button ApplyButton;
        public Button DenyButton;

        /// <summary>
        /// Only the first instance binds the button listeners, so each click reaches exactly one
        /// handler.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;

                ApplyButton.onClick.AddListener(OnApplyButtonClick);
                DenyButton.onClick.AddListener(OnDenyButtonClick);

                PrevHairButton.onClick.AddListener(OnPrevHairButtonClick);
                NextHairButton.onClick.AddListener(OnNextHairButtonClick);

                PrevCutieMarkButton.onClick.AddListener(OnPrevCutieMarkButtonClick);
                NextCutieMarkButton.onClick.AddListener(OnNextCutieMarkButtonClick);

                PrevHatButton.onClick.AddListener(OnPrevHatButtonClick);
                NextHatButton.onClick.AddListener(OnNextHatButtonClick);

                PrevGlassesButton.onClick.AddListener(OnPrevGlassesButtonClick);
                NextGlassesButton.onClick.AddListener(OnNextGlassesButtonClick);

                RevertColorButton.onClick.AddListener(OnRevertColorButtonClick);
                ColorPicker.OnColorChange.AddListener(OnHairColorChange);

                // Set once here because the color price never changes at runtime.
                HairColorPrice.text = ChangeHairColorPrice + "@";
            }
            else
            {
                Destroy(gameObject);
            }            
        }

        /// <summary>
        /// The color price label is switched on only on the first change away from beginHairColor.
        /// Once on, picking the starting color again by hand leaves it on. Only the revert button
        /// turns it off. The activeSelf guard keeps repeated picker events from recomputing the
        /// total each time.
        /// </summary>
        private void OnHairColorChange()
        {
            if (!HairColorPrice.gameObject.activeSelf
                && ColorPicker.Color != beginHairColor)
            {
                HairColorPrice.gameObject.SetActive(true);

                UpdateResultUI();
            }
        }

        /// <summary>
        /// Hiding the label removes the color charge from CalculatePrice, and the following
        /// UpdateResultUI shows the lower total.
        /// </summary>
        private void OnRevertColorButtonClick()
        {
            ColorPicker.Color = beginHairColor;
            ColorPicker.UpdateColor();
            HairColorPrice.gameObject.SetActive(false);

            UpdateResultUI();
        }

        /// <summary>
        /// No bounds check happens here. The range holds because UpdateHairUI hides Prev at index 0
        /// and Next at the last index.
        /// </summary>
        private void OnPrevHairButtonClick()
        {
            currentHairIndex--;
            Pony.SetHairstyle(currentHairIndex);

            UpdateHairUI();

            UpdateResultUI();
        }

        private void OnNextHairButtonClick()
        {
            currentHairIndex++;
            Pony.SetHairstyle(currentHairIndex);

            UpdateHairUI();

            UpdateResultUI();
        }

        /// <summary>
        /// This follows the hair handlers, but the lower bound is -1 (no cutie mark), enforced by
        /// UpdateCutieMarkUI hiding the Prev button.
        /// </summary>
        private void OnPrevCutieMarkButtonClick()
        {
            currentCutieMarkIndex--;
            Pony.SetCutieMark(currentCutieMarkIndex);

            UpdateCutieMarkUI();

            UpdateResultUI();
        }

        private void OnNextCutieMarkButtonClick()
        {
            currentCutieMarkIndex++;
            Pony.SetCutieMark(currentCutieMarkIndex);

            UpdateCutieMarkUI();

            UpdateResultUI();
        }

        /// <summary>
        /// Same pattern as the cutie mark handlers, with -1 as no hat.
        /// </summary>
        private void OnPrevHatButtonClick()
        {
            currentHatIndex--;
            Pony.SetHat(currentHatIndex);

            UpdateHatUI();

            UpdateResultUI();
        }

        private void OnNextHatButtonClick()
        {
            currentHatIndex++;
            Pony.SetHat(currentHatIndex);

            UpdateHatUI();

            UpdateResultUI();
        }

        /// <summary>
        /// Same pattern as the cutie mark handlers, with -1 as no glasses.
        /// </summary>
        private void OnPrevGlassesButtonClick()
        {
            currentGlassesIndex--;
            Pony.SetGlasses(currentGlassesIndex);

            UpdateGlassesUI();

            UpdateResultUI();
        }

        private void OnNextGlassesButtonClick()
        {
            currentGlassesIndex++;
            Pony.SetGlasses(currentGlassesIndex);

            UpdateGlassesUI();

            UpdateResultUI();
        }

        /// <summary>
        /// Apply commits the edit. UpdateResultUI makes the button clickable only when the player
        /// can afford the total.
        /// </summary>
        private void OnApplyButtonClick()
        {
            End(false);
        }

        private void OnDenyButtonClick()
        {
            End(true);
        }

        /// <summary>
        /// This must be called before any edit handler, since every handler works through Pony. It
        /// also overwrites the begin values from any earlier session.
        /// </summary>
        public void Begin(Ponies.Pony pony)
        {
            Pony = pony;

            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.State = GameStateManager.States.PonyAppereanceEdit;
            }

            Pony.CanFly = false;

            var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
            camera.MouseInputEnabled = false;

            // Only x is taken from the pony, so the camera keeps its current height and depth
            // while panning to it.
            var position = camera.transform.position;
            position.x = Pony.Position.x;

            camera.MoveTo(position);

            CameraZoomer.Instance.SetZoom(2);

            // The picker's target becomes the pony's hair bundle, so picker changes recolor the
            // hair live. End later reads or restores this same object's color.
            var hairBundle = pony.GetHairBundle();
            
            beginHairColor = hairBundle.Color;
            beginHairIndex = pony.ponyData.HairstyleIndex;
            beginCutieMarkIndex = pony.ponyData.CutieMarkIndex;
            beginHatIndex = pony.ponyData.HatIndex;
            beginGlassesIndex = pony.ponyData.GlassesIndex;

            currentHairIndex = beginHairIndex;
            currentCutieMarkIndex = beginCutieMarkIndex;
            currentHatIndex = beginHatIndex;
            currentGlassesIndex = beginGlassesIndex;

            ColorPicker.ColorizableObject = hairBundle;
            ColorPicker.Color = beginHairColor;
            // Hiding the label clears any color charge left from an earlier session before the
            // total is computed below.
            HairColorPrice.gameObject.SetActive(false);

            UpdateHairUI();

            UpdateCutieMarkUI();

            UpdateHatUI();

            UpdateGlassesUI();

            UpdateResultUI();
        }
        
        /// <summary>
        /// Shows the current hairstyle's front sprite and its price. The price appears only when
        /// the index differs from the one at Begin, and that decides whether CalculatePrice charges
        /// it. At index 0, Prev is hidden. At Count - 1, Next is hidden.
        /// </summary>
        private void UpdateHairUI()
        {
			
            var hairstyle = AppearanceManager.Instance.Hairstyles[currentHairIndex];
			HairImage.sprite = hairstyle.HairStyleSprites[1];//0 - Back; 1 - Front
			
			HairPriceText.text =  hairstyle.Price + "@";
            
            if (currentHairIndex != beginHairIndex)
            {
                HairPriceText.gameObject.SetActive(true);
            }
            else
            {
                HairPriceText.gameObject.SetActive(false);   
            }

            if (currentHairIndex == 0)
            {
                PrevHairButton.gameObject.SetActive(false);
                NextHairButton.gameObject.SetActive(true);
            }
            else if (currentHairIndex == (AppearanceManager.Instance.Hairstyles.Count - 1))
            {
                PrevHairButton.gameObject.SetActive(true);
                NextHairButton.gameObject.SetActive(false);
            }
            else
            {
                PrevHairButton.gameObject.SetActive(true);
                NextHairButton.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Valid indices run from -1 (no mark, so image and price are hidden) to Count - 1. For
        /// example, with 3 marks at index 2, Prev shows and Next hides. At -1, Prev hides and the
        /// price label stays off, so removing a mark is free.
        /// </summary>
        private void UpdateCutieMarkUI()
        {
            if (currentCutieMarkIndex >= 0)
            {
                var cutieMark = AppearanceManager.Instance.CutieMarks[currentCutieMarkIndex];
                CutieMarkImage.sprite = cutieMark.MarkSprite;

                CutieMarkPriceText.text = cutieMark.Price + "@";

                CutieMarkImage.gameObject.SetActive(true);

                if (currentCutieMarkIndex != beginCutieMarkIndex)
                {
                    CutieMarkPriceText.gameObject.SetActive(true);
                }
                else
                {
                    CutieMarkPriceText.gameObject.SetActive(false);
                }
            }
            else
            {
                CutieMarkImage.gameObject.SetActive(false);
                CutieMarkPriceText.gameObject.SetActive(false);
            }     

            if (currentCutieMarkIndex == -1)
            {
                PrevCutieMarkButton.gameObject.SetActive(false);
                NextCutieMarkButton.gameObject.SetActive(true);
            }
            else if (currentCutieMarkIndex == (AppearanceManager.Instance.CutieMarks.Count - 1))
            {
                PrevCutieMarkButton.gameObject.SetActive(true);
                NextCutieMarkButton.gameObject.SetActive(false);
            }
            else
            {
                PrevCutieMarkButton.gameObject.SetActive(true);
                NextCutieMarkButton.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// The hat panel follows the same rules as the cutie mark panel: -1 hides the image and
        /// price, and the buttons stop at -1 and Count - 1.
        /// </summary>
        private void UpdateHatUI()
        {
            if (currentHatIndex >= 0)
            {
                var hat = AppearanceManager.Instance.Hats[currentHatIndex];
                HatImage.sprite = hat.HatSprite;

                HatPriceText.text = hat.Price + "@";

                HatImage.gameObject.SetActive(true);

                if (currentHatIndex != beginHatIndex)
                {
                    HatPriceText.gameObject.SetActive(true);
                }
                else
                {
                    HatPriceText.gameObject.SetActive(false);
                }
            }
            else
            {
                HatImage.gameObject.SetActive(false);
                HatPriceText.gameObject.SetActive(false);
            }  

            if (currentHatIndex == -1)
            {
                PrevHatButton.gameObject.SetActive(false);
                NextHatButton.gameObject.SetActive(true);
            }
            else if (currentHatIndex == (AppearanceManager.Instance.Hats.Count - 1))
            {
                PrevHatButton.gameObject.SetActive(true);
                NextHatButton.gameObject.SetActive(false);
            }
            else
            {
                PrevHatButton.gameObject.SetActive(true);
                NextHatButton.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// The glasses panel follows the same rules as the cutie mark panel, with -1 meaning no
        /// glasses.
        /// </summary>
        private void UpdateGlassesUI()
        {
            if (currentGlassesIndex >= 0)
            {
                var glasses = AppearanceManager.Instance.Glasses[currentGlassesIndex];
                GlassesImage.sprite = glasses.GlassSprite;
                GlassesPriceText.text = glasses.Price + "@";
                GlassesImage.gameObject.SetActive(true);

                if (currentGlassesIndex != beginGlassesIndex)
                {
                    GlassesPriceText.gameObject.SetActive(true);
                }
                else
                {
                    GlassesPriceText.gameObject.SetActive(false);
                }
            }
            else
            {
                GlassesImage.gameObject.SetActive(false);
                GlassesPriceText.gameObject.SetActive(false);
            }  

            if (currentGlassesIndex == -1)
            {
                PrevGlassesButton.gameObject.SetActive(false);
                NextGlassesButton.gameObject.SetActive(true);
            }
            else if (currentGlassesIndex == (AppearanceManager.Instance.Glasses.Count - 1))
            {
                PrevGlassesButton.gameObject.SetActive(true);
                NextGlassesButton.gameObject.SetActive(false);
            }
            else
            {
                PrevGlassesButton.gameObject.SetActive(true);
                NextGlassesButton.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Recomputes the total, disables Apply when the player cannot afford it, and passes true
        /// to the font switcher exactly when money is short.
        /// </summary>
        private void UpdateResultUI()
        {
            var resultPrice = CalculatePrice();
            var enoughMoney = MasterOfCoin.Instance.MoneyEnough(resultPrice);

            TotalPriceText.text = resultPrice + "@";

            ApplyButton.interactable = enoughMoney;
            TotalPriceText.GetComponent<TextFontSwitcher>().SetFont(!enoughMoney);
        }

        /// <summary>
        /// The active price labels act as the change flags. For example, with a color price of 10,
        /// a new hat costing 25 and unchanged glasses, the labels for color and hat are active and
        /// the total is 35.
        /// </summary>
        private int CalculatePrice()
        {
            var result = 0;

            if (HairColorPrice.gameObject.activeSelf)
            {
                result += ChangeHairColorPrice;
            }

            if (HairPriceText.gameObject.activeSelf)
            {
                result += AppearanceManager.Instance.Hairstyles[currentHairIndex].Price;
            }

            if (CutieMarkPriceText.gameObject.activeSelf)
            {
                result += AppearanceManager.Instance.CutieMarks[currentCutieMarkIndex].Price;
            }

            if (HatPriceText.gameObject.activeSelf)
            {
                result += AppearanceManager.Instance.Hats[currentHatIndex].Price;
            }

            if (GlassesPriceText.gameObject.activeSelf)
            {
                result += AppearanceManager.Instance.Glasses[currentGlassesIndex].Price;
            }

            return result;
        }

        /// <summary>
        /// true is the deny path, which restores the Begin values. false is the apply path, which
        /// saves and charges.
        /// </summary>
        public void End(bool restoreProperties)
        {
            if (restoreProperties)
            {
                // Setting the bundle's color directly puts back the hair recolored live during the
                // preview.
                ColorPicker.ColorizableObject.Color = beginHairColor;
                Pony.SetHairstyle(beginHairIndex);
                Pony.SetCutieMark(beginCutieMarkIndex);
                Pony.SetHat(beginHatIndex);
                Pony.SetGlasses(beginGlassesIndex);

            }
            else
            {
                var ponyData = Pony.ponyData;
                // The live hair bundle color is cast to ColorData for storage in the pony's save
                // data.
                ponyData.HairColor = (ColorData)ColorPicker.ColorizableObject.Color;
                ponyData.HairstyleIndex = currentHairIndex;
                ponyData.CutieMarkIndex = currentCutieMarkIndex;
                ponyData.HatIndex = currentHatIndex;
                ponyData.GlassesIndex = currentGlassesIndex;

                // This runs while the price labels still reflect the edit, so the amount charged
                // matches the total that was shown.
                MasterOfCoin.Instance.Value.AddValue(-CalculatePrice());
            }

            var camera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();
            camera.MouseInputEnabled = true;

            Pony.CanFly = true;
            // After this, Begin must run again before any edit handler is used.
            Pony = null;

            if (GameStateManager.Instance != null)
            {
                GameStateManager.Instance.SetPlayState();
            }
        }

    }
}
