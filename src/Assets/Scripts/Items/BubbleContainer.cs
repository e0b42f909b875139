/*
 * Shows soap bubbles on a pony in stacks. Child sprites tagged Bubble are split into BubbleSize
 * equal slices; Inc reveals the next slice with random sprites, and Dec hides the last slice
 * shown. visibleBubbleStacks counts the revealed slices, from 0 up to BubbleSize.
 */
using Assets.Plugins.RichUnity.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Items
{
	public class BubbleContainer : MonoBehaviour
	{
		public SpriteBundle BubbleSprites;

		public List<SpriteRenderer> Bubbles;
		public static readonly int BubbleSize = 4;

		private int visibleBubbleStacks;

		public bool IsSoaped { get { return visibleBubbleStacks > 0; } }
		public bool IsSoapedMax { get { return visibleBubbleStacks == BubbleSize; } }

		/// <summary>
		/// Uses integer division, so 10 bubbles give 2 per stack and the last 2 are never shown.
		/// </summary>
		private int BubblesPerStack { get { return Bubbles.Count / BubbleSize; } }

		void Start()
		{
			Bubbles = new List<SpriteRenderer>();
			SpriteRenderer[] bubbles = GetComponentsInChildren<SpriteRenderer>(true);
			foreach (var bubble in bubbles)
			{
				if (bubble.tag == "Bubble")
				{
					Bubbles.Add(bubble);
				}
			}
		}

		private void Shuffle()
		{
			System.Random rnd = new System.Random();
			Bubbles = Bubbles.OrderBy(item => rnd.Next()).ToList();
		}

		public void Inc()
		{
			// Reshuffling only when no bubbles show varies which ones appear without moving any
			// already visible.
			if (IsSoaped == false)
			{
				Shuffle();
			}

			if (IsSoapedMax == false)
			{
				int from = visibleBubbleStacks * BubblesPerStack;
				int to = (visibleBubbleStacks + 1) * BubblesPerStack;
				for (int i = from; i < to; ++i)
				{
					Bubbles[i].gameObject.SetActive(true);
					Bubbles[i].sprite = BubbleSprites.GetRandomSprite();
				}
				++visibleBubbleStacks;
			}
		}

		public void Dec()
		{
			if (IsSoaped == true)
			{
				// Walks the top slice backwards; with 3 per stack and 2 stacks shown, it hides
				// indices 5 down to 3.
				int from = visibleBubbleStacks * BubblesPerStack - 1;
				int to = (visibleBubbleStacks - 1) * BubblesPerStack;
				for (int i = from; i >= to; --i)
				{
					Bubbles[i].gameObject.SetActive(false);
				}
				--visibleBubbleStacks;
			}
		}
	}
}
