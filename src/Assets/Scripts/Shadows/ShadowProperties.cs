using UnityEngine;

namespace Assets.Scripts.Shadows
{
	// Class which defines properties of shadow
	public class ShadowProperties : MonoBehaviour
	{
		/// <summary>
		/// The first instance is kept; later ones stay alive but are not registered.
		/// </summary>
		public static ShadowProperties Instance = null;

		// Min and max height of shadow points
		// Shadow points - corners of collider of the floor. 
		// Used to get dimensions of floor and will be reflected in shadow
		public float MinY;
		/// <summary>
		/// Shadow alpha interpolates over the MinY to MaxY range; equal values divide by zero.
		/// </summary>
		public float MaxY;

		private void Awake()
		{
			if (Instance == null)
				Instance = this;
		}
	}
}
