/*
 * Shows a build-a-room prompt with a fixed price and wires its Yes button to build on the chosen
 * side and then charge. BeginBuilding opens the prompt through QuestionLerper, enables Yes only if
 * MasterOfCoin reports enough money, and switches fonts to mark a shortfall.
 */
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace Assets.Scripts.Rooms
{
    public class RoomsBuilder : MonoBehaviour
    {
        public Rooms Rooms;
        public int BuildPrice;
        public Lerper QuestionLerper;
        public Text BuildPriceText;
        public Button YesButton;

        public void Awake()
	    {
	        BuildPriceText.text = BuildPrice + "@";
	    }

        public void BeginBuilding(bool right)
	    {
	        QuestionLerper.Increase();
	        var moneyEnough = MasterOfCoin.Instance.MoneyEnough(BuildPrice);
	        BuildPriceText.GetComponent<TextFontSwitcher>().SetFont(!moneyEnough);
	        YesButton.interactable = moneyEnough;
	        YesButton.GetComponent<TextFontSwitcher>().SetFont(!moneyEnough);
	        // Listeners from an earlier prompt are cleared so that one click never builds on both
	        // sides or charges twice; the room is built before the price is taken.
	        YesButton.onClick.RemoveAllListeners();
	        if (right)
	            YesButton.onClick.AddListener(Rooms.CreateRoomRight);
	        else
	            YesButton.onClick.AddListener(Rooms.CreateRoomLeft);
            YesButton.onClick.AddListener(TakeAPrice);
	    }

	    /// <summary>
	    /// Deducts the price by adding its negative to the coin value.
	    /// </summary>
	    private void TakeAPrice()
	    {
	        MasterOfCoin.Instance.Value.AddValue(-BuildPrice);
	    }
    }
}
