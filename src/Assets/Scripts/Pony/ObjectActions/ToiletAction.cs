/*
 * A toilet seat: sitting starts a one-shot 4-second timer, and when it ends the pony poops and a
 * coroutine plays the flush sound about one second later. Getting up before the timer ends cancels
 * it, and no poop happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine.Events;
using Ponies;
using Assets.Plugins.RichUnity.Audio;

namespace Assets.Scripts.Pony.ObjectActions
{
    public class ToiletAction : SitAction
    {
        UnityEventTimer poopTimer = new UnityEventTimer();

        public SoundSource soundSource;

        public override void Awake()
        {
            base.Awake();

            poopTimer.Looped = false;
            poopTimer.TimeLimit = 4;
            poopTimer.EndedEvent.AddListener(PoopOnMe);
        }

        protected override void OnDo()
        {
            base.OnDo();

            poopTimer.Start();
        }

        void Update()
        {
            poopTimer.Update(Time.deltaTime);
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            poopTimer.EndNoEvent();
        }
        
        protected virtual void PoopOnMe()
        {
            Pony.PoopInToilet();
            // OnUndo does not stop this coroutine, so the sound still plays if the pony leaves
            // within that second.
            StartCoroutine(WashSoundCourutine());
        }

        IEnumerator WashSoundCourutine()
        {
            float TargetTime = 1;
            float time = 0;

            // Adds up scaled frame time, so the delay stretches if Time.timeScale is lowered.
            while (time < TargetTime)
            {
                time += Time.deltaTime;
                yield return null;
            }

            soundSource.PlaySound();
        }
    }
}
