/*
 * A dirtying toy. A speed change above 20 in one physics step plays a sound when a pony touches
 * it, and half of those plays lower the pony's hygiene. A 0.3 s cooldown follows each knock.
 */
using Ponies;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Shit : Toy
	{
		private float previousVelocity;
		private UnityEventTimer nextPlayTimer = new UnityEventTimer();

		private SoundSource soundSource;

		public override void Start()
		{
			base.Start();

			soundSource = GetComponent<SoundSource>();

			nextPlayTimer.Looped = false;
			nextPlayTimer.TimeLimit = 0.3f;
		}

		void FixedUpdate()
		{
			float newVelocity = rigidBody.velocity.magnitude;
			if (Mathf.Abs(previousVelocity - newVelocity) > 20f)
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
					if (Random.value <= 0.5f)
					{
						pony.AddProperty(pony.ponyData.Hygiene, -1);
					}
				}
				// The cooldown starts even when no pony is present.
				nextPlayTimer.Start();
			}
		}
	}
}
