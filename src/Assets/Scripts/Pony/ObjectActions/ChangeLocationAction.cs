/*
 * Moves a pony to the named location as soon as it is placed on this object, queues it for
 * spawning there, releases it at once and plays an optional sound.
 */
using UnityEngine;
using Ponies;
using Assets.Plugins.RichUnity.Audio;

namespace Assets.Scripts.Pony.ObjectActions
{
    public class ChangeLocationAction : ObjectAction
    {
        public string LocationName;
        public SoundSource ChangeLocationSoundSource;

        protected override void OnDo()
        {
            Pony.ChangeLocation(LocationName);
            Pony.CheckLocation();
            PoniesManager.Instance.AddToSpawnQueue(Pony);
            Undo();

            if (ChangeLocationSoundSource != null)
            {
                ChangeLocationSoundSource.PlaySound();
            }
        }
        protected override void OnUndo()
        {

        }
    }
}
