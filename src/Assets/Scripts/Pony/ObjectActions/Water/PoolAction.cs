/*
 * A pool: besides washing every 5 to 10 seconds, it runs a looping fun timer with a random 5–9
 * second period that raises Fun, plays the sound source, may drop a coin when mood is above Sad
 * and bursts particles. The pony gets the outside scale while it is in the pool.
 */
using UnityEngine;
using Ponies;
using Assets.Plugins.RichUnity.Timers;
using UnityEngine.Events;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions.Water
{
    public class PoolAction : WaterAction
    {
        CoinSource coinSource;

        UnityEventTimer upFunTimer = new UnityEventTimer();

        public override void Awake()
        {
            base.Awake();

            BaseWashTime = 5;
            EndWashTime = 10;

            coinSource = GetComponent<CoinSource>();

            upFunTimer.EndedEvent.AddListener(UpFun);
        }

        private void UpFun()
        {
            Pony.AddProperty(Pony.ponyData.Fun, 1);
            upFunTimer.TimeLimit = UnityEngine.Random.Range(5f, 9f);

            SoundSource.PlaySound();

            if (Pony.ponyData.mood > Mood.Sad && PonyConstants.CoinDropRandom)
            {
                coinSource.Spawn();
            }

            BurstPS.Burst();
        }

        protected override void Update()
        {
            // Calling the base keeps the wash timer running alongside the fun timer.
            base.Update();

            upFunTimer.Update(Time.deltaTime);
        }

        protected override void OnDo()
        {
            base.OnDo();

            Pony.ApplyOutsideScale();

            upFunTimer.TimeLimit = UnityEngine.Random.Range(5f, 9f);
            upFunTimer.Looped = true;
            upFunTimer.Start();

        }

        protected override void OnUndo()
        {
            base.OnUndo();

            Pony.CancelOutsideScale();

            // Looping is cleared before ending so UpFun no longer fires once the pony leaves.
            upFunTimer.Looped = false;
            upFunTimer.EndNoEvent();
        }
    }
}
