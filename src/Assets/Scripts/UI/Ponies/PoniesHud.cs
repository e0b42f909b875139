/*
 * Builds the row of pony portraits, one per pony, centred on the container and joined in one
 * toggle group. Each portrait is linked both ways with its pony and shares the single PonyHud.
 * RebuildPortraits flags each pony to update its portrait location icon, destroys the old
 * portraits, hides the pony HUD and builds the row again.
 */
using Ponies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Ponies
{
	public class PoniesHud : MonoBehaviour
	{
		public static PoniesHud Instance;

		public GameObject PonyPortraitPrefab;
		public Transform PonyPortrainsTransform;
		public float PortraitsOffsetX;

		public PonyHud PonyHud;

		public void Awake()
		{
			Instance = this;
		}
		
		public void RebuildPortraits()
		{
			foreach (var pony in PoniesManager.Instance.Ponies)
				pony.UpdatePortraitLocationIcon = true;
			
			// Destroy takes effect at the end of the frame, so the old portraits are still
			// children while Start adds the new ones.
			foreach (Transform child in PonyPortrainsTransform)
				Destroy(child.gameObject);
			
			PonyHud.Lerper.Decrease();
			Start();
		}

		public void Start()
		{
			var toggleGroup = PonyPortrainsTransform.gameObject.GetComponent<ToggleGroup>();
			var ponies = PoniesManager.Instance.Ponies;

			float leftOffset;
			// The start x centres the row on 0. With 4 ponies and an offset of 100 it is (2 - 1) *
			// -100 - 50 = -150, giving -150, -50, 50 and 150. With 3 ponies it is 1 * -100 = -100,
			// giving -100, 0 and 100.
			if (ponies.Count % 2 == 0)
				leftOffset = (ponies.Count / 2 - 1) * -PortraitsOffsetX - PortraitsOffsetX / 2;
			else
				leftOffset = (ponies.Count / 2) * -PortraitsOffsetX;
			
			for (var i = 0; i < ponies.Count; i++)
			{
				var pony = ponies[i];
				var portrainObj = Instantiate(PonyPortraitPrefab.gameObject, PonyPortrainsTransform);
				var ponyPortrait = portrainObj.GetComponentInChildren<PonyPortrait>();
				
				ponyPortrait.Pony = pony;
				pony.PonyPortrate = ponyPortrait;
				ponyPortrait.PonyHud = PonyHud;
				
				ponyPortrait.SetFacesColors();
				ponyPortrait.EnableFace();

				var position = portrainObj.transform.localPosition;
				position.x = leftOffset;
				portrainObj.transform.localPosition = position;
				leftOffset += PortraitsOffsetX;

				var toggle = ponyPortrait.GetComponent<Toggle>();
				toggle.group = toggleGroup;
			}
		}
	}
}
