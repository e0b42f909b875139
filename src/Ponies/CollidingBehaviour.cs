/*
 * Plays a sound when this body part collides. When TakeDamage is on, hard head-on hits also cost
 * health and fun for the pony two parents up.
 */
using Assets.Plugins.RichUnity.Audio;
using UnityEngine;

namespace Ponies
{
    public class CollidingBehaviour : MonoBehaviour
    {
        public bool TakeDamage = false;

        public AudioClip FallClip;
        public AudioClip DamageClip;
        
        private SoundSource soundSource;

        void Awake()
        {
            soundSource = GetComponent<SoundSource>();
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            bool doPlaySound = true;

            soundSource.SoundClip = FallClip;
            if (TakeDamage)
            {
                // Damage needs a relative speed above 14. It is counted per contact whose normal
                // lies within 70° of the relative velocity, so two such contacts cost 2 health and
                // fun drops by 2 to 4 each time. Any contact outside that angle mutes the whole
                // collision.
                if (collision.relativeVelocity.magnitude > 14)
                {
                    foreach (var contact in collision.contacts)
                    {
                        if (Vector2.Angle(contact.normal, collision.relativeVelocity) < 70)
                        {
                            var pony = transform.parent.parent.GetComponent<Pony>();
                            pony.AddProperty(pony.ponyData.Health, -1);
                            pony.AddProperty(pony.ponyData.Fun, -Random.Range(2, 5));
                            // A dead pony keeps the fall clip.
                            if(transform.parent.parent.GetComponent<Pony>().ponyData.state != State.Death)
                                soundSource.SoundClip = DamageClip;
                        }
                        else
                        {
                            doPlaySound = false;
                        }
                    }
                }
            }

            if(doPlaySound)
                soundSource.PlaySound();
        }
    }
}
