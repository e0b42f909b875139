using System.Collections.Generic;
using UnityEngine;


namespace Ponies
{
    /// <summary>
    /// Keeps one bubble per pet, matched to the pet it follows.
    /// </summary>
    public class PonyPhrasesUISpawner : MonoBehaviour
    {

        public static PonyPhrasesUISpawner instance;
        public PonyPhrase phrasePrefab;

        private bool initialized = false;
        private List<PonyPhrase> phrases = new List<PonyPhrase>();

        void Awake()
        {
            instance = this;
        }

        public void ShowPhrase(Pony pony, string str, Vector3 offset)
        {
            // Bubbles are made on first use, so only pets in the list at that moment get one.
            Init();
            // A pet added later, or missing from the list, has no bubble, and this lookup throws.
            PonyPhrase phrase = phrases[GetPonyIndex(pony)];
            phrase.text.text = str;
            phrase.offset = offset;
            phrase.Show();
        }

        public void HidePhrase(Pony pony)
        {
            int ponyIndex = GetPonyIndex(pony);
            // A pet without a bubble (bubbles not made yet) has nothing to hide.
            if (ponyIndex >= 0)
            {
                phrases[ponyIndex].Hide();
            }
        }

        void Init()
        {
            if (!initialized)
            {
                for (int i = 0; i < PoniesManager.Instance.Ponies.Count; i++)
                {
                    PonyPhrase view = Instantiate(phrasePrefab);
                    // Placed under the first child with worldPositionStays false, so the prefab's
                    // local layout is kept.
                    view.rtr.SetParent(transform.GetChild(0), false);
                    view.target = PoniesManager.Instance.Ponies[i];
                    view.Hide();
                    phrases.Add(view);
                }

                initialized = true;
            }
        }

        int GetPonyIndex(Pony p)
        {
            return phrases.FindIndex(phrase => phrase.target == p);
        }
    }
}
