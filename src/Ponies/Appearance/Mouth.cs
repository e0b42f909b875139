/*
 * Controls a pony's mouth sprite, cheek blush and voice. Mood sets which sprite bundle is current.
 * A ChangeMouth timer ticked in Update repicks a sprite, snores while asleep, sometimes laughs or
 * keeps crying, and schedules its next tick from the length of the clip it just chose. A cheek
 * timer toggles the blush, and a one-shot timer undoes the chewing look after Feed. Feed, Vomit
 * and Die set sprite and sound directly, and Die removes every timer so nothing changes the mouth
 * afterwards.
 */
using System.Collections;
using UnityEngine;
using Assets.Plugins.RichUnity.Timers;
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Utils;

namespace Ponies.Appearance
{
    public class Mouth : MonoBehaviour
    {
        public Transform[] Cheeks = new Transform[2];

        public SpriteBundle LaughMouthSpriteBundle;
        public SpriteBundle SmileMouthSpriteBundle;
        public SpriteBundle NormalMouthSpriteBundle;
        public SpriteBundle SadMouthSpriteBundle;
        public SpriteBundle CryMouthSpriteBundle;

        public SpriteBundle SleepMouthSpriteBundle;
        public SpriteBundle HrumMouthSpriteBundle;

        public SoundBundle CrySoundBundle;
        public SoundBundle LaughSoundBundle;
        public SoundBundle PoopSoundBundle;
        public SoundBundle VomitSoundBundle;

        public AudioClip DieClip;
        public AudioClip StartSleepSound;
        public AudioClip SnoreClip;
        public AudioClip HrumClip;

        public GameObject VomitPrefab;

        /// <summary>
        /// Bundle for the current mood, or the sleep bundle after StartSleep; ChangeMouth and the
        /// one-shot timers pick from it.
        /// </summary>
        private SpriteBundle currentSpriteBundle;

        private SpriteRenderer spriteRenderer;
        private new Animator animator;
        private SoundSource soundSource;
        /// <summary>
        /// Last clip chosen for the mouth; ChangeMouth reads its length to schedule the next tick.
        /// </summary>
        private AudioClip currentClip;

        private UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            soundSource = GetComponent<SoundSource>();
            animator = GetComponent<Animator>();
            // Off by default; StartCry and Feed are what switch it on.
            animator.enabled = false;

            InitializeBasicTimers();
        }

        void InitializeBasicTimers()
        {
            // The Pony component is looked up four parents above the mouth, so this object needs
            // that hierarchy depth.
            var pony = transform.parent.parent.parent.parent.GetComponent<Pony>();

            eventTimersBundle.InstantiateTimer("ChangeMouth", true, 3, true, () =>
            {
                // Sleep takes precedence over mood: the snore replays and the next tick waits the
                // clip length plus 1 second.
                if (pony.ponyData.state == State.Sleep)
                {
                    SleepAction();
                    soundSource.PlaySound();
                    eventTimersBundle["ChangeMouth"].TimeLimit = currentClip.length + 1;
                    return;
                }

                // Laughing laughs on only about 20% of ticks; otherwise it falls through to the
                // random sprite pick below.
                if (pony.ponyData.mood == Mood.Laughing)
                {
                    if(Random.Range(0.0f, 1.0f) < 0.2f)
                    {
                        StartLaugh();
                        eventTimersBundle["ChangeMouth"].TimeLimit = currentClip.length;
                        return;
                    }
                }
                else if(pony.ponyData.mood == Mood.Crying)
                {
                    // Crying replays a random cry sound and sprite on every tick, spaced by the
                    // clip length plus 0.5 seconds.
                    CryAction();
                    eventTimersBundle["ChangeMouth"].TimeLimit = currentClip.length + 0.5f;
                    return;
                }

                SetRandomSpriteInBundle(currentSpriteBundle);
                eventTimersBundle["ChangeMouth"].TimeLimit = Random.Range(3f, 6f);
            });

            // Captured by the lambda, so the flag persists between ticks: the first tick hides the
            // cheeks and the next one shows them.
            bool enableCheeks = false;
            eventTimersBundle.InstantiateTimer("ChangeCheek", true, Random.Range(2f, 8f), true, () =>
            {
                EnableCheeks(enableCheeks);
                enableCheeks = !enableCheeks;
                eventTimersBundle["ChangeCheek"].TimeLimit = Random.Range(2f, 8f);
            });

            eventTimersBundle.InstantiateTimer("HrumDisabling", false, 1, false, () =>
            {
                // Undoes Feed's slowed animator. The animator stays on while crying because crying
                // runs with it enabled, and pausing itself makes this fire once per Feed.
                animator.speed = 1.0f;
                if (pony.ponyData.mood != Mood.Crying)
                    animator.enabled = false;
                SetRandomSpriteInBundle(currentSpriteBundle);
                eventTimersBundle.PauseTimer("HrumDisabling");
            });

            eventTimersBundle.InstantiateTimer("VomitDisabling", false, 2, false, () =>
            {
                // Restores a mood sprite and pauses itself, so each resume yields a single tick.
                SetRandomSpriteInBundle(currentSpriteBundle);
                eventTimersBundle.PauseTimer("VomitDisabling");
            });
        }

        void Update()
        {
            eventTimersBundle.UpdateTimers(Time.deltaTime);
        }

        void SetRandomSpriteInBundle(SpriteBundle bundle)
        {
            // The int overload of Random.Range excludes the max, so the index runs from 0 to
            // Length - 1.
            spriteRenderer.sprite = bundle.Sprites[Random.Range(0, bundle.Sprites.Length)];
        }

        void SetRandomSoundInBundle(SoundBundle bundle)
        {
            currentClip = bundle.GetRandomSound();
            soundSource.SoundClip = currentClip;
        }

        public void SetMouthStateByMood(Mood mood)
        {
            // Resumes the cheek toggling that StartSleep paused. Good and Laughing share the smile
            // bundle.
            eventTimersBundle.ResumeTimer("ChangeCheek");
            SpriteBundle targetBundle = null;
            switch (mood)
            {
                case Mood.Good:
                case Mood.Laughing:
                    targetBundle = SmileMouthSpriteBundle;
                    break;
                case Mood.Normal:
                    targetBundle = NormalMouthSpriteBundle;
                    break;
                case Mood.Sad:
                    targetBundle = SadMouthSpriteBundle;
                    break;
                case Mood.Crying:
                    targetBundle = CryMouthSpriteBundle;
                    break;
            }
            // The sprite changes only when the bundle does, so repeated calls with the same mood
            // keep it steady. After StartSleep the sleep bundle differs, so waking resets the
            // sprite.
            if (targetBundle != currentSpriteBundle)
            {
                currentSpriteBundle = targetBundle;
                SetRandomSpriteInBundle(currentSpriteBundle);
            }
        }

        public void StartCry()
        {
            animator.enabled = true;
            CryAction();
        }

        void CryAction()
        {
            SetRandomSoundInBundle(CrySoundBundle);
            SetRandomSpriteInBundle(CryMouthSpriteBundle);
            soundSource.PlaySound();
        }

        public void StopCry()
        {
            animator.enabled = false;
        }

        void EnableCheeks(bool enable)
        {
            foreach (var cheek in Cheeks)
            {
                var spriteRender = cheek.GetComponent<SpriteRenderer>();
                // Only the alpha changes, so each cheek keeps its tint.
                if (enable)
                    spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, 1);
                else
                    spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, 0);
            }
        }

        public void StartLaugh()
        {
            EnableCheeks(true);
            SetRandomSpriteInBundle(LaughMouthSpriteBundle);
            SetRandomSoundInBundle(LaughSoundBundle);
            soundSource.PlaySound();
        }

        public void StopLaugh()
        {
            EnableCheeks(false);
        }

        public void StartSleep()
        {
            EnableCheeks(false);
            eventTimersBundle.PauseTimer("ChangeCheek");
            // The start-sleep sound plays now. SleepAction only loads the snore clip, which
            // ChangeMouth plays on later ticks.
            currentSpriteBundle = SleepMouthSpriteBundle;
            soundSource.SoundClip = StartSleepSound;
            soundSource.PlaySound();
            SleepAction();
        }

        void SleepAction()
        {
            currentClip = SnoreClip;
            soundSource.SoundClip = currentClip;
            SetRandomSpriteInBundle(SleepMouthSpriteBundle);
        }

        public void Feed()
        {
            soundSource.SoundClip = HrumClip;
            soundSource.PlaySound();

            // Shows only the second cheek and slows the animator to 0.4 for chewing until
            // HrumDisabling restores it.
            var spriteRender = Cheeks[1].GetComponent<SpriteRenderer>();
            spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, 1);

            SetRandomSpriteInBundle(HrumMouthSpriteBundle);
            animator.enabled = true;
            animator.speed = 0.4f;
            eventTimersBundle.ResumeTimer("HrumDisabling");
        }

        public void PlayPoopSound()
        {
            soundSource.SoundClip = PoopSoundBundle.GetRandomSound();
            soundSource.PlaySound();
        }

        public void Vomit()
        {
            EnableCheeks(true);
            SetRandomSpriteInBundle(SadMouthSpriteBundle);
            soundSource.SoundClip = VomitSoundBundle.GetRandomSound();
            soundSource.PlaySound();
            StartCoroutine(SpawnVomit());
        }

        IEnumerator SpawnVomit()
        {
            const float TargetTime = 1.0f;
            float time = 0;
            while(time < TargetTime)
            {
                time += Time.deltaTime;
                yield return null;
            }
            // Runs after a one-second frame-by-frame wait and needs at least three cry sprites.
            // The vomit is instantiated at the play layer z and pushed 3 units left or right with
            // equal odds.
            spriteRenderer.sprite = CryMouthSpriteBundle.Sprites[2]; ;
            GameObject vomit = Instantiate(VomitPrefab);
            var pos = transform.position;
            pos.z = PonyConstants.PlayLayerZ;
            vomit.transform.position = pos;
            vomit.GetComponent<Rigidbody2D>().AddForce(Vector2.left * (Random.Range(0, 2) == 0 ? 1 : -1) * 3.0f, ForceMode2D.Impulse);
        }

        public void Die()
        {
            soundSource.SoundClip = DieClip;
            soundSource.PlaySound();
            animator.enabled = false;
            spriteRenderer.sprite = NormalMouthSpriteBundle.Sprites[0];
            EnableCheeks(false);
            eventTimersBundle.RemoveAll();
        }
    }
}
