using Assets.Scripts.Pony.Appearance;
using Ponies;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Ponies
{
	/// <summary>
	/// One pony's portrait in the HUD row. Its face follows the pony's mood, sleep or death, an icon
	/// shows while the pony is in another location, and its Toggle shows the pony's needs in
	/// PonyHud. From here the player also talks to the pony and edits its appearance.
	/// </summary>
	public class PonyPortrait : MonoBehaviour
	{
		public global::Ponies.Pony Pony { get; set; }
		public PonyHud PonyHud { get; set; }

		// One face per mood, in Mood order: Crying, Sad, Normal, Good, Laughing
		public GameObject[] MoodFaces;
		public GameObject SleepFace;
		public GameObject DeathFace;

		// Parts of every face, coloured as the pony's body, eyes and hair
		public Image[] BodyImages;
		public Image[] EyesImages;
		public Image[] HairImages;

		public GameObject LocationIcon;

		private Toggle toggle;

		public void Awake()
		{
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnToggleValueChanged);
		}

		private void OnToggleValueChanged(bool isOn)
		{
			if (isOn)
			{
				PonyHud.UpdateValues(Pony.ponyData);
				PonyHud.Lerper.Increase();
			}
			else
			{
				PonyHud.Lerper.Decrease();
			}
		}

		public void SetFacesColors()
		{
			foreach (var image in BodyImages)
				image.color = Pony.ponyData.BodyColor;
			foreach (var image in EyesImages)
				image.color = Pony.ponyData.EyesColor;
			foreach (var image in HairImages)
				image.color = Pony.ponyData.HairColor;
		}

		/// <summary>
		/// Death and sleep show their own faces; otherwise the face of the current mood.
		/// </summary>
		public void EnableFace()
		{
			GameObject face;
			if (Pony.ponyData.state == State.Death)
				face = DeathFace;
			else if (Pony.ponyData.state == State.Sleep)
				face = SleepFace;
			else
				face = MoodFaces[(int)Pony.ponyData.mood];

			foreach (var moodFace in MoodFaces)
				moodFace.SetActive(moodFace == face);
			SleepFace.SetActive(SleepFace == face);
			DeathFace.SetActive(DeathFace == face);
		}

		public void UpdateLocationIcon()
		{
			LocationIcon.SetActive(Pony.ponyData.Location != SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// Only the selected portrait refreshes the HUD, which shows one pony at a time.
		/// </summary>
		public void UpdateHudValues()
		{
			if (toggle.isOn)
				PonyHud.UpdateValues(Pony.ponyData);
		}

		/// <summary>
		/// For the portrait's talk button: opens the dialog with an awake pony in this location.
		/// </summary>
		public void OpenDialog()
		{
			if (Pony.ponyData.state == State.Idle && Pony.EnableBody)
				PonyDialogWindowUI.instance.StartDialog(Pony);
		}

		/// <summary>
		/// For the portrait's edit button: opens the appearance editor for a living pony in this
		/// location.
		/// </summary>
		public void OpenAppearanceEditor()
		{
			if (Pony.ponyData.state != State.Death && Pony.EnableBody)
				PonyAppereanceEditor.Instance.Begin(Pony);
		}
	}
}
