/*
 * Animates pony wings and periodic flight. Two timers, advanced in Update, alternate flapping with
 * rest and, while CanFly holds, start and stop flights. FixedUpdate pushes the Head rigidbody up
 * during a flight. Setting IsFlying runs StartFly or StopFly, which switch the animator, and Body
 * uses CanFly, Die and BuryFly to control it.
 */
using Assets.Plugins.RichUnity.Timers;
using UnityEngine;

namespace Ponies.Appearance
{
    public class Wings : MonoBehaviour
    {
        public Body Body;
        public Rigidbody2D Head;

        private Animator animator;

        private UnityEventTimersBundle<string> wingsTimerBundle = new UnityEventTimersBundle<string>();

        public bool CanFly { get; set; }

        private bool isFlying;
        public bool IsFlying
        {
            get
            {
                return isFlying;
            }
            set
            {
                isFlying = value;
                // Every assignment runs StartFly or StopFly, even when the value does not change.
                if (isFlying)
                    StartFly();
                else
                    StopFly();
            }
        }

        private float flyingForce;

        void Awake()
        {
            animator = GetComponent<Animator>();
            // Going through the property also disables the animator at start.
            IsFlying = false;
            CanFly = true;
            flyingForce = 0;

            InstantiateTimers();
        }

        void Start()
        {
        }

        private void InstantiateTimers()
        {
            bool isMoving = false;
            wingsTimerBundle.InstantiateTimer(
                "WingsMoving",
                true,
                Random.Range(5f, 15f),
                true,
                () =>
                {
                    // During a flight the flap timer does nothing and keeps its last interval.
                    if (IsFlying) return;
                    isMoving = !isMoving;
                    Moving(isMoving);
                    // Flapping lasts 2 to 5 s, and rest lasts 5 to 15 s.
                    wingsTimerBundle["WingsMoving"].TimeLimit = Random.Range(isMoving ? 2f : 5f, isMoving ? 5f : 15f);
                });

            wingsTimerBundle.InstantiateTimer(
                "Flying",
                true,
                Random.Range(35f, 50f),
                true,
                () =>
                {
                    // With flight disabled the toggle is skipped and the previous interval
                    // repeats.
                    if (!CanFly) return;
                    IsFlying = !IsFlying;
                    // Flights last 5 to 15 s, and ground spells last 35 to 50 s.
                    wingsTimerBundle["Flying"].TimeLimit = Random.Range(IsFlying ? 5f : 35, IsFlying ? 15f : 50);
                });
        }

        private void Moving(bool moving)
        {
            animator.enabled = moving;
            if (moving)
            {
                // Idle flapping plays at 0.2 to 0.7 of normal speed; flight uses speed 1.
                animator.speed = Random.Range(.2f, .7f);
            }
        }

        private void StartFly()
        {
            // Expects the Pony component three parents up.
            var pony = transform.parent.parent.parent.GetComponent<Pony>();
            switch (pony.ponyData.age)
            {
                case Age.Baby:
                    // Babies get a weaker lift than every other age.
                    flyingForce = 62.5f;
                    break;
                case Age.Child:
                    flyingForce = 72.1f;
                    break;
                case Age.Teen:
                    flyingForce = 72.1f;
                    break;
                case Age.Adult:
                    flyingForce = 72.1f;
                    break;
            }

            animator.enabled = true;
            animator.speed = 1;
        }

        private void StopFly()
        {
            animator.enabled = false;
        }
        
        void Update()
        {
            wingsTimerBundle.UpdateTimers(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            // The force is continuous and is applied once per physics step to the Head rigidbody.
            if(IsFlying)
                  Head.AddForce(Vector2.up * flyingForce, ForceMode2D.Force);
        }

        public void Die()
        {
            animator.enabled = false;
            wingsTimerBundle.RemoveAll();
        }

        public void BuryFly()
        {
            IsFlying = true;
            // Set after IsFlying, because StartFly overwrites flyingForce from the pony's age.
            flyingForce = 80;
        }
    }
}
