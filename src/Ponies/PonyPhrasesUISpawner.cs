using System.Collections.Generic;
using UnityEngine;


namespace Ponies
{
    /// <summary>
    /// Keeps one bubble per pet, matched to the pet by its index in PoniesManager.Instance.Ponies.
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
            // A pet added later, or missing from the list, has no bubble at its index, and this
            // lookup throws.
            PonyPhrase phrase = phrases[GetPonyIndex(pony)];
            phrase.text.text = str;
            phrase.offset = offset;
            phrase.Show();
        }

        public void HidePhrase(Pony pony)
        {
            int ponyIndex = GetPonyIndex(pony);
            // Guards against a missing bubble when bubbles were never made; an index of -1 still
            // passes this test.
            if (phrases.Count > ponyIndex)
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
            return PoniesManager.Instance.Ponies.IndexOf(p);
        }
    }
}
