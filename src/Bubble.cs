/*
 * Gives a bubble sprite a random look each time it is enabled.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Utils;

public class Bubble : MonoBehaviour
{
	public SpriteBundle BubbleSprites;

	private void OnEnable()
	{
		// The integer Range excludes its maximum, so every index falls inside the array.
		GetComponent<SpriteRenderer>().sprite = BubbleSprites.Sprites[Random.Range(0, BubbleSprites.Sprites.Length)];
	}
}
