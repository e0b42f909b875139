using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Coins;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Managers;
using Assets.Scripts.Save.Data;
using Ponies;

namespace Assets.Scripts.Pony
{
    /// <summary>
    /// Controller of the PonyCreation scene: holds the scene's new pony in creation while the
    /// player picks its race and colours, and on confirm puts it in its egg among the saved ponies
    /// and goes to HomeScene, where PoniesManager and Egg hatch it.
    /// </summary>
    public class PonyCreationController : MonoBehaviour
    {
        /// <summary>
        /// The new pony of the scene; its ponyData (Location "PonyCreation") is set in the
        /// inspector.
        /// </summary>
        public Ponies.Pony Pony;
        public Button ConfirmButton;

        IEnumerator Start()
        {
            ConfirmButton.onClick.AddListener(Confirm);
            // The pony's body and timers exist only after its own Start.
            yield return null;
            Pony.OnStartCeration();
        }

        /// <summary>
        /// For the race buttons: the int is a Race value.
        /// </summary>
        public void SetRace(int race)
        {
            Pony.SetRace((Race)race);
        }

        public void ChangeBodyColor()
        {
            ChangeColor(Pony.GetBodyBundle());
        }

        public void ChangeEyesColor()
        {
            ChangeColor(Pony.GetEyesBundle());
        }

        public void ChangeHairColor()
        {
            ChangeColor(Pony.GetHairBundle());
        }

        /// <summary>
        /// Keeps the colour being edited, then opens the picker on the next bundle.
        /// </summary>
        void ChangeColor(ColorizableObject colorizable)
        {
            ApplyColor();
            colorizable.BeginColorChange();
        }

        void ApplyColor()
        {
            if (ObjectColorChanger.Instance.ColorizableObject != null)
            {
                ObjectColorChanger.Instance.EndColorChange(false);
            }
        }

        public void Confirm()
        {
            // A new game has no game data yet (PonyCreation does not load it): it is loaded (new)
            // for HomeScene, where the pony is bound.
            DataSaveManager.Instance.Load("HomeScene");
            var ponies = DataSaveManager.Instance.GetData<PPNGameData>().PoniesData.Ponies;
            // A pony after the first is bought.
            if (ponies.Count > 0)
            {
                if (!MasterOfCoin.Instance.MoneyEnough(GamePonyCreator.PonyCreationPrice))
                {
                    return;
                }
                MasterOfCoin.Instance.Value.AddValue(-GamePonyCreator.PonyCreationPrice);
            }
            ConfirmButton.interactable = false;
            ApplyColor();
            Pony.OnEndCreation();
            Pony.ponyData.InEgg = true;
            Pony.ChangeLocation("HomeScene");
            ponies.Add(Pony.ponyData);
            LocationChangeManager.Instance.BeginChangeLocation("HomeScene");
        }
    }
}
