/*
 * Scales a particle emission rate between MinRate and MaxRate by Lerp, and stops the emission when
 * Lerp is about zero. Every frame it also forces the effect to one fixed world rotation.
 */
using UnityEngine;

namespace Assets.Scripts.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class Stink : MonoBehaviour
    {
        public float Lerp
        {
            get { return lerp; }
            set
            {
                // Setting Lerp applies the new rate immediately.
                lerp = value;
                SetEffectRate();
            }
        }

        [SerializeField] private float lerp = 0f;

        ParticleSystem effect;

        public float MinRate, MaxRate;

        public void Awake()
        {
            effect = GetComponent<ParticleSystem>();
            SetEffectRate();
        }

        public void OnEnable()
        {
            SetEffectRate();
        }

        private void SetEffectRate()
        {
            // A near-zero value stops the effect rather than playing it at MinRate.
            if (System.Math.Abs(lerp) < 0.0001f)
            {
                effect.Stop();
                return;
            }
            var emission = effect.emission;
            var rate = new ParticleSystem.MinMaxCurve();
            // With MinRate 2, MaxRate 10 and Lerp 0.25, the rate is 4. Mathf.Lerp clamps Lerp to
            // the range 0 to 1.
            rate.constantMax = Mathf.Lerp(MinRate, MaxRate, Lerp);
            emission.rateOverTime = rate;
            effect.Play();
        }

        public void LateUpdate()
        {
            // Runs after the other updates, so whatever rotation the parent gives is overwritten
            // with x -90, y 0 and z 0.
            Vector3 currentRotation = transform.eulerAngles;
            currentRotation.x = -90;
            currentRotation.y = 0;
            currentRotation.z = 0;
            transform.eulerAngles = currentRotation;
        }
    }
}
