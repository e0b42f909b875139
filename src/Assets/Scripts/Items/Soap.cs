/*
 * A bar of soap that shrinks with use, starting at BubbleSize units. Each knock against a pony
 * that is not yet fully soaped adds one bubble stack and uses up one unit. The size is saved as
 * Toughness; when it reaches zero, the bar is removed from the save and destroyed.
 */
using Ponies;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Save.Data;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Soap : Toy
	{
		private float previousVelocity;
		private UnityEventTimer nextPlayTimer = new UnityEventTimer();

		private SoundSource soundSource;

		private Vector3 beginScale;

		private int SoapSize { get; set; }

		public void Awake()
		{
			// Sets the full default size. When PlayItemsManager restores the bar, Data is set
			// after Awake, which overrides this value before Start.
			SoapSize = BubbleContainer.BubbleSize;
		}

		public override void Start()
		{
			base.Start();

			soundSource = GetComponent<SoundSource>();

			nextPlayTimer.Looped = false;
			nextPlayTimer.TimeLimit = 0.5f;

			beginScale = transform.localScale;
			if (SoapSize != BubbleContainer.BubbleSize)
			{
				// Scale is 0.55 plus half the remaining fraction: 3 of 4 units gives 0.925, and 1
				// gives 0.675.
				transform.localScale = beginScale * (((float)SoapSize / BubbleContainer.BubbleSize) * 0.5f + 0.55f);
			}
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
				if (pony != null && pony.BubbleContainer.IsSoapedMax == false)
				{
					soundSource.PlaySound();
					pony.BubbleContainer.Inc();

					--SoapSize;
					if (SoapSize > 0)
					{
						transform.localScale = beginScale * (((float)SoapSize / BubbleContainer.BubbleSize) * 0.5f + 0.55f);
						((PlayItemsData.FoodData)Data).Toughness = SoapSize;
					}
					else
					{
						// Ends the grab pointer's current drag before the bar is removed and
						// destroyed.
						GrabPointer.Instance.DraggableObject.End();
						PlayItemsManager.Instance.Remove(this);
						Destroy(gameObject);
					}
				}
				nextPlayTimer.Start();
			}
		}

		override protected void OnDataSet()
		{
			transform.position = Data.Position;
			SoapSize = ((PlayItemsData.FoodData)Data).Toughness;
		}

		override protected PlayItemsData.PlayItemData InstantiateData()
		{
			return new PlayItemsData.FoodData()
			{
				Name = Name,
				Position = transform.position,
				Toughness = SoapSize
			};
		}
	}
}
