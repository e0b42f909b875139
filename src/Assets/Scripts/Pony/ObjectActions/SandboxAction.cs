/*
 * While a pony sits in the sandbox, a looping timer with a random 5–9 second period raises Fun by
 * 1 on each tick, plays a sound, may drop a coin if mood is above Sad, may lower Hygiene and
 * bursts particles. OnDo and OnUndo switch the pony's outside scale on and off and start the timer
 * or stop it without firing it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.ParticleSystems;
using UnityEngine.Events;
using Ponies;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions
{
    [RequireComponent(typeof(CoinSource))]
    public class SandboxAction : SitAction
    {
        UnityEventTimer upFunTimer = new UnityEventTimer();

        SoundSource soundSource;
        CoinSource coinSource;

        public BurstPS BurstPS;

        public override void Awake()
        {
            base.Awake();

            upFunTimer.EndedEvent.AddListener(UpFun);

            soundSource = GetComponent<SoundSource>();
            coinSource = GetComponent<CoinSource>();
        }

        private void UpFun()
        {
            Pony.AddProperty(Pony.ponyData.Fun, 1);
            // Rerolled on every tick so the intervals between rewards vary.
            upFunTimer.TimeLimit = UnityEngine.Random.Range(5f, 9f);

            soundSource.PlaySound();

            if (Pony.ponyData.mood > Mood.Sad && PonyConstants.CoinDropRandom)
            {
                coinSource.Spawn();
            }

            if (PonyConstants.HealthIncreaseRandom)
            {
                Pony.AddProperty(Pony.ponyData.Hygiene, -1);
            }


            BurstPS.Burst();
        }

        void Update()
        {
            upFunTimer.Update(Time.deltaTime);
        }

        protected override void OnDo()
        {
            base.OnDo();

            Pony.ApplyOutsideScale();

            upFunTimer.TimeLimit = UnityEngine.Random.Range(5f, 9f);
            upFunTimer.Looped = true;
            upFunTimer.Start();

            soundSource.PlaySound();

            BurstPS.Burst();
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            Pony.CancelOutsideScale();

            // Looping is turned off before ending so the timer does not restart and fire UpFun
            // after the pony has left.
            upFunTimer.Looped = false;
            upFunTimer.EndNoEvent();

            BurstPS.Burst();
        }
    } 
}
