/*
 * A nipple toy that a pony can suck. StartSuck pins it to the pony's mouth as a kinematic trigger
 * and starts a looped one-second timer. Each time the timer ends, Suck animates the toy, plays a
 * random sound and sets the pony's mood to good. StopSuck releases the toy and stops the timer.
 * While sucking, LateUpdate keeps the toy on the mouth and disables dragging of the pony, and the
 * trigger overrides keep the pony reference from changing.
 */
using Ponies;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Nipple : Toy, ISuckable
	{
		public SoundBundle nippleSoundBundle;
		private SoundSource soundSource;

		private UnityEventTimer nextSuckTimer = new UnityEventTimer();
		private Animator animator;

		private bool sucking;
		private Transform mouth;

		void Awake()
		{
			animator = GetComponent<Animator>();
			sucking = false;
		}

		public override void Start()
		{
			base.Start();

			soundSource = GetComponent<SoundSource>();
			nextSuckTimer.TimeLimit = 1.0f;
			nextSuckTimer.EndedEvent.AddListener(Suck);
		}

		void Update()
		{
			nextSuckTimer.Update(Time.deltaTime);
		}

		public override void Activate()
		{
			pony.StartSuck(transform);
			nextSuckTimer.Looped = true;
			nextSuckTimer.Start();
		}

		public void StartSuck()
		{
			// Only an idle pony that is not already sucking can start; a second call while
			// attached does nothing.
			if (pony != null && pony.ponyData.state == State.Idle && sucking == false)
			{
				if (pony.Sucking == true)
				{
					return;
				}

				mouth = pony.GetComponentInChildren<Mouth>().transform;
				GetComponent<Collider2D>().isTrigger = true;
				rigidBody.isKinematic = true;
				rigidBody.velocity = Vector2.zero;
				rigidBody.angularVelocity = 0;
				Activate();
				sucking = true;
				// Sorts just under or just over the pony depending on its depth, instead of the
				// 800 used when the toy is free.
				GetComponent<SpriteRenderer>().sortingOrder = (pony.Position.z > 5) ? 599 : 601;
			}
		}

		public void StopSuck()
		{
			if (pony != null && sucking == true)
			{
				DisableAnimator();
				transform.localScale = new Vector3(1, 1, 1);
				pony.StopSuck(transform);
				transform.position = new Vector3(transform.position.x, transform.position.y, PonyConstants.PlayLayerZ);
				nextSuckTimer.Looped = false;
				// Stops the timer without firing Suck, so no further sound plays after release.
				nextSuckTimer.EndNoEvent();
				sucking = false;
				GetComponent<SpriteRenderer>().sortingOrder = 800;
			}
		}

		public void LateUpdate()
		{
			if (sucking == true)
			{
				if (pony.DragEnabled == true)
				{
					pony.DragEnabled = false;
				}

				Vector3 mouthPos = mouth.transform.position;
				// Runs after Update so the toy follows the mouth's final pose, nudged 0.01 toward
				// negative z.
				mouthPos.z -= 0.01f;
				transform.position = mouthPos;
				transform.rotation = mouth.transform.rotation;
			}
		}

		public void Suck()
		{
			animator.enabled = true;
			soundSource.SoundClip = nippleSoundBundle.GetRandomSound();
			soundSource.PlaySound();
			pony.SetMood(Mood.Good);
		}

		public void DisableAnimator()
		{
			animator.enabled = false;
		}

		override public void OnTriggerEnter2D(Collider2D collision)
		{
			if(!sucking)
			{
				base.OnTriggerEnter2D(collision);
			}
		}

		override public void OnTriggerExit2D(Collider2D collision)
		{
			if(!sucking)
			{
				base.OnTriggerExit2D(collision);
			}
		}
	}
}
