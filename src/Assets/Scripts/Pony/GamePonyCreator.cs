/*
 * Drives the offer to create a new pony. Start wires the Yes button, registers the PonyCreation
 * scene with the save loader, prints the price and hides the whole object once the pony count
 * reaches the limit. Each time the Lerper begins increasing, OnIncreasingBegin rechecks the
 * player's money and switches the button between usable and greyed out. A click starts the
 * location change to PonyCreation.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save;
using Ponies;
using Assets.Scripts.Save.DataLoaders;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using UnityEngine.UI;
using Assets.Scripts.Managers;
using Assets.Plugins.RichUnity.Lerps;

namespace Assets.Scripts.Pony
{
    public class GamePonyCreator : MonoBehaviour
    {
        public static readonly int PonyCreationPrice = 900;
        public static readonly int PonyLimit = 6;

        public Button YesButton;
        public Text PriceText;
        public Lerper Lerper;

        public void Start()
        {
            YesButton.onClick.AddListener(OnYesButtonClickListener);
            var ppnGameDataLoader = DataSaveManager.Instance.GetDataLoader<PPNGameDataLoader>();
            ppnGameDataLoader.AddSceneName("PonyCreation");
            PriceText.text = PonyCreationPrice + "@";
            Lerper.IncreasingBeginEvent.AddListener(OnIncreasingBegin);
            // The check uses >=, so with six ponies the offer is hidden; the limit is checked only
            // here, in Start.
            if (PoniesManager.Instance.Ponies.Count >= PonyLimit)
                gameObject.SetActive(false);
        }

        public void Create()
        {
            LocationChangeManager.Instance.BeginChangeLocation("PonyCreation");
        }

        public void OnIncreasingBegin()
        {
            var moneyEnough = MasterOfCoin.Instance.MoneyEnough(PonyCreationPrice);
            PriceText.GetComponent<TextFontSwitcher>().SetFont(!moneyEnough);
            YesButton.GetComponent<TextFontSwitcher>().SetFont(!moneyEnough);

            YesButton.interactable = moneyEnough;
        }

        public void OnYesButtonClickListener()
        {
            LocationChangeManager.Instance.BeginChangeLocation("PonyCreation");
        }
    }
}
