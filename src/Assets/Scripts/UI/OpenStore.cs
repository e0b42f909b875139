/*
 * Opens the shared play items window as a food or toy store after clearing the current selection.
 * The type is set before opening so the store pages through the right list from a valid index.
 */
using Assets.Scripts.Selectables;
using Assets.Scripts.UI.ItemsWindows;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class OpenStore : MonoBehaviour
	{
		public void OpenFoodStore()
		{
			SelectedManager.Instance.ClearSelected(true);
			PlayItemsWindow.Instance.SetFoodType();
			PlayItemsWindow.Instance.OpenAsStore();
		}

		public void OpenToyStore()
		{
			SelectedManager.Instance.ClearSelected(true);
			PlayItemsWindow.Instance.SetToyType();
			PlayItemsWindow.Instance.OpenAsStore();
		}
	}
}
