/*
 * Keeps one game mode in a static Instance; StateChangedObject components poll State each Update
 * and fire their on/off hooks when it changes. The Set methods switch modes, with no setter here
 * for drag, zoom or appearance states.
 */
using UnityEngine;
 
namespace Assets.Scripts.Managers
{
	// Class which stores current state of the game
	public class GameStateManager : MonoBehaviour
	{
		public enum States
		{
            Play,
			MoveEdit,
			ColorEdit,
			MoveEditExact,
			ColorEditExact, 
			DragPony,
			DragItem,
			DistanceZoom,
			PonyAppereanceEdit
        }
 
		public static GameStateManager Instance = null;
		public States State;

		private void Awake()
		{
			// The first copy to wake claims Instance; any later copy destroys its whole
			// GameObject.
			if (Instance == null)
			{
				Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

        public void SetPlayState()
        {
            State = States.Play;
        }

		public void SetMoveEditState()
        {
			State = States.MoveEdit;
        }

		public void SetColorEditState()
        {
			State = States.ColorEdit;
        }

		public void SetMoveEditExactState()
        {
			State = States.MoveEditExact;
        }

		public void SetColorEditExactState()
        {
			State = States.ColorEditExact;
        }
    }
}
