/*
 * A trampoline: seating a pony shows a jump button, and each jump launches the pony upward while
 * this object's BoxCollider2D trigger is off, then turns the trigger back on 0.5 seconds later.
 * When the pony's torso lands back in the trigger, the pony is seated again and can jump again.
 * Jumps may raise Fun and drop coins, and a countdown makes the pony vomit after a random number
 * of jumps.
 */
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.ParticleSystems;
using UnityEngine.Events;
using Ponies;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions
{
    [RequireComponent(typeof(SoundSource))]
    [RequireComponent(typeof(CoinSource))]
    public class TrampolineAction : SitAction
    {
        UnityEventTimer enableTriggerTimer = new UnityEventTimer();

        /// <summary>
        /// True while the pony rests on the trampoline and may jump; cleared on each jump and set
        /// again on landing.
        /// </summary>
        bool isSitting;

        SoundSource soundSource;
        CoinSource coinSource;
        Vector3 upVector;

        public InWorldButton JumpButton;
        int TimesForVomit;

        public BurstPS StarPS;

        public override void Awake()
        {
            base.Awake();

            soundSource = GetComponent<SoundSource>();
            coinSource = GetComponent<CoinSource>();

            upVector = Vector3.up;

            enableTriggerTimer.Looped = false;
            enableTriggerTimer.TimeLimit = 0.5f;
            enableTriggerTimer.EndedEvent.AddListener(() => GetComponent<BoxCollider2D>().enabled = true);

            JumpButton.OnClickEvent.AddListener(Jump);
        }

        void Jump()
        {
            if (Pony.ponyData.state == State.Death)
                return;

            if (isSitting)
            {
                soundSource.PlaySound();

                Pony.ApplyTrampolineConstraints(true);
                Pony.TrampolineJump(upVector);
              
                if (UnityEngine.Random.value <= 0.6f)
                {
                    Pony.AddProperty(Pony.ponyData.Fun, 1);

                    if (Pony.ponyData.mood > Mood.Crying && PonyConstants.CoinDropRandom)
                    {
                        coinSource.Spawn();
                    }
                }

                // Example: a countdown of 15 reaches 0 after 15 jumps, so the 16th jump vomits;
                // after a reset to M, the next vomit comes M jumps later.
                if (TimesForVomit == 0)
                {
                    Pony.Vomit();
                    TimesForVomit = UnityEngine.Random.Range(15, 25);
                }
                TimesForVomit--;

                StarPS.Burst();
                enableTriggerTimer.Start();
            }

            isSitting = false;
            Pony.DragEnabled = false;
        }

        void Update()
        {
            enableTriggerTimer.Update(Time.deltaTime);
        }

        protected override void OnDo()
        {
            base.OnDo();

            Pony.ApplyOutsideScale();
         
            TimesForVomit = UnityEngine.Random.Range(15, 25);

            isSitting = true;

            JumpButton.gameObject.SetActive(true);
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            Pony.CancelOutsideScale();
            if(Pony.ponyData.state != State.Death)
                Pony.ApplyTrampolineConstraints(false);

            // Ending without the event keeps a pending timer from turning the collider back on
            // after the pony has left.
            enableTriggerTimer.EndNoEvent();

            JumpButton.gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.tag == "PonyTorso")
            {
                // base.OnDo is SitAction's, so landing seats the pony again without rescaling it
                // or resetting the vomit countdown.
                base.OnDo();
                isSitting = true;

                Pony.DragEnabled = true;

                // Turned off so the torso staying inside does not fire again; the timer started by
                // the next jump turns it back on.
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
}
