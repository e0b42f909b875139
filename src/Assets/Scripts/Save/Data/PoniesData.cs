/*
 * Saved list of ponies, created empty so a new save holds no ponies.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class PoniesData : IData
	{
	    public List<Ponies.PonyData> Ponies;

        public PoniesData()
	    {
	        Ponies = new List<Ponies.PonyData>();
	    }
    }
}
