/*
 * Brushes a pony clean. Knocks detected from speed changes play a sound only while a pony is
 * touching the brush, and may raise its hygiene while wiping off one bubble stack.
 */
using UnityEngine;
using Ponies;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Timers;

namespace Assets.Scripts.Items
{
	public class Brush : Toy
	{
		private float previousVelocity;
		private UnityEventTimer nextPlayTimer = new UnityEventTimer();

		private SoundSource soundSource;

		public override void Start()
		{
			base.Start();

			soundSource = GetComponent<SoundSource>();

			nextPlayTimer.Looped = false;
			nextPlayTimer.TimeLimit = 0.5f;
		}

		void FixedUpdate()
		{
			float newVelocity = rigidBody.velocity.magnitude;
			if (Mathf.Abs(previousVelocity - newVelocity) > 25f)
			{
				Activate();
			}

			previousVelocity = newVelocity;

			nextPlayTimer.Update(Time.deltaTime);
		}

		public override void Activate()
		{
			if (nextPlayTimer.TimerOn == false)
			{
				if(pony != null)
				{
					soundSource.PlaySound();
					// Soaped ponies clean more easily: the chance is 75% while any bubbles show
					// and 50% otherwise.
					float chance = pony.BubbleContainer.IsSoaped ? 0.75f : 0.5f;
					if (Random.value <= chance)
					{
						pony.AddProperty(pony.ponyData.Hygiene, 1);
						pony.BubbleContainer.Dec();
					}
				}

				// The cooldown starts even with no pony present, so any knock blocks further
				// knocks for 0.5 s.
				nextPlayTimer.Start();
			}
		}
	}
}
