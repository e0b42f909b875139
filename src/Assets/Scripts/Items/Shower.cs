/*
 * Toggles a shower from an in-world button. It starts or stops the water and enables the collider
 * only while the water runs, so the two stay in step.
 */
using Ponies;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Shower : MonoBehaviour
	{
		public WaterSource WaterSource;
		public InWorldButton UseButton;
		public Collider2D Collider;

		public void Start()
		{
			UseButton.OnClickEvent.AddListener(OnUseButtonClick); 
		}

		private void OnUseButtonClick()
		{
			if(WaterSource.WaterOn == false)
			{
				WaterSource.StartWater();
				Collider.enabled = true;
			}
			else
			{
				WaterSource.EndWater();
				Collider.enabled = false;
			}
		}
	}
}
