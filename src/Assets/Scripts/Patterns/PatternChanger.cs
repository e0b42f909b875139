/*
 * Runs the paid editing session for a PatternObject: browsing its patterns and recoloring the wall
 * through the shared ObjectColorChanger picker. Begin remembers the starting pattern index and
 * listens for color changes. The visibility of the two price labels records what has changed, and
 * CalculatePrice adds up whichever are shown. Apply stays interactable only while the balance
 * covers that total. End charges it, stops listening and closes the UI, so Begin must come before
 * browsing and pricing and End must follow.
 */
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Coins;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Patterns
{
    public class PatternChanger : MonoBehaviour
    {
        public List<Pattern> Patterns;

        /// <summary>
        /// Single instance; extra copies destroy themselves in Awake.
        /// </summary>
        public static PatternChanger Instance;

        private PatternObject patternObject;

        public GameObject UI;

        public Button BuyPatternButton;
        public Text PatternPriceText;

        public Button PrevPatternButton;
        public Button NextPatternButton;

        public Button ApplyButton;

        public Text TotalPriceText;

        public Text ColorPriceText;
        public int ChangeWallColorPrice;

        public Button RevertButton;

        public int BeginPatternIndex { get; set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // The buy button only displays the current pattern's sprite and is never made
                // interactable here.
                this.BuyPatternButton.interactable = false;
                this.PrevPatternButton.onClick.AddListener(SetPrevPattern);
                this.NextPatternButton.onClick.AddListener(SetNextPattern);
                this.RevertButton.onClick.AddListener(OnRevertButtonClick);
                this.ColorPriceText.gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
            
        }

        private void OnRevertButtonClick()
        {
            // Puts the picker back to the start color and drops the color charge from the total.
            ObjectColorChanger.Instance.ColorPicker.Color = ObjectColorChanger.Instance.ObjectStartColor;
            ObjectColorChanger.Instance.ColorPicker.UpdateColor();
            this.ColorPriceText.gameObject.SetActive(false);

            UpdateResultUI();
        }

        private void OnWallColorChange()
        {
            // Only the first change away from the start color adds the charge. Changing back does
            // not remove it; only Revert does.
            if (!this.ColorPriceText.gameObject.activeSelf && 
                ObjectColorChanger.Instance.ObjectStartColor != ObjectColorChanger.Instance.ColorPicker.Color)
            {
                this.ColorPriceText.gameObject.SetActive(true);

                UpdateResultUI();
            }
        }

        public void Begin(PatternObject patternObject)
        {
            this.patternObject = patternObject;
            BeginPatternIndex = patternObject.PatternIndex;
            UI.SetActive(true);

            ObjectColorChanger.Instance.ColorPicker.OnColorChange.AddListener(OnWallColorChange);
            this.ColorPriceText.text = ChangeWallColorPrice + "@";
            ColorPriceText.gameObject.SetActive(false);

            UpdatePatternUI();
            UpdateResultUI();
        }

        private void UpdatePatternUI()
        {
            Pattern pattern = Patterns[patternObject.PatternIndex];

            BuyPatternButton.image.sprite = pattern.Sprite;
            PatternPriceText.text = pattern.Price + "@";

            // The starting pattern is free, so its price label, and with it its charge, is hidden.
            if (patternObject.PatternIndex == BeginPatternIndex)
            {
                PatternPriceText.gameObject.SetActive(false);
            }
            else
            {
                PatternPriceText.gameObject.SetActive(true);
            }

            if (patternObject.PatternIndex == 0)
            {
                PrevPatternButton.gameObject.SetActive(false);
                NextPatternButton.gameObject.SetActive(true);
            }
            else if (patternObject.PatternIndex == Patterns.Count - 1)
            {
                PrevPatternButton.gameObject.SetActive(true);
                NextPatternButton.gameObject.SetActive(false);
            }
            else
            {
                PrevPatternButton.gameObject.SetActive(true);
                NextPatternButton.gameObject.SetActive(true);
            }
        }

        private void UpdateResultUI()
        {
            int price = CalculatePrice();

            bool moneyEnough = MasterOfCoin.Instance.MoneyEnough(price);

            TotalPriceText.text = price + "@";
            // SetFont(true) marks the total as unaffordable, matching the Apply button being
            // disabled.
            TotalPriceText.gameObject.GetComponent<TextFontSwitcher>().SetFont(!moneyEnough);
            ApplyButton.interactable = moneyEnough;
        }

        private int CalculatePrice()
        {
            int price = 0;

            // Example: with a wall color charge of 20 and a new pattern costing 50, both labels
            // are shown and the total is 70.
            if (ColorPriceText.gameObject.activeSelf)
            {
                price += ChangeWallColorPrice;
            }

            if (PatternPriceText.gameObject.activeSelf)
            {
                price += Patterns[patternObject.PatternIndex].Price;
            }

            return price;
        }

        public void End()
        {
            // Subtracts the total directly from the balance. The price depends on label
            // visibility, so it is read before the UI is hidden.
            MasterOfCoin.Instance.Value.CurrentValue -= CalculatePrice();
            ObjectColorChanger.Instance.ColorPicker.OnColorChange.RemoveListener(OnWallColorChange);
            patternObject = null;
            UI.SetActive(false);
        }

        private void SetNextPattern()
        {
            patternObject.SetNextPattern();

            UpdatePatternUI();
            UpdateResultUI();
        }

        private void SetPrevPattern()
        {
            patternObject.SetPrevPattern();

            UpdatePatternUI();
            UpdateResultUI();
        }
    }
}
