using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Items;
using Assets.Scripts.Movables;
using Assets.Scripts.Rooms;
using Assets.Scripts.Pony.ObjectActions;
using Host;
using Ponies;
using UnityEngine;

namespace Tests.Furniture
{
    /// <summary>
    /// Helpers of the furniture tests: frames with the trigger boxes delivered as the physics
    /// engine would, clicks on objects in the world, the scene's pieces and rooms.
    /// </summary>
    public abstract class FurnitureGame : Game
    {
        /// <summary>
        /// Frames of game time, delivering the trigger boxes' enters and exits after each.
        /// </summary>
        protected static void Frames(int count = 2)
        {
            for (int i = 0; i < count; i++)
            {
                UnityHost.Step(Program.FrameTime);
                Layouts.DeliverTriggers();
            }
        }

        /// <summary>
        /// A quick press and release on an object in the world, then the physics of the move.
        /// </summary>
        protected static void Press(GameObject go)
        {
            UnityHost.MouseDown(go);
            UnityHost.MouseUp(go);
            Layouts.DeliverTriggers();
        }

        protected static void Press(InWorldButton button)
        {
            Press(button.gameObject);
        }

        protected static void Click(string button)
        {
            Program.Click(button);
            Frames();
        }

        protected static MovableObject Movable(string piece)
        {
            return FurnitureManager.Instance.GetComponentsInChildren<MovableObject>().First(m => m.transform.parent.name.StartsWith(piece));
        }

        protected static GameObject Body(string piece)
        {
            return Movable(piece).transform.parent.Find("Body").gameObject;
        }

        protected static Rooms Rooms
        {
            get { return Object.FindObjectOfType<Rooms>(); }
        }

        /// <summary>
        /// The pony dragged onto the sofa and dropped on its seat, which it then sits on.
        /// </summary>
        protected static SitAction SitOnSofa(Pony pony)
        {
            var seats = Body("Sofa").transform.parent.Find("Seats");
            UnityHost.MousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
            UnityHost.SetMouseButton(0, true);
            UnityHost.MouseDown(pony.body.Head.gameObject);
            Frames();
            UnityHost.Trigger(pony.body.GetComponent<Collider2D>(), seats.GetComponent<Collider2D>(), "Stay");
            UnityHost.SetMouseButton(0, false);
            Frames(3);
            return seats.GetComponentInChildren<SitAction>();
        }

        /// <summary>
        /// Play, then the Move mode with the piece selected: its move session.
        /// </summary>
        protected static MovableObject BeginMoving(string piece)
        {
            Play();
            Frames();
            Click("MoveModeButton");
            Press(Body(piece));
            Frames();
            return ObjectMover.Instance.ObjectToMove;
        }
    }
}
