/*
 * Animates a pony's eyes through three timers ticked in Update: a random glance, a blink and a
 * tear spawner. Eyelid sprites come from the current State, which is set from rest or by Close.
 * StartSleep, Die and the cry methods pause, remove or resume those timers rather than acting
 * every frame. LookAtNow and the glance timer share timerIsLocked, so a held gaze overrides random
 * glances.
 */
using System.Collections;
using UnityEngine;

namespace Ponies.Appearance
{
    public class Eyes : MonoBehaviour
    {
        public enum State { Closed, HalfClosed, OneFourthClosed, Opened };
        
        public Assets.Plugins.RichUnity.Utils.SpriteBundle eyeLidsBundle;

        private new Animator animator;
        private Assets.Plugins.RichUnity.Spawners.ObjectPool.ObjectPool pool;

        public State state = State.Opened;
        private Assets.Plugins.RichUnity.Timers.UnityEventTimersBundle<string> eventTimersBundle = new Assets.Plugins.RichUnity.Timers.UnityEventTimersBundle<string>();

        public Transform[] Eyeballs = new Transform[2];
        public SpriteRenderer[] Eyelids = new SpriteRenderer[2];

        private bool timerIsLocked = false;

        void Awake()
        {
            animator = GetComponent<Animator>();
            pool = GetComponentInParent<Assets.Plugins.RichUnity.Spawners.ObjectPool.ObjectPool>();
            InstantiateBasicTimers();
        }


        void InstantiateBasicTimers()
        {
            // Each tick glances at a random point inside an ellipse of half-widths 0.145 by 0.175,
            // or back to centre with 30% odds. It then picks the next wait with the int overload
            // of Random.Range, so 1, 2 or 3 seconds. Clearing timerIsLocked after the check means
            // a lock skips only one tick.
            eventTimersBundle.InstantiateTimer("EyesMoving", true, 3, true, () =>
            {
                if (!timerIsLocked)
                {
                    var pos = Random.insideUnitCircle;
                    pos.x *= 145f / 1000;
                    pos.y *= 175f / 1000;
                    pos = Random.value > 0.3f ? pos : Vector2.zero;
                    StartCoroutine(LookAt(pos));

                    eventTimersBundle["EyesMoving"].TimeLimit = Random.Range(1, 4);
                }
                timerIsLocked = false;
            });
            eventTimersBundle.InstantiateTimer("EyesBlinking", true, 5, true, () =>
            {
                animator.enabled = true;
                // Starts the clip at a point that depends on how closed the lids already are:
                // Opened (3) gives 1 - 4/4 = 0, HalfClosed (1) gives 1 - 2/4 = 0.5. The next blink
                // waits 3 to 7 whole seconds.
                animator.Play("Blink", 0, 1.0f - (((int)state + 1) /4f));
                eventTimersBundle["EyesBlinking"].TimeLimit = Random.Range(3, 8);
            });

            // Captured by the tear lambda and flipped every tick: at 1 the tear starts at
            // Eyeballs[1] and is pushed right, at -1 it starts at Eyeballs[0] and is pushed left,
            // each with upward impulse 2. It flips even when the pool returns nothing.
            int coef = 1;
            eventTimersBundle.InstantiateTimer("SpawnTear", true, 0.2f, false, () =>
            {
                var tear = pool.Spawn();
                if (tear != null)
                {
                    tear.transform.position = Eyeballs[coef < 0 ? 0 : coef].transform.position;
                    tear.GetComponent<Rigidbody2D>().AddForce(new Vector2(2 * coef, 2), ForceMode2D.Impulse);
                }
                coef *= -1;
            });


        }

        

        void SetEyelidsByState()
        {
            // Disabling the animator keeps it from overwriting the chosen sprite; the blink timer
            // turns it back on.
            animator.enabled = false;
            foreach (var eyeLid in Eyelids)
            {
                eyeLid.sprite = eyeLidsBundle.Sprites[(int)state];
            }
        }

        public void SetStateByRest(Assets.Plugins.RichUnity.Properties.Property restProperty)
        {
            // Multiplying by 1.0f makes this a float division: 5 of 10 gives 0.5, so
            // OneFourthClosed. Rest never closes the eyes fully; only Close does.
            float restRatio = (int)restProperty * 1.0f / restProperty.MaxValue;
            if (restRatio >= 0.6)
                state = State.Opened;
            else
            if (restRatio >= 0.3)
                state = State.OneFourthClosed;
            else
                state = State.HalfClosed;
            SetEyelidsByState();
        }

        void Update()
        {
            eventTimersBundle.UpdateTimers(Time.deltaTime);
        }

        public IEnumerator LookAt(Vector2 pos)
        {
            const float givenTime = 0.5f;
            float elapsedTime = 0.0f;
            Vector3 pp = Eyeballs[0].localPosition;
            while (elapsedTime < givenTime)
            {
                foreach (var eye in Eyeballs)
                {
                    // The factor rises from 0 toward 1 over 0.5 seconds and each frame starts from
                    // the eye's current position, so the motion speeds up and ends near pos.
                    eye.localPosition = Vector2.Lerp(eye.localPosition, pos, (elapsedTime / givenTime));
                }
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

        public void LookAtNow(Vector2 pos)
        {
            // Makes the glance timer skip its next random move; calling this every frame keeps the
            // gaze held.
            timerIsLocked = true;
            pos = pos.normalized;
            pos.x *= 145f / 1000;
            pos.y *= 175f / 1000;
            foreach (var eye in Eyeballs)
            {
                eye.localPosition = Vector2.Lerp(eye.localPosition, pos, (6f * Time.deltaTime));
            }
        }

        public void StartCry()
        {
            eventTimersBundle.ResumeTimer("SpawnTear");
        }

        public void StopCry()
        {
            eventTimersBundle.PauseTimer("SpawnTear");
        }

        public void StartSleep()
        {
            Close();
            eventTimersBundle.PauseTimer("EyesMoving");
            eventTimersBundle.PauseTimer("EyesBlinking");
        }
        public void StopSleep()
        {
            eventTimersBundle.ResumeTimer("EyesMoving");
            eventTimersBundle.ResumeTimer("EyesBlinking");
        }
        void Close()
        {
            state = State.Closed;
            SetEyelidsByState();
        }
        public void Die()
        {
            Close();
            eventTimersBundle.RemoveAll();
        }

        public void Bury()
        {
            foreach (var eye in Eyeballs)
            {
                eye.gameObject.SetActive(false);
            }
        }

    }
}
