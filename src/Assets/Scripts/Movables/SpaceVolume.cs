/*
 * Marks overlaps between furniture while one piece is being moved. When the moved piece's trigger
 * enters a resting volume, that volume shows its own lazily created warning marker and adds itself
 * to the moved piece's collision list. It also disables the mover's Apply button. Leaving removes
 * it again, and Apply is re-enabled once that list is empty. UpdateCollisionBadArea runs after
 * every move step and resizes each marker to the overlap of the two boxes.
 */
using Assets.Plugins.RichUnity.Math;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Movables
{
    public class SpaceVolume : MonoBehaviour
    {
        /// <summary>
        /// Filled only on the piece being moved: the volumes it currently overlaps.
        /// </summary>
        private List<SpaceVolume> collidedObjects;

        private GameObject collisionBadArea;

        public bool Collided
        {
            get { return collidedObjects.Count > 0; }
        }

        #region Selectable
        public BoxCollider BoxCollider { get; set; }

        public GameObject CollisionBadArea
        {
            get
            {
                // Created on first use as a child of this object, from the mover's prefab.
                if (collisionBadArea == null)
                {
                    collisionBadArea = Instantiate(ObjectMover.Instance.CollisionBadArea,
                            this.transform);
                }

                return collisionBadArea;
            }
        }

        public virtual void UpdateCollisionBadArea()
        {
            foreach (SpaceVolume collidedObject in collidedObjects)
            {
                Vector3 collidedSize = collidedObject.BoxCollider.size;
                Vector3 thisSize = BoxCollider.size;

                // Boxes use the collider size and the transform position as centre; Rect takes
                // only the x and y of the sizes.
                Rect collidedRect = new Rect
                {
                    size = collidedSize,
                    center = collidedObject.transform.position
                };

                Rect thisRect = new Rect
                {
                    size = thisSize,
                    center = transform.position
                };

                Rect intersection = Intersector.Intersection(collidedRect, thisRect);

                Vector3 scale = collidedObject.CollisionBadArea.transform.localScale;
                // Marker size is rounded up to whole units, so a 1.2 by 0.5 intersection gives a 2
                // by 1 marker.
                scale.x = Mathf.Ceil(intersection.width);
                scale.y = Mathf.Ceil(intersection.height);
                collidedObject.CollisionBadArea.transform.localScale = scale;

                Vector3 pos = collidedObject.CollisionBadArea.transform.position;
                pos.x = intersection.center.x;
                pos.y = intersection.center.y;
                collidedObject.CollisionBadArea.transform.position = pos;
            }
        }

        public virtual void Awake()
        {
            BoxCollider = GetComponent<BoxCollider>();
            collidedObjects = new List<SpaceVolume>();
        }

        public virtual void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "SpaceVolume")
            {
                MovableObject objectComponent = other.gameObject.GetComponent<MovableObject>();

                // Only the piece currently being moved triggers a marker; contacts between resting
                // pieces are ignored.
                if (objectComponent == ObjectMover.Instance.ObjectToMove)
                {
                    CollisionBadArea.transform.position = other.transform.position;
                    CollisionBadArea.SetActive(true);

                    objectComponent.collidedObjects.Add(this);
                    objectComponent.UpdateCollisionBadArea();
                    ObjectMover.Instance.ApplyButton.interactable = false;
                }
            }
        }

        public virtual void OnTriggerExit(Collider other)
        {
            // The active-marker test limits this to exits that an earlier enter had marked.
            if (other.gameObject.tag == "SpaceVolume" && CollisionBadArea.activeSelf)
            {
                CollisionBadArea.SetActive(false);
                MovableObject objectComponent = other.gameObject.GetComponent<MovableObject>();
                objectComponent.collidedObjects.Remove(this);

                if (!objectComponent.Collided)
                {
                    ObjectMover.Instance.ApplyButton.interactable = true;
                }           
            }
        }
        #endregion
    }
}
