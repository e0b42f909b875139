/*
 * Base for water furniture: sitting starts a looping wash timer, and each tick adds 1 Hygiene,
 * decrements the pony's BubbleContainer, splashes and picks a new interval. Subclasses set
 * BaseWashTime and EndWashTime in Awake, and the interval is halved while the pony is soaped.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.Audio;
using UnityEngine.Events;
using Assets.Plugins.RichUnity.ParticleSystems;
using Ponies;

namespace Assets.Scripts.Pony.ObjectActions.Water
{
    [RequireComponent(typeof(SoundSource))]
    public class WaterAction : SitAction
    {        
        UnityEventTimer washTimer = new UnityEventTimer();

        public SoundBundle SpittleSounds;

        protected SoundSource SoundSource;

        public float BaseWashTime { get; set; }
        public float EndWashTime { get; set; }

        public BurstPS BurstPS;

        public override void Awake()
        {
            base.Awake();

            SoundSource = GetComponent<SoundSource>();
            washTimer.EndedEvent.AddListener(Wash);
        }

        protected virtual void Update()
        {
            washTimer.Update(Time.deltaTime);
        }

        protected override void OnDo()
        {
            base.OnDo();

            // Needs Pony already set, since the interval depends on the pony's soap state.
            washTimer.TimeLimit = NewTimeLimit();
            washTimer.Looped = true;
            washTimer.Start();

            SplashWater();
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            SplashWater();

            washTimer.Looped = false;
            washTimer.EndNoEvent();
        }

        protected virtual void Wash()
        {
            Pony.AddProperty(Pony.ponyData.Hygiene, 1);
            Pony.BubbleContainer.Dec();

            SplashWater();

            washTimer.TimeLimit = NewTimeLimit();
        }

        float NewTimeLimit()
        {
            // Example: with 3 and 5, an unsoaped pony waits 3–5 seconds and a soaped one 1.5–2.5
            // seconds.
            return Pony.BubbleContainer.IsSoaped ? Random.Range(BaseWashTime / 2, EndWashTime / 2) : Random.Range(BaseWashTime, EndWashTime);
        }

        protected void SplashWater()
        {
            // Each splash sets a random clip from SpittleSounds on the shared SoundSource, which
            // PoolAction also plays.
            SoundSource.SoundClip = SpittleSounds.GetRandomSound();
            SoundSource.PlaySound();
            BurstPS.Burst();
        }
    }
}
