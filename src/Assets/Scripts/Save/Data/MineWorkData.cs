/*
 * Saved mining progress: current ore hardness and the index of the current pick type.
 */
using System;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class MineWorkData : IData
	{
        public int CurrentOreHardness;

        public int CurrentPickTypeIndex;
	}
}
