/*
 * Saved scene name, which defaults to HomeScene, and the camera x position.
 */
using System;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class SceneData : IData
	{
		public string SceneName = "HomeScene";
        public float CameraPositionX;
	}
}
