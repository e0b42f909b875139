/*
 * A falling blob. On trigger contact it stops its physics, starts its animation, turns to face the
 * wall it hit and plays a sound. OnBreakEnd then replaces it with a saved PlayableVomit item at
 * the same spot.
 */
using Ponies;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class Vomit : MonoBehaviour
	{
		public PlayItem PlayableVomit;

		private Animator animator;
		private SoundSource soundSource;

		private Rigidbody2D rBody2d;

		private void Awake()
		{
			rBody2d = GetComponent<Rigidbody2D>();
			animator = GetComponent<Animator>();
			soundSource = GetComponent<SoundSource>();
		}

		void OnTriggerEnter2D(Collider2D collider)
		{
			rBody2d.simulated = false;
			animator.enabled = true;

			float zRot;
			// Needs the hit collider to have a parent; only a parent named like WallLeft turns the
			// blob 180 degrees.
			if (collider.transform.parent.name.Contains("WallLeft"))
			{
				zRot = 180;
			}
			else if (collider.transform.parent.name.Contains("WallRight"))
			{
				zRot = 0;
			}
			else
			{
				zRot = 0;
			}
			transform.rotation = Quaternion.Euler(0, 0, zRot);
			soundSource.PlaySound();
		}

		public void OnBreakEnd()
		{
			var item = Instantiate(PlayableVomit);
			item.transform.position = transform.position;
			item.transform.localRotation = transform.localRotation;
			PlayItemsManager.Instance.AddPlayItem(item);
			Destroy(gameObject);
		}
	}
}
