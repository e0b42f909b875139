/*
 * Forwards scene changes to the persistent LocationChangeManager, so objects in any scene can
 * start one by scene name.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.LocationChange
{
	public class LocationChangeProxy : MonoBehaviour
	{
		public void ChangeLocation(string sceneName)
		{
			LocationChangeManager.Instance.BeginChangeLocation(sceneName);
		}

		public void ChangeLocationNoSave(string sceneName)
		{
			LocationChangeManager.Instance.BeginChangeLocationNoSave(sceneName);
		}
	}
}
