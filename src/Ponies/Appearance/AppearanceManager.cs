/*
 * A persistent singleton holding the hairstyle, glasses, cutie mark and hat catalogs. List
 * positions are the indices that the editor and pony data store.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Plugins.RichUnity.Utils;
using Ponies;

namespace Ponies.Appearance
{
    public class AppearanceManager : ObjectSceneLimiter
    {
        public static AppearanceManager Instance = null;

        public List<Hairstyle> Hairstyles;
        public List<Glasses> Glasses;
        public List<CutieMark> CutieMarks;    
        public List<Hat> Hats;



        /// <summary>
        /// base.Awake runs first, then the first instance claims Instance and a different later one
        /// destroys its GameObject.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
            
            DontDestroyOnLoad(gameObject);
        }

    }
}
