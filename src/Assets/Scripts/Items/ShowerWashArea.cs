/*
 * Washes one pony at a time under the shower. The first pony overlapping the area starts a looped
 * timer; each time the timer ends, the pony gains hygiene, loses a bubble stack, and a new random
 * duration is drawn.
 */
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class ShowerWashArea : MonoBehaviour
	{
		public UnityEventTimer WashTimer;

		private Ponies.Pony pony = null;

		private float BeginWashTime = 3f;
		private float EndWashTime = 5f;

		public void Start()
		{
			WashTimer.EndedEvent.AddListener(OnWashTimerEnded);
			WashTimer.Looped = true;
		}

		private void OnWashTimerEnded()
		{
			if(pony != null)
			{
				pony.AddProperty(pony.ponyData.Hygiene, 1);
				pony.BubbleContainer.Dec();
				WashTimer.TimeLimit = NewTimeLimit();
			}
		}

		/// <summary>
		/// Using Stay rather than Enter lets a pony that is still inside be taken again on the next
		/// physics step after focus is cleared.
		/// </summary>
		private void OnTriggerStay2D(Collider2D other)
		{
			if (pony == null)
			{
				if (other.tag == "Pony")
				{
					pony = other.gameObject.transform.parent.GetComponent<Ponies.Pony>();
					WashTimer.TimeLimit = NewTimeLimit();
					WashTimer.Start();
				}
			}
		}

		private float NewTimeLimit()
		{
			// Without soap a wash takes 3 to 5 s; a soaped pony takes 1.5 to 2.5 s.
			return pony.BubbleContainer.IsSoaped ? Random.Range(BeginWashTime / 2, EndWashTime / 2) : Random.Range(BeginWashTime, EndWashTime);
		}

		public void Update()
		{
			if(pony != null)
			{
				WashTimer.Update(Time.deltaTime);
			}
		}

		public void ClearFocus()
		{
			pony = null;
			WashTimer.EndNoEvent();
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (other.gameObject.tag == "Pony")
			{
				ClearFocus();
			}
		}
	}
}
