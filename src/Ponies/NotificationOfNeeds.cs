/*
 * Makes a pony say a localized phrase about its most pressing need. Init stores the pony and
 * splits each need's localized text into phrases on '_'. UpdateNeeds then takes the first need, in
 * a fixed order, whose value is at or below the threshold and shows a random phrase for it above
 * the pony. Init must run before UpdateNeeds, because the phrase arrays are filled only there.
 */
using UnityEngine;
using Ponies;

using SmartLocalization;

namespace Ponies
{
    public class NotificationOfNeeds : MonoBehaviour
    {
        public Pony pony;

        public PonyPhrasesUISpawner phrasesSpawner;

        private string[] healthPhrases;
        private string[] restPhrases;
        private string[] satietyPhrases;
        private string[] toiletPhrases;
        private string[] hygienePhrases;
        private string[] funPhrases;

        /// <summary>
        /// A need at or below this value counts as pressing.
        /// </summary>
        private int notificationThreshold = 6;

        /// <summary>
        /// Phrase position relative to the pony, 3 units up.
        /// </summary>
        private Vector3 offset = new Vector3(0, 3, 0);
        public void Init(Pony pony)
        {
            this.pony = pony;

            char[] phraseSeparators = { '_' };

            // Example: a value "A_B_C" yields three phrases, A, B and C.
            healthPhrases = LanguageManager.Instance.GetTextValue("Phrases.Health").Split(phraseSeparators);
            restPhrases = LanguageManager.Instance.GetTextValue("Phrases.Rest").Split(phraseSeparators);
            satietyPhrases = LanguageManager.Instance.GetTextValue("Phrases.Satiety").Split(phraseSeparators);
            toiletPhrases = LanguageManager.Instance.GetTextValue("Phrases.Toilet").Split(phraseSeparators);
            hygienePhrases = LanguageManager.Instance.GetTextValue("Phrases.Hygiene").Split(phraseSeparators);
            funPhrases = LanguageManager.Instance.GetTextValue("Phrases.Fun").Split(phraseSeparators);
        }

        public void UpdateNeeds()
        {
            // No phrase is shown while there is no spawner or while the pony sleeps or is dead.
            if (PonyPhrasesUISpawner.instance == null) return;
            if (pony.ponyData.state == State.Sleep) return;
            if (pony.ponyData.state == State.Death) return;

            // At most one phrase per call, by priority: health, rest, satiety, toilet, hygiene,
            // fun. With Health 8 and Rest 5, the rest phrase is shown even if Fun is 0.
            if (pony.ponyData.Health.CurrentValue <= notificationThreshold)
            {
                // The integer Random.Range excludes its upper bound, so the index stays within the
                // array.
                PonyPhrasesUISpawner.instance.ShowPhrase(pony,healthPhrases[UnityEngine.Random.Range(0, healthPhrases.Length)], offset);
            }
            else if(pony.ponyData.Rest.CurrentValue <= notificationThreshold)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, restPhrases[UnityEngine.Random.Range(0, restPhrases.Length)], offset);
            }
            else if(pony.ponyData.Satiety.CurrentValue <= notificationThreshold)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, satietyPhrases[UnityEngine.Random.Range(0, satietyPhrases.Length)], offset);
            }
            else if (pony.ponyData.Toilet.CurrentValue <= notificationThreshold)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, toiletPhrases[UnityEngine.Random.Range(0, toiletPhrases.Length)], offset);
            }
            else if (pony.ponyData.Hygiene.CurrentValue <= notificationThreshold)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, hygienePhrases[UnityEngine.Random.Range(0, hygienePhrases.Length)], offset);
            }
            else if (pony.ponyData.Fun.CurrentValue <= notificationThreshold)
            {
                PonyPhrasesUISpawner.instance.ShowPhrase(pony, funPhrases[UnityEngine.Random.Range(0, funPhrases.Length)], offset);
            }
        }
    }
}
