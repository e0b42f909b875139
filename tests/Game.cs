using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Dragging;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Selectables;
using Assets.Scripts.Save.Data;
using Host;
using Ponies;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// A player's way into the game through the host's layouts: Play on the main menu, the pony
    /// confirmed in PonyCreation, its egg landed and hatched in HomeScene.
    /// </summary>
    public abstract class Game : World
    {
        protected Game()
        {
            Layouts.RegisterAll();
        }

        /// <summary>
        /// The screen's centre, where the camera looks (world 0, 0).
        /// </summary>
        protected static readonly Vector3 Centre = new Vector3(960, 540, 0);

        protected static PPNGameData GameData
        {
            get { return DataSaveManager.Instance.GetData<PPNGameData>(); }
        }

        protected static StableData StableData
        {
            get { return DataSaveManager.Instance.GetData<StableData>(); }
        }

        /// <summary>
        /// From the main menu to HomeScene: a new game's pony, hatched; a saved game's first pony.
        /// </summary>
        protected static Pony Play()
        {
            UnityHost.LoadScene(Layouts.MainMenuScene);
            Program.Run(0.5f);
            Program.Click("PlayButton");
            Program.RunUntil(() => Program.SceneName != Layouts.MainMenuScene, 5f);
            if (Program.SceneName == Layouts.PonyCreationScene)
            {
                Program.Run(0.5f);
                Program.Click("ConfirmButton");
            }
            Program.RunUntil(() => Program.SceneName == Layouts.HomeSceneName, 5f);
            Program.RunUntil(() =>
            {
                Program.DeliverEggEvents();
                return Object.FindObjectOfType<Egg>() == null && Object.FindObjectOfType<Pony>() != null;
            }, 10f);
            Program.Run(0.2f);
            return Object.FindObjectOfType<Pony>();
        }

        /// <summary>
        /// The held item (or pony) is released; two frames pass.
        /// </summary>
        protected static void Release()
        {
            UnityHost.SetMouseButton(0, false);
            UnityHost.Step(0.02f, 2);
        }

        /// <summary>
        /// Presses on the pony's head and holds it (a drag begins; the furniture's interactors
        /// wake).
        /// </summary>
        protected static void Grab(Pony pony)
        {
            UnityHost.MousePosition = Centre;
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(pony.body.GetComponentInChildren<DraggablePony>().gameObject);
            UnityHost.Step(0.02f, 2);
        }

        /// <summary>
        /// The held pony is over the furniture of that seat, at its x: the piece's trigger stays.
        /// </summary>
        protected static SelectablePonyInteractor Over(Pony pony, ObjectAction seat)
        {
            var interactor = seat.transform.parent.GetComponent<SelectablePonyInteractor>();
            pony.Position = new Vector3(seat.transform.position.x, pony.Position.y, pony.Position.z);
            UnityHost.Trigger(interactor.GetComponent<Collider2D>(), pony.body.GetComponent<Collider2D>(), "Stay");
            return interactor;
        }

        /// <summary>
        /// Grabs the pony, holds it over the seat's furniture and drops it there.
        /// </summary>
        protected static void SitOn(Pony pony, ObjectAction seat)
        {
            Grab(pony);
            if (pony.SittingPlace != null)
            {
                var old = Over(pony, pony.SittingPlace);
                UnityHost.Trigger(old.GetComponent<Collider2D>(), pony.body.GetComponent<Collider2D>(), "Exit");
            }
            Over(pony, seat);
            Release();
        }

        /// <summary>
        /// Saves, forgets the world as a closed game would, and plays the saved game again.
        /// </summary>
        protected static Pony SaveAndPlayAgain()
        {
            DataSaveManager.Instance.Save();
            UnityHost.Reset();
            Layouts.RegisterAll();
            return Play();
        }
    }
}
