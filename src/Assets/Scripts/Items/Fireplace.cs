/*
 * Fireplace toggles a fire object and its sound from a world button. FireplaceArea tracks the
 * ponies inside its trigger. While any are inside, it runs a looping timer; each time the timer
 * ends, every pony has a 70% chance to gain one point of fun, rest or health.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using Ponies;

using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Timers;

namespace Assets.Scripts.Items
{
    public class Fireplace : MonoBehaviour
    {
        public bool IsFireOn { get; set; }

        public InWorldButton UseButton;
        public GameObject Fire;

        void Start()
        {
            UseButton.OnClickEvent.AddListener(OnUseButtonClick);
        }

        private void OnUseButtonClick()
        {
            // The fire object's active state, not IsFireOn, decides which way the toggle goes.
            if (Fire.activeSelf)
            {
                Fire.GetComponent<SoundSource>().StopSound();
                Fire.SetActive(false);
                IsFireOn = false;
            }
            else
            {
                Fire.SetActive(true);
                Fire.GetComponent<SoundSource>().PlaySoundRandomPitch();
                IsFireOn = true;
            }
        }
    }

    public class FireplaceArea : MonoBehaviour
    {
        UnityEventTimer warmTimer = new UnityEventTimer();

        List<Ponies.Pony> ponies = new List<Ponies.Pony>();


        float BeginWarmTime = 4f;
        float EndWarmTime = 7f;


        public void Start()
        {
            warmTimer.EndedEvent.AddListener(OnWarmTimerEnded);
            warmTimer.Looped = true;
        }

        private float NewTimeLimit()
        {
            return UnityEngine.Random.Range(BeginWarmTime, EndWarmTime);
        }

        private void OnWarmTimerEnded()
        {
            foreach (var pony in ponies)
            {
                var gainRoll = UnityEngine.Random.value;
                // The roll is in the range 0 to 1, and 0.3 or above grants a point. A second roll
                // then picks fun at 0.5 or above, rest from 0.2 up to 0.5, and health below 0.2.
                if (gainRoll >= 0.3f)
                {
                    var propertyRoll = UnityEngine.Random.value;
                    if (propertyRoll >= 0.5f) pony.AddProperty(pony.ponyData.Fun, 1);
                    else if (propertyRoll >= 0.2f) pony.AddProperty(pony.ponyData.Rest, 1);
                    else pony.AddProperty(pony.ponyData.Health, 1);
                }

                // Draws a new limit of 4 to 7 seconds. The draw repeats once per pony, and the
                // last draw is the one kept.
                warmTimer.TimeLimit = NewTimeLimit();
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Pony")
            {
                // The timer starts only when the first pony arrives; later arrivals join the cycle
                // already running.
                if (ponies.Count == 0)
                {
                    warmTimer.Looped = true;
                    warmTimer.Start();
                }
                // The Pony component is on the parent of the collider's object.
                ponies.Add(other.gameObject.transform.parent.GetComponent<Ponies.Pony>());
            }
        }

        public void Update()
        {
            // The timer advances only while ponies are inside.
            if (ponies.Count != 0)
                warmTimer.Update(Time.deltaTime);
        }

        public void ClearFocus()
        {
            ponies.Clear();
            // Ends the timer without firing its event, so no points are handed out.
            warmTimer.EndNoEvent();
            warmTimer.Looped = false;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Pony")
            {
                ponies.Remove(other.gameObject.transform.parent.GetComponent<Ponies.Pony>());
                if (ponies.Count == 0)
                    ClearFocus();
            }
        }

        private void OnDisable()
        {
            ClearFocus();
        }
    }
}
