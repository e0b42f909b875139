/*
 * A toy that a pony drinks from. StartSuck proceeds only when the pony is idle, the bottle is not
 * already being sucked and toughness is below 3. It then makes the bottle a kinematic trigger,
 * stops it being dragged, and starts a one-second looping timer. Each tick plays the animation and
 * sound, disables dragging the pony, sets a good mood and moves toughness to the next sprite,
 * feeding the pony at step 3. When the animation ends at toughness 3, StopSuck releases the pony,
 * stops the timer, removes the bottle from PlayItemsManager and destroys it. While sucking,
 * LateUpdate pins the bottle to the pony's mouth.
 */
using UnityEngine;

using Ponies;
using Ponies.Appearance;

using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Dragging;
using Assets.Scripts.Save.Data;

namespace Assets.Scripts.Items
{
    public class MilkBottle : Toy, ISuckable
    {
        SoundSource soundSource;
        Animator animator;
        SpriteRenderer spriteRenderer;
        private UnityEventTimer nextSuckTimer = new UnityEventTimer();

        bool sucking;

        public Sprite[] Sprites;
        /// <summary>
        /// Number of sucks taken; Sprites is indexed from 0 to 3, so it needs four entries.
        /// </summary>
        int toughness;

        FoodDescription foodDescription;
        Transform mouth;      // to suck

        private void Awake()
        {
            toughness = 0;
            animator = GetComponent<Animator>();
            spriteRenderer = GetComponent<SpriteRenderer>();
            foodDescription = GetComponent<FoodDescription>();
            sucking = false;
        }

        public override void Start()
        {
            base.Start();
            soundSource = GetComponent<SoundSource>();
            spriteRenderer.sprite = Sprites[toughness];
            nextSuckTimer.TimeLimit = 1.0f;
            nextSuckTimer.EndedEvent.AddListener(Suck);
        }

        private void Update()
        {
            nextSuckTimer.Update(Time.deltaTime);
        }

        public void LateUpdate()
        {
            if (sucking)
            {
                // Re-applied every frame while sucking.
                if (pony.DragEnabled) pony.DragEnabled = false;
                Vector3 pos = mouth.transform.position;
                // Offset by -0.01 on z from the mouth.
                pos.z = pos.z - 0.01f;
                transform.position = pos;
                transform.rotation = mouth.transform.rotation;
            }
        }

        public override void Activate()
        {
            pony.StartSuck(transform);
            nextSuckTimer.Looped = true;
            nextSuckTimer.Start();
        }


        // ISuckable implementation

        public void StartSuck()
        {
            if (pony != null && pony.ponyData.state == State.Idle && !sucking && toughness < 3)
            {
                // A pony that is already sucking keeps what it has.
                if (pony.Sucking)
                    return;

                mouth = pony.GetComponentInChildren<Mouth>().transform;
                GetComponent<Collider2D>().isTrigger = true;
                rigidBody.isKinematic = true;
                rigidBody.velocity = Vector2.zero;
                rigidBody.angularVelocity = 0f;
                Activate();
                sucking = true;
                // Sorting order 599 when the pony's z is greater than 5, otherwise 601.
                GetComponent<SpriteRenderer>().sortingOrder = (pony.Position.z > 5.0f) ? 599 : 601;
                GetComponent<DraggableItem>().CanDrag = false;
            }
        }

        public void Suck()
        {
            animator.enabled = true;
            soundSource.PlaySound();
            pony.DragEnabled = false;
            pony.SetMood(Mood.Good);
            toughness++;
            // The sprite stops changing after index 3; any tick before the animation ends still
            // raises toughness.
            if (toughness < 4)
            {
                spriteRenderer.sprite = Sprites[toughness];
                // Feeds the pony once, on the tick that reaches 3.
                if (toughness == 3)
                    pony.Feed(foodDescription.Value, false);
            }
        }

        public void StopSuck()
        {
            if (pony != null && sucking)
            {
                animator.enabled = false;
                pony.StopSuck(transform);
                nextSuckTimer.Looped = false;
                nextSuckTimer.EndNoEvent();
                sucking = false;
                PlayItemsManager.Instance.Remove(this);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Turns the animator off; the bottle is finished only when toughness is exactly 3.
        /// </summary>
        public void EndOfAnimation()
        {
            animator.enabled = false;
            if (toughness == 3)
            {
                StopSuck();
            }
        }

        public override void OnTriggerEnter2D(Collider2D collision)
        {
            // The base toy's trigger handling runs only while the bottle is not being sucked.
            if (!sucking)
                base.OnTriggerEnter2D(collision);
        }

        public override void OnTriggerExit2D(Collider2D collision)
        {
            if (!sucking)
                base.OnTriggerExit2D(collision);
        }

    }
}
