/*
 * Keeps one persistent manager that saves and restores loose play items per scene. On each scene
 * load it clears the items it holds, then rebuilds the scene's saved list from the prefab
 * descriptions loaded at startup, matching them by name. AddPlayItem and Remove edit the list for
 * the active scene, which exists only after Init has run for that scene.
 */
using Assets.Scripts.Save.Data;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Ponies;

namespace Assets.Scripts.Items
{
	public class PlayItemsManager : ObjectSceneLimiter
	{
		public static PlayItemsManager Instance;
		public List<ItemDescription> ItemDescriptions;
		private PlayItemsData playItemsData;

		/// <summary>
		/// Filters anew on every access and returns a fresh list.
		/// </summary>
		public List<ItemDescription> FoodDescriptions { get { return ItemDescriptions.FindAll(item => { return item.Type == InventoryData.InventoryObjectTypes.Food; }); } }
		public List<ItemDescription> ToyDescriptions { get { return ItemDescriptions.FindAll(item => { return item.Type == InventoryData.InventoryObjectTypes.Toy; }); } }

		public void Remove(PlayItem obj)
		{
			// Removes the item's data entry from the scene's saved list; the GameObject itself is
			// left to the caller.
			playItemsData.PlayItemsDict[SceneManager.GetActiveScene().name].Remove(obj.Data);
		}

		public override void Awake()
		{
			if (Instance == null)
			{
				base.Awake();

				Instance = this;

				// Loaded only by the first instance; later copies are destroyed.
				ItemDescription[] items = Resources.LoadAll<ItemDescription>("Prefabs/Items/PlayItems");

				ItemDescriptions = new List<ItemDescription>(items.Length);
				foreach (var item in items)
				{
					ItemDescriptions.Add(item);
				}

				transform.position = Vector3.zero;
			}
			else if (Instance != this)
			{
				Destroy(gameObject);
			}
			DontDestroyOnLoad(gameObject);
		}

		public override void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			base.OnSceneLoaded(scene, mode);
			Init();
		}

		public void AddPlayItem(PlayItem playItem)
		{
			playItemsData.PlayItemsDict[SceneManager.GetActiveScene().name].Add(playItem.Data);
		}

		private void Init()
		{
			PPNGameData gameData = DataSaveManager.Instance.GetData<PPNGameData>();
			// With no game data yet, nothing is cleared or spawned, and playItemsData keeps its
			// previous value.
			if(gameData != null)
			{
				playItemsData = DataSaveManager.Instance.GetData<PPNGameData>().PlayItemsData;
				var sceneName = SceneManager.GetActiveScene().name;
				var previousPlayableObjects = GetComponentsInChildren<PlayItem>();
				// Items already under the manager belong to the previous scene and go on every load;
				// a saved list brings this scene's back, so nothing is doubled or carried over.
				foreach (var item in previousPlayableObjects)
				{
					Destroy(item.gameObject);
				}
				if (playItemsData.PlayItemsDict.ContainsKey(sceneName) == true)
				{
					List<PlayItemsData.PlayItemData> items = playItemsData.PlayItemsDict[sceneName];
					foreach (var item in items)
					{
						var obj = Instantiate(ItemDescriptions.Find(piece => { return piece.name.Equals(item.Name); }), transform);
						PlayItem playItem = obj.GetComponentInChildren<PlayItem>();
						// Gives the spawned item the saved entry itself, the same object that
						// Remove later looks up in this scene's list.
						playItem.Data = item;
					}

				}
				else
				{
					// A scene seen for the first time gets an empty list, so AddPlayItem and
					// Remove can index it.
					playItemsData.PlayItemsDict.Add(sceneName, new List<PlayItemsData.PlayItemData>());
				}
			}
		}
	}
}
