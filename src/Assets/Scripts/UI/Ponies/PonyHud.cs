/*
 * Holds the text fields of the pony status panel and writes a pony's six need values into them.
 * PoniesHud uses its Lerper to hide the panel.
 */
using Ponies;
using Assets.Plugins.RichUnity.Lerps;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Ponies
{
	public class PonyHud : MonoBehaviour
	{
		public Text HealthText;
		public Text SatietyText;
		public Text SleepText;
		public Text ToiletText;
		public Text HygieneText;
		public Text FunText;

		public Lerper Lerper { get; set; }
		public void Awake()
		{
			Lerper = GetComponent<Lerper>();
		}

		public void UpdateValues(PonyData ponyData)
		{
			HealthText.text = ponyData.Health.CurrentValue.ToString();
			SatietyText.text = ponyData.Satiety.CurrentValue.ToString();
			// The sleep field shows the Rest value.
			SleepText.text = ponyData.Rest.CurrentValue.ToString();
			ToiletText.text = ponyData.Toilet.CurrentValue.ToString();
			HygieneText.text = ponyData.Hygiene.CurrentValue.ToString();
			FunText.text = ponyData.Fun.CurrentValue.ToString();
		}
	}
}
