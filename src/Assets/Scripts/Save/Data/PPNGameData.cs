/*
 * Root of the saved game state, serialized as one object by PPNGameDataLoader. The constructor
 * creates every section, so a fresh game starts with empty, non-null data; DayTime is stored
 * alongside the sections.
 */
using System;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class PPNGameData : IData
	{
	    public MineWorkData MineWorkData;
	    public RoomsData RoomsData;
        public PoniesData PoniesData;
	    public FurnitureData FurnitureData;
	    public InventoryData InventoryData;
        public SceneData SceneData;
        public PlayItemsData PlayItemsData;

	    public float DayTime;

	    public PPNGameData()
	    {
	        MineWorkData = new MineWorkData();
	        RoomsData = new RoomsData();
	        PoniesData = new PoniesData();
	        FurnitureData = new FurnitureData();
	        InventoryData = new InventoryData();
	        SceneData = new SceneData();
	        PlayItemsData = new PlayItemsData();
	    }
	}
}
