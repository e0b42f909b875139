/*
 * Turns hard knocks on a physics toy into play. A sudden speed change fires Activate, which plays
 * a sound and, if a pony is touching the toy, may raise that pony's fun, then blocks further plays
 * for half a second.
 */
using Ponies;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Beanbag : Toy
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
			// A change above 25 in one physics step counts as a knock, for example speed 30
			// dropping to 3.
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
				if(pony != null && Random.value <= 0.5f)
				{
					pony.AddProperty(pony.ponyData.Fun, 1);
				}

				soundSource.PlaySound();
				nextPlayTimer.Start();
			}
		}
	}
}
