/*
 * Item descriptions tag a buyable object with its inventory type. The abstract base requires a
 * Type, and furniture reports Furniture along with the place it belongs: floor, ceiling, wall or
 * outside.
 */
using System;

using UnityEngine;

using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Coins;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Items
{
    [Serializable]
    public class FurniturePiece : ItemDescription
    {
        public FurnitureManager.FurniturePlaces Place;
        public override InventoryData.InventoryObjectTypes Type { get { return InventoryData.InventoryObjectTypes.Furniture; } }
    }

    [Serializable]
    public abstract class ItemDescription : BuyableObject
    {
        public abstract InventoryData.InventoryObjectTypes Type { get; }
    }
}
