/*
 * Saved inventory as a string-keyed map of entries, each holding a type and a count, plus helpers
 * that return filtered copies by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class InventoryData : IData
	{
        public Dictionary<string, InventoryObjectData> ObjectsDict;

	    public InventoryData()
	    {
	        ObjectsDict = new Dictionary<string, InventoryObjectData>();
	    }

	    /// <summary>
	    /// Returns a new dictionary with the same keys for entries whose type is in types; the
	    /// entry objects are shared with ObjectsDict, so changing a Count through the result
	    /// changes the saved entry. With no types given, the result is empty.
	    /// </summary>
	    public Dictionary<string, InventoryObjectData> GetDictByInventoryObjectType(params InventoryObjectTypes[] types)
	    {
	        return ObjectsDict
	            .Where(kvp => types.Contains(kvp.Value.Type))
	            .ToDictionary(dict => dict.Key, dict => dict.Value);
	    }

	    public Dictionary<string, InventoryObjectData> GetFurnitureInventoryDict()
	    {
	        return GetDictByInventoryObjectType(InventoryObjectTypes.Furniture);
	    }

	    public Dictionary<string, InventoryObjectData> GetToysInventoryDict()
	    {
	        return GetDictByInventoryObjectType(InventoryObjectTypes.Toy);
	    }

	    public Dictionary<string, InventoryObjectData> GetFoodInventoryDict()
	    {
	        return GetDictByInventoryObjectType(InventoryObjectTypes.Food);
	    }
        
        /// <summary>
        /// Toys and food are combined into one dictionary by passing both types to the filter.
        /// </summary>
        public Dictionary<string, InventoryObjectData> GetPlayItemsInventoryDict()
        {
            return GetDictByInventoryObjectType(InventoryObjectTypes.Toy, InventoryObjectTypes.Food);
        }

        [Serializable]
        public class InventoryObjectData : IData
        {
            public InventoryObjectTypes Type;
            public int Count;
        }

        public enum InventoryObjectTypes
        {
            Furniture,
            Food,
            Toy
        }
    }
}
