/*
 * Declares a component with empty Start and Update methods, so it adds no behavior of its own.
 */
using Ponies;
using Ponies.Appearance;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

public class PlayableVomit : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{

	}
}
