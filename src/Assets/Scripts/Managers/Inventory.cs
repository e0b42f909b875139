using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Items;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Persistent singleton over the saved inventory: counts of owned items by prefab name. An
    /// entry whose count reaches 0 leaves the dictionary, so the windows can test ContainsKey.
    /// </summary>
    public class Inventory : MonoBehaviour
    {
        public static Inventory Instance = null;

        /// <summary>
        /// Read from the current save each time, so a load or a reset is followed at once.
        /// </summary>
        public InventoryData InventoryData
        {
            get { return DataSaveManager.Instance.GetData<PPNGameData>().InventoryData; }
        }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Adds one of the described item and returns how many are now owned.
        /// </summary>
        public int AddObject(ItemDescription itemDescription)
        {
            return AddObject(itemDescription.name, itemDescription.Type);
        }

        /// <summary>
        /// Takes one item of this name away; nothing happens if none is owned.
        /// </summary>
        public void RemoveObject(string name)
        {
            var objectsDict = InventoryData.ObjectsDict;
            InventoryData.InventoryObjectData objectData;
            if (objectsDict.TryGetValue(name, out objectData))
            {
                objectData.Count--;
                if (objectData.Count <= 0)
                {
                    objectsDict.Remove(name);
                }
            }
        }

        /// <summary>
        /// Returns a play item from the scene: "Ball(Clone)" is counted as "Ball".
        /// </summary>
        public void AddPlayItem(PlayItem playItem)
        {
            AddObject(playItem.Name, playItem.GetComponent<ItemDescription>().Type);
        }

        public void AddFurnitureByData(FurnitureData.FurniturePieceData furniturePieceData)
        {
            AddObject(furniturePieceData.Name, InventoryData.InventoryObjectTypes.Furniture);
        }

        public void RemoveFurnitureByData(FurnitureData.FurniturePieceData furniturePieceData)
        {
            RemoveObject(furniturePieceData.Name);
        }

        private int AddObject(string name, InventoryData.InventoryObjectTypes type)
        {
            var objectsDict = InventoryData.ObjectsDict;
            InventoryData.InventoryObjectData objectData;
            if (!objectsDict.TryGetValue(name, out objectData))
            {
                objectData = new InventoryData.InventoryObjectData { Type = type };
                objectsDict.Add(name, objectData);
            }
            objectData.Count++;
            return objectData.Count;
        }
    }
}
