/*
 * Ties a scene item to its save record. Reading Data creates the record on first access through
 * InstantiateData, and Update copies the transform position into it every frame. Assigning Data
 * works the other way: it stores the record and calls OnDataSet, so the object takes the saved
 * position. Subclasses extend both hooks.
 */
using UnityEngine;

using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Save.Data;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Items
{
    public class PlayItem : MonoBehaviour
    {
        PlayItemsData.PlayItemData playItemData;

        public PlayItemsData.PlayItemData Data
        {
            get
            {
                // The record is created on first read, and a subclass's InstantiateData decides
                // its type.
                if (playItemData == null)
                    playItemData = InstantiateData();
                return playItemData;
            }
            set
            {
                playItemData = value;
                OnDataSet();
            }
        }

        public string Name
        {
            // Cuts the object name at the first space or "(", so "Apple (Clone)" becomes "Apple".
            get { return gameObject.name.Split(new char[] { ' ', '(' })[0]; }
        }

        public void Update()
        {
            Data.Position = transform.position;
        }

        protected virtual PlayItemsData.PlayItemData InstantiateData()
        {
            return new PlayItemsData.PlayItemData() { Name = Name, Position = transform.position };
        }

        protected virtual void OnDataSet()
        {
            transform.position = Data.Position;
        }
    }
}
