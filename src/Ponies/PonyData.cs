/*
 * Saved record of one pet: name, age, race, state, position, looks, the six need values, mood and
 * accessory indices. Init readies every need and starts the grow timer; ZeroOut empties the needs
 * except Health.
 */
using Ponies;
using System;
using Assets.Plugins.RichUnity.Properties;
using Assets.Plugins.RichUnity.Save.Data;
using UnityEngine;

namespace Ponies
{
    [Serializable]
    public class PonyData
    {

        public string Name;
        public Age age;
        public Race race;
        public State state;
        public float TimeRemainingToGrow;
        public Vector2Data Position;
        public int HairstyleIndex;
        public string Location;

        public Property Health = new Property();
        public Property Rest = new Property();
        public Property Toilet = new Property();
        public Property Satiety = new Property();
        public Property Hygiene = new Property();
        public Property Fun = new Property();

        public Mood mood = Mood.Normal;

        public ColorData BodyColor = new ColorData();
        public ColorData EyesColor = new ColorData();
        public ColorData HairColor = new ColorData();

        /// <summary>
        /// Accessory indices start at -1, which no array slot can have.
        /// </summary>
        public int HatIndex = -1;
        public int GlassesIndex = -1;
        public int CutieMarkIndex = -1;

        /// <summary>
        /// Left out of the save, so a loaded pet always has InEgg false.
        /// </summary>
        [NonSerialized]
        public bool InEgg = false;

        public void Init()
        {
            Health.Init();
            Rest.Init();
            Toilet.Init();
            Satiety.Init();
            Hygiene.Init();
            Fun.Init();

            // A saved positive time is kept; zero or below restarts it at GrowingUpPeriod, 1500.
            TimeRemainingToGrow = TimeRemainingToGrow <= 0 ? PonyConstants.GrowingUpPeriod : TimeRemainingToGrow;
        }

        public void ZeroOut()
        {
            // Health is left untouched here.
            Rest.ZeroOut();
            Toilet.ZeroOut();
            Satiety.ZeroOut();
            Hygiene.ZeroOut();
            Fun.ZeroOut();
        }
    }
}
