using System.Collections.Generic;
using Assets.Scripts.Items;
using Assets.Scripts.Movables;
using Assets.Scripts.Selectables;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.ItemsWindows
{
    // Class which handles furniture inventory GUI
    public class FurnitureWindow : ItemsWindow<FurniturePiece>
    {
        public static FurnitureWindow Instance;
        private SelectableObjectEvent selectableObjectEvent;
        public Button PlaceButton;

        public override void Awake()
        {
            // First window registers; duplicates are destroyed, and the button listener is added
            // once.
            if (Instance == null)
            {
                Instance = this;
                PlaceButton.onClick.AddListener(OnPlaceButtonClick);
                base.Awake();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public override List<FurniturePiece> ItemDescriptions
        {
            get { return FurnitureManager.Instance.FurniturePieces; }
        }

        // On place button clicked, start timer and 
        // drag furniture piece
        private void OnPlaceButtonClick()
        {
            // New piece becomes a child of the furniture manager, whose position decides its world
            // origin.
            FurniturePiece piece = Instantiate(ItemDescriptions[CurrentObjectIndex], FurnitureManager.Instance.transform);

            // Scale x position:
            // If window - to the center of next wall
            // If item - to the center of next floor
            float x;
            float cameraX = Camera.main.transform.position.x;
            if (piece.gameObject.layer == LayerMask.NameToLayer("Window"))
            {
                // Windows snap to the nearest multiple of 10: camera x 23 gives 20.
                x = Mathf.Round(cameraX / 10f) * 10;
            }
            else
            {
                // Try to mitigate float precision error,
                // which messes with Mathf.Floor(),
                // else, when furniture width is some», with
                // strange fractional part, Mathf.Floor() can
                // snap pretty far away a piece offscreen
                float pieceX = piece.transform.position.x;
                float truncX = Mathf.Floor(pieceX);
                // A fractional part near one half keeps the half offset: 3.45 with camera x 7.8
                // gives 7.5.
                if (System.Math.Abs((pieceX - truncX) - 0.5f) < 0.1f)
                {
                    x = Mathf.Floor(cameraX) + 0.5f;
                }
                else
                {
                    x = Mathf.Floor(cameraX);
                }
            }

            var vec = piece.transform.position;
            vec.x = x;
            piece.transform.position = vec;

            ObjectMover.Instance.FurnitureWindow = this;
            // Selecting is deferred to the next Update so the new piece has finished initialising.
            selectableObjectEvent = piece.GetComponentInChildren<SelectableObjectEvent>();

            Lerper.Decrease();
        }

        public override void Update()
        {
            if (selectableObjectEvent != null)
            {
                // Invokes only the select event, without going through Select or SelectedManager.
                selectableObjectEvent.OnSelectEvent.Invoke();
                selectableObjectEvent = null;
            }
        }

        protected override void SetActiveInventoryItemUI(bool active)
        {
            PlaceButton.gameObject.SetActive(active);
        }
    }
}
