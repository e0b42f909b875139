/*
 * Shows a single on-screen grab pointer while an object is dragged. Begin stores the dragged
 * object, activates the pointer and plays a sound. LateUpdate keeps the pointer at the drag target
 * and stretches a line from it toward the object. End plays a closing sound, hides the children
 * and deactivates the object once a timer as long as that sound runs out.
 */
using UnityEngine;

namespace Ponies
{
    public class GrabPointer : MonoBehaviour
    {
        public static GrabPointer Instance;

        public Assets.Scripts.Dragging.DraggableObject DraggableObject { get; private set; }
        public SpriteRenderer Body;
        public SpriteRenderer Line;
        public AudioClip BeginDragClip;
        public AudioClip EndDragClip;
        private Assets.Plugins.RichUnity.Audio.SoundSource audioSource;
        private Assets.Plugins.RichUnity.Timers.UnityEventTimer disableTimer = new Assets.Plugins.RichUnity.Timers.UnityEventTimer();

        public ParticleSystem StarsPS;

        void Awake()
        {
            // The first instance becomes Instance and starts hidden until Begin; later ones are
            // destroyed.
            if (Instance == null)
            {
                Instance = this;
                gameObject.SetActive(false);
            }
            else
                Destroy(gameObject);
            audioSource = GetComponent<Assets.Plugins.RichUnity.Audio.SoundSource>();
            disableTimer.Looped = false;
            disableTimer.TimeLimit = EndDragClip.length;
            disableTimer.EndedEvent.AddListener(DisableObject);
        }

        public void Begin(Assets.Scripts.Dragging.DraggableObject draggableObject, bool enableCursor = true)
        {
            DraggableObject = draggableObject;
            gameObject.SetActive(true);
            UpdateProperties();
            if (enableCursor)
                EnableChildren(true);
            else
                EnableOnlyStars();
            // Cancels a pending disable left by a previous End, so a quick re-grab is not hidden
            // mid-drag.
            disableTimer.EndNoEvent();
            audioSource.SoundClip = BeginDragClip;
            audioSource.PlaySound();
        }

        void UpdateProperties()
        {
            var pos = transform.position;
            // The pointer sits at the drag target's x and y while keeping its own z.
            pos.Set(DraggableObject.Target.x, DraggableObject.Target.y, pos.z);
            transform.position = pos;
            // The line aims at a point half of DraggingOffsetY along the object's up axis, and its
            // midpoint sits halfway between that point and the pointer.
            var worldTarget = DraggableObject.transform.position + DraggableObject.transform.up * DraggableObject.DraggingOffsetY / 2.0f;
            var center = Vector3.Lerp(transform.position, worldTarget, 0.5f);
            Line.gameObject.transform.position = center;
            var direction = worldTarget - transform.position;
            var dirMagnitude = direction.magnitude;
            var lineXScale = Line.sprite.bounds.max.x - Line.sprite.bounds.min.x;
            var localScale = Line.transform.localScale;
            // Width grows with the distance and is divided by the pointer's own x scale to offset
            // it.
            localScale.x = lineXScale * dirMagnitude * lineXScale * (900f / 200f) / transform.localScale.x;
            Line.transform.localScale = localScale;
            var lineRotation = Line.gameObject.transform.eulerAngles;
            lineRotation.z = Assets.Plugins.RichUnity.Math.Vector3Utils.AngleX(direction);
            Line.gameObject.transform.eulerAngles = lineRotation;
        }

        /// <summary>
        /// LateUpdate runs after every Update, so the line follows positions already moved this
        /// frame; the disable timer also advances here.
        /// </summary>
        public void LateUpdate()
        {
            if(DraggableObject != null)
                UpdateProperties();
            disableTimer.Update(Time.deltaTime);
        }

        public void End()
        {
            audioSource.SoundClip = EndDragClip;
            audioSource.PlaySound();
            // Children hide at once, but the object stays active until the timer ends so the end
            // clip on its sound source can play.
            EnableChildren(false);
            disableTimer.Start();
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }

        private void EnableOnlyStars()
        {
            StarsPS.gameObject.SetActive(true);
        }

        private void EnableChildren(bool enable)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(enable);
            }
        }
    }
}
