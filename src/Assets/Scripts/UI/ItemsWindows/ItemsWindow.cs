/*
 * Drives one window that pages through a list of item descriptions in one of two modes. As a store
 * it shows items that can be bought, and as an inventory it shows only owned items with their
 * counts. OpenAsStore and OpenAsInventory switch the mode, show the matching titles and buttons,
 * move CurrentObjectIndex off an item the mode cannot show, and then open the window through its
 * Lerper. Both turn off mouse panning on the main camera, which comes back when the Lerper starts
 * closing. UpdateButtons works out the neighbour indices that the previous and next buttons jump
 * to, so it must run whenever CurrentObjectIndex or the mode changes.
 */
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Lerps;
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Coins;
using Assets.Scripts.Managers;
using Assets.Scripts.Items;
using static Assets.Scripts.Save.Data.InventoryData;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.ItemsWindows
{
	public abstract class ItemsWindow<T> : MonoBehaviour where T : ItemDescription
	{
		public Button PrevObjectButton;
		public Button NextObjectButton;
		/// <summary>
		/// Index into ItemDescriptions of the item shown. Every method here indexes the list with
		/// it without a range check, so it must stay valid for the current list.
		/// </summary>
		public int CurrentObjectIndex;

		public Text StoreTitle;
		public Text InventoryTitle;

		public Image ObjectImage;
		public Button BuyButton;
		public Text CountText;

		public Lerper Lerper { get; private set; }

		public bool IsInventory { get; private set; }

		/// <summary>
		/// Maps item name to owned entry and is taken from the inventory data on the first open.
		/// Inventory mode shows and navigates only items whose name is a key here.
		/// </summary>
		private Dictionary<string, InventoryObjectData> objectsDict;

		/// <summary>
		/// Nearest showable index before and after CurrentObjectIndex, as found by the last
		/// UpdateButtons call. Each equals CurrentObjectIndex when there is none in that direction.
		/// </summary>
		private int prevObjectIndex;
		private int nextObjectIndex;

		public virtual void Awake()
		{
			Lerper = GetComponent<Lerper>();

			PrevObjectButton.onClick.AddListener(OnPrevObjectButtonClick);
			NextObjectButton.onClick.AddListener(OnNextObjectButtonClick);

			BuyButton.onClick.AddListener(OnBuyButtonClickListener);

			Lerper.DecreasingBeginEvent.AddListener(OnLerperDecreaseBeginEvent);
		}

		/// <summary>
		/// Restores camera panning as soon as the window begins to close, undoing what both Open
		/// methods switch off.
		/// </summary>
		private void OnLerperDecreaseBeginEvent()
		{
			var smoothCamera = Camera.main.GetComponent<SmoothPanningCamera>();
			if (smoothCamera != null)
				smoothCamera.MouseInputEnabled = true;
		}

		public abstract List<T> ItemDescriptions { get; }

		public virtual void Start()
		{
		}

		public virtual void Update()
		{
		}

		/// <summary>
		/// Recomputes affordability from the current balance. The font switcher is given true when
		/// the price is above what MasterOfCoin holds.
		/// </summary>
		private void UpdateBuyButton()
		{
			BuyButton.interactable = MasterOfCoin.Instance.Value >= ItemDescriptions[CurrentObjectIndex].Price;

			var priceText = BuyButton.GetComponentInChildren<Text>();
			priceText.GetComponent<TextFontSwitcher>().SetFont(!BuyButton.interactable);
		}

		private void OnPrevObjectButtonClick()
		{
			CurrentObjectIndex = prevObjectIndex;
			UpdateButtons();
			SetCurrentObjectUI();

			UpdateBuyButton();
		}

		private void OnNextObjectButtonClick()
		{
			CurrentObjectIndex = nextObjectIndex;
			UpdateButtons();
			SetCurrentObjectUI();

			UpdateBuyButton();
		}

		private void OnBuyButtonClickListener()
		{
			// On a successful purchase the count text shows the new count returned by the
			// inventory. The buy button is checked again either way, since the balance may now be
			// below the price.
			if (MasterOfCoin.Instance.TryToBuy(ItemDescriptions[CurrentObjectIndex]))
			{
				CountText.text = Inventory.Instance.AddObject(ItemDescriptions[CurrentObjectIndex]).ToString();
			}

			UpdateBuyButton();
		}

		public virtual void OpenAsInventory()
		{
			var smoothCamera = Camera.main.GetComponent<SmoothPanningCamera>();
			if (smoothCamera != null)
				smoothCamera.MouseInputEnabled = false;

			// On the first open the mode is set to the opposite value, so the block below runs and
			// sets up the inventory titles and buttons.
			if (objectsDict == null)
			{
				IsInventory = false;
				objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
			}
				
			if (!IsInventory)
			{
				objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
				IsInventory = true;

				StoreTitle.gameObject.SetActive(false);
				InventoryTitle.gameObject.SetActive(true);
				BuyButton.gameObject.SetActive(false);
			}

			var objName = ItemDescriptions[CurrentObjectIndex].name;
			var hasObj = objectsDict.ContainsKey(objName);

			ObjectImage.gameObject.SetActive(true);
			CountText.gameObject.SetActive(true);
			SetActiveInventoryItemUI(true);

			// When the current item is not owned, the fresh neighbour indices give the nearest
			// owned item, the previous one first. If neither exists, nothing is owned and the item
			// view and inventory controls are hidden.
			if (!hasObj)
			{
				UpdateButtons();


				if (CurrentObjectIndex != prevObjectIndex)
					CurrentObjectIndex = prevObjectIndex;
				else if (CurrentObjectIndex != nextObjectIndex)
					CurrentObjectIndex = nextObjectIndex;
				else
				{
					ObjectImage.gameObject.SetActive(false);
					CountText.gameObject.SetActive(false);
					SetActiveInventoryItemUI(false);
				}
			}

			SetCurrentObjectUI();
			UpdateButtons();

			Lerper.Increase();
		}

		public void OpenAsStore()
		{
			var smoothCamera = Camera.main.GetComponent<SmoothPanningCamera>();
			if (smoothCamera != null)
				smoothCamera.MouseInputEnabled = false;

			// As in OpenAsInventory, a first open forces the mode switch below to run.
			if (objectsDict == null)
			{
				IsInventory = true;
				objectsDict = Inventory.Instance.InventoryData.ObjectsDict;
			}


			if (IsInventory)
			{
				IsInventory = false;

				StoreTitle.gameObject.SetActive(true);
				BuyButton.gameObject.SetActive(true);
				InventoryTitle.gameObject.SetActive(false);

				ObjectImage.gameObject.SetActive(true);
				CountText.gameObject.SetActive(true);
				SetActiveInventoryItemUI(false);
			}

			// An item not for sale (reached in the inventory) gives way to the nearest one that
			// is, preferring the previous one, as OpenAsInventory does for unowned items.
			if (!ItemDescriptions[CurrentObjectIndex].BuyingAllowed)
			{
				UpdateButtons();
				// If no earlier item is for sale this falls to the next one, and the index stays
				// put when there is none either way.
				if (CurrentObjectIndex != prevObjectIndex)
					CurrentObjectIndex = prevObjectIndex;
				else
					CurrentObjectIndex = nextObjectIndex;
			}

			SetCurrentObjectUI();
			UpdateButtons();

			Lerper.Increase();
		}

		protected virtual void SetActiveInventoryItemUI(bool active)
		{
		}

		/// <summary>
		/// Scans outward from CurrentObjectIndex for the nearest showable item: one with
		/// BuyingAllowed in store mode, or one whose name is owned in inventory mode. A button is
		/// hidden when its scan finds nothing. For example, with items 0 and 2 for sale but not 1
		/// and the store showing 0, prev stays 0 and its button hides, while next becomes 2.
		/// </summary>
		private void UpdateButtons()
		{
			if (!IsInventory)
			{
				prevObjectIndex = CurrentObjectIndex;
				for (var i = CurrentObjectIndex - 1; i >= 0; i--)
				{
					if (ItemDescriptions[i].BuyingAllowed)
					{
						prevObjectIndex = i;
						break;
					}
				}
				PrevObjectButton.gameObject.SetActive(prevObjectIndex != CurrentObjectIndex);

				nextObjectIndex = CurrentObjectIndex;
				for (var i = CurrentObjectIndex + 1; i < ItemDescriptions.Count; i++)
				{
					if (ItemDescriptions[i].BuyingAllowed)
					{
						nextObjectIndex = i;
						break;
					}
				}
				NextObjectButton.gameObject.SetActive(nextObjectIndex != CurrentObjectIndex);
			}
			else
			{
				prevObjectIndex = CurrentObjectIndex;
				for (var i = CurrentObjectIndex - 1; i >= 0; i--)
				{
					if (objectsDict.ContainsKey(ItemDescriptions[i].name))
					{
						prevObjectIndex = i;
						break;
					}
				}
				PrevObjectButton.gameObject.SetActive(prevObjectIndex != CurrentObjectIndex);


				nextObjectIndex = CurrentObjectIndex;
				for (var i = CurrentObjectIndex + 1; i < ItemDescriptions.Count; i++)
				{
					if (objectsDict.ContainsKey(ItemDescriptions[i].name))
					{
						nextObjectIndex = i;
						break;
					}
				}
				NextObjectButton.gameObject.SetActive(nextObjectIndex != CurrentObjectIndex);
			}
		}

		private void SetCurrentObjectUI()
		{
			var objName = ItemDescriptions[CurrentObjectIndex].name;
			var hasObj = objectsDict.ContainsKey(objName);

			// The image takes the sprite of the first SpriteRenderer under the item and resizes to
			// it.
			ObjectImage.sprite = ItemDescriptions[CurrentObjectIndex].GetComponentInChildren<SpriteRenderer>().sprite;
			ObjectImage.SetNativeSize();

			if (!IsInventory)
			{
				if(BuyButton != null)
				{
					var priceText = BuyButton.GetComponentInChildren<Text>();
					var enoughMoney = MasterOfCoin.Instance.MoneyEnough(ItemDescriptions[CurrentObjectIndex].Price);
					BuyButton.interactable = enoughMoney;
					priceText.GetComponent<TextFontSwitcher>().SetFont(!enoughMoney);
					priceText.text = $"{ItemDescriptions[CurrentObjectIndex].Price}@";
				}
			}

			// Items missing from the inventory show a count of 0.
			CountText.text = hasObj ? objectsDict[objName].Count.ToString() : "0";
		}
	}
}
