using System.Linq;
using Assets.Scripts.Dragging;
using Assets.Scripts.Items;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Save.Data;
using Assets.Scripts.Selectables;
using Host;
using Ponies;
using UnityEngine;

namespace Tests.Items
{
    /// <summary>
    /// What a player does with items and furniture: place an item from the inventory as its
    /// window does (under PlayItemsManager, added to the scene's play items, dragged at once),
    /// move it, touch a pony with it, drop it; drag a pony onto a piece of furniture and drop it.
    /// </summary>
    public abstract class ItemsGame : Game
    {
        protected static GameObject Place(string name, Vector3 at)
        {
            var item = Object.Instantiate(Layouts.ItemPrefabs[name], PlayItemsManager.Instance.transform);
            item.transform.position = at;
            PlayItemsManager.Instance.AddPlayItem(item.GetComponent<PlayItem>());
            UnityHost.MousePosition = Centre;
            UnityHost.SetMouseButton(0, true);
            item.GetComponent<DraggableItem>().Begin();
            UnityHost.Step(0.02f);
            return item;
        }

        /// <summary>
        /// The item's collider starts (or stops) touching the pony's body.
        /// </summary>
        protected static void Touch(GameObject item, Pony pony, string phase = "Enter")
        {
            UnityHost.Trigger(item.GetComponent<Collider2D>(), pony.body.GetComponent<Collider2D>(), phase);
        }

        /// <summary>
        /// A swing of the held item: its speed jumps (a hit), then a physics step notices it.
        /// </summary>
        protected static void Hit(GameObject item)
        {
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(30, 0);
            UnityHost.Step(0.02f);
            if (item != null)
            {
                item.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            UnityHost.Step(0.02f);
        }

        protected static PlayItemsData.PlayItemData[] SceneItems
        {
            get { return GameData.PlayItemsData.PlayItemsDict[Layouts.HomeSceneName].ToArray(); }
        }

        protected static T Seat<T>(string furniture, int index = 0) where T : ObjectAction
        {
            return GameObject.Find(furniture).GetComponentsInChildren<T>(true)[index];
        }
    }
}
