/*
 * Lets an item be flushed. It tracks an overlapping Toilet-tagged collider, and only while one is
 * set, TryToWash plays the toilet's sound, drops the item from the scene's saved items and
 * destroys it.
 */
using Ponies;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Audio;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class WashingInToilet : MonoBehaviour
	{
		private Transform toilet;

		public virtual void OnTriggerEnter2D(Collider2D collision)
		{
			if (collision.tag == "Toilet")
			{
				toilet = collision.transform;
			}
		}

		public virtual void OnTriggerExit2D(Collider2D collision)
		{
			if (collision.tag == "Toilet")
			{
				toilet = null;
			}
		}

		public void TryToWash()
		{
			if(toilet != null)
			{
				toilet.GetComponentInChildren<SoundSource>().PlaySound();
				PlayItemsManager.Instance.Remove(GetComponent<PlayItem>());
				Destroy(gameObject);
			}
		}
	}
}
