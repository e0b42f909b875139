/*
 * A tree swing: on every physics step the pony is pinned to this object's position and rotation,
 * while left and right buttons push the WheelBody. Each push hides its own button, may grant Fun
 * and a coin, and counts toward vomiting; FixedUpdate caps the speed and shows the button that
 * pushes against the current motion.
 */
using UnityEngine;
using Ponies;
using Assets.Scripts.Coins;

namespace Assets.Scripts.Pony.ObjectActions
{
    [RequireComponent(typeof(CoinSource))]
    public class TreeSwingAction : SitAction
    {
        public Rigidbody2D WheelBody;
        public InWorldButton SwingRightButton;
        public InWorldButton SwingLeftButton;

        int TimesForVomit;

        CoinSource coinSource;

        public override void Awake()
        {
            base.Awake();

            coinSource = GetComponent<CoinSource>();
        }

        protected override void OnDo()
        {
            base.OnDo();

            Pony.ApplyOutsideScale();

            TimesForVomit = UnityEngine.Random.Range(15, 25);

            SwingRightButton.gameObject.SetActive(true);
            SwingLeftButton.gameObject.SetActive(true);
        }

        public void SwingRight()
        {
            // Impulse of 10 units; FixedUpdate later clamps the speed to a magnitude of 20.
            WheelBody.AddForce(Vector3.right * 10, ForceMode2D.Impulse);
            SwingRightButton.gameObject.SetActive(false);

            OnSwingDone();
        }

        public void SwingLeft()
        {
            WheelBody.AddForce(-Vector3.right * 10, ForceMode2D.Impulse);
            SwingLeftButton.gameObject.SetActive(false);

            OnSwingDone();
        }

        private void OnSwingDone()
        {
            // 70% chance of a reward per push.
            if (UnityEngine.Random.value <= 0.7f)
            {
                Pony.AddProperty(Pony.ponyData.Fun, 1);

                if (Pony.ponyData.mood > Mood.Crying && PonyConstants.CoinDropRandom)
                {
                    coinSource.Spawn();
                }
            }

            // A start value of 15 reaches 0 after 15 pushes, so the 16th push vomits and the
            // countdown restarts.
            if(TimesForVomit == 0)
            {
                Pony.Vomit();
                TimesForVomit = UnityEngine.Random.Range(15, 25);
            }
            TimesForVomit--;
        }

        void FixedUpdate()
        {
            if (Done)
            {
                WheelBody.velocity = Vector3.ClampMagnitude(WheelBody.velocity, 20);
                Pony.Position = transform.position;
                Pony.Rotation = transform.rotation;

                // Moving right (x > 0) offers the left push, otherwise the right push; the other
                // button stays as it was.
                if (WheelBody.velocity.x > 0)
                    SwingLeftButton.gameObject.SetActive(true);
                else
                    SwingRightButton.gameObject.SetActive(true);
            }
        }

        protected override void OnUndo()
        {
            base.OnUndo();

            Pony.CancelOutsideScale();
            SwingRightButton.gameObject.SetActive(false);
            SwingLeftButton.gameObject.SetActive(false);
        }
    }
}
