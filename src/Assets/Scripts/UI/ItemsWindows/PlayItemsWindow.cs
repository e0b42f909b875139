/*
 * Concrete items window used in play: a single instance whose list can be narrowed to toys, food
 * or all items. In inventory mode it offers a place button that puts an owned item into the scene.
 * Placing closes the window, spawns a copy of the current item description under PlayItemsManager
 * at the mouse position, and takes one from the inventory. It then registers the copy as a play
 * item and starts dragging it.
 */
using Assets.Plugins.RichUnity.UI;
using Assets.Scripts.Managers;
using Assets.Scripts.Items;
using static Assets.Scripts.Save.Data.InventoryData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.ItemsWindows
{
	public class PlayItemsWindow : ItemsWindow<ItemDescription>
	{
		public static PlayItemsWindow Instance;

		public PressableButton PlaceButton;

		public override void Awake()
		{
			// The first instance becomes the singleton and wires its buttons. Any later one
			// destroys its object without running the base setup.
			if (Instance == null)
			{
				Instance = this;
				PlaceButton.OnPress.AddListener(OnPlaceButtonPress);

				base.Awake();
			}
			else if (Instance != this)
				Destroy(gameObject);
		}

		private InventoryObjectTypes? type;

		private void OnPlaceButtonPress()
		{
			Lerper.Decrease();

			var itemDescription = Instantiate(ItemDescriptions[CurrentObjectIndex], PlayItemsManager.Instance.transform);
			var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Only x and y follow the cursor, so the copy keeps the depth of the prefab.
			var pivotPosition = itemDescription.transform.position;

			pivotPosition.x = mousePos.x;
			pivotPosition.y = mousePos.y;
			itemDescription.transform.position = pivotPosition;

			Inventory.Instance.RemoveObject(ItemDescriptions[CurrentObjectIndex].name);
			PlayItemsManager.Instance.AddPlayItem(itemDescription.GetComponent<PlayItem>());

			itemDescription.GetComponent<Dragging.DraggableItem>().Begin();
		}

		public override List<ItemDescription> ItemDescriptions
		{
			get
			{
				// A null type selects the full item list.
				if (type == InventoryObjectTypes.Toy)
					return PlayItemsManager.Instance.ToyDescriptions;
				if (type == InventoryObjectTypes.Food)
					return PlayItemsManager.Instance.FoodDescriptions;
				return PlayItemsManager.Instance.ItemDescriptions;
			}
		}

		public void SetToyType()
		{
			// The index goes back to 0 only when the type actually changes, so reopening the same
			// list keeps the last item shown.
			if (type != InventoryObjectTypes.Toy)
			{
				type = InventoryObjectTypes.Toy;
				CurrentObjectIndex = 0;
			}
		}

		public void SetFoodType()
		{
			if (type != InventoryObjectTypes.Food)
			{
				type = InventoryObjectTypes.Food;
				CurrentObjectIndex = 0;
			}
		}

		public void SetAllType()
		{
			if (type != null)
			{
				type = null;
				CurrentObjectIndex = 0;
			}
		}

		protected override void SetActiveInventoryItemUI(bool active)
		{
			PlaceButton.gameObject.SetActive(active);
		}
	}
}
