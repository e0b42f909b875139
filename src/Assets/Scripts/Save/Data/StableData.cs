/*
 * Coin count, daily reward, ad, rating prompt and tutorial flags, saved separately from the game
 * data by StableDataLoader.
 */
using System;
using Assets.Plugins.RichUnity.Save.Data;

namespace Assets.Scripts.Save.Data
{
	[Serializable]
	public class StableData : IData
	{
        public int CurrentCoinNumber;

	    public bool AdDisabled;

	    public string DailyRewardDay;
	    public int LastDailyRewardIndex;

	    public bool RateUsDisabled;

        public bool TutorialShowed;
	}
}
