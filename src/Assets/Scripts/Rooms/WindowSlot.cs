/*
 * Counts windows overlapping one of three slots on a back wall and makes the wall rebuild its mesh
 * when a count changes. Trigger enter and exit on the Window layer raise and lower the slot's
 * counter, so a slot stays open while any window still overlaps it.
 */
using UnityEngine;

namespace Assets.Scripts.Rooms
{
    public class WindowSlot : MonoBehaviour {
        public BackWall BackWall;
        public WindowPositions WindowPosition;

        public enum WindowPositions
        {
            Left, Center, Right
        }

	    /// <summary>
	    /// Colliders on other layers are ignored; enter and exit must pair up for a counter to
	    /// return to zero.
	    /// </summary>
	    public void OnTriggerEnter(Collider collider)
	    {
	        if (collider.gameObject.layer == LayerMask.NameToLayer("Window"))
	        {
                if (WindowPosition == WindowPositions.Left)
                    BackWall.LeftWindowOpenNumbers++;
                else if (WindowPosition == WindowPositions.Right)
                    BackWall.RightWindowOpenNumbers++;
                else
	                BackWall.CenterWindowOpenNumbers++;
	            BackWall.UpdateMesh();
	        }
	    }

        public void OnTriggerExit(Collider collider)
        {
            if (collider.gameObject.layer == LayerMask.NameToLayer("Window"))
            {
                if (WindowPosition == WindowPositions.Left)
                    BackWall.LeftWindowOpenNumbers--;
                else if (WindowPosition == WindowPositions.Right)
                    BackWall.RightWindowOpenNumbers--;
                else
                    BackWall.CenterWindowOpenNumbers--;
                BackWall.UpdateMesh();
            }
        }
    }
}
