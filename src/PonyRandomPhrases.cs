/*
 * Chooses a random localized line that fits the pet's Fun level and shows it through
 * PonyPhrasesUISpawner 3 units above the head. Awake loads four lists, one per mood band, each
 * from a localized text split on newlines.
 */
using UnityEngine;
using Ponies;
using SmartLocalization;

public class PonyRandomPhrases : MonoBehaviour
{

    Pony pony;

    string[] phrases_laugh;
    string[] phrases_normal;
    string[] phrases_bad;
    string[] phrases_crying;

    Vector3 offset = new Vector3(0, 3f, 0);

    void Awake()
    {
        pony = GetComponent<Pony>();
        // Each localized entry holds one phrase per line; an entry with no newline gives a
        // one-phrase list.
        phrases_laugh = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_High").Split('\n');
        phrases_normal = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Normal").Split('\n');
        phrases_bad = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Low").Split('\n');
        phrases_crying = LanguageManager.Instance.GetTextValue("PonyRandomPhrases.Fun_Crying").Split('\n');
    }

    public void SpawnRandomPhrase()
    {
        // check.
        if (PonyPhrasesUISpawner.instance == null || pony.ponyData.state == State.Sleep || pony.ponyData.state == State.Death)
        {
            return;
        }

        // Bands: 8 and up laugh, 6 to below 8 normal, 3 to below 6 bad, below 3 crying; for
        // example Fun 5 picks bad and Fun 2 picks crying.
        if (pony.ponyData.Fun.CurrentValue >= 8)//high
        {

            // The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1
            // can be picked.
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_laugh[Random.Range(0, phrases_laugh.Length)], offset);
        }
        else if (pony.ponyData.Fun.CurrentValue >= 6)//normal
        {

            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_normal[Random.Range(0, phrases_normal.Length)], offset);
        }
        else if (pony.ponyData.Fun.CurrentValue >= 3)//low
        {
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_bad[Random.Range(0, phrases_bad.Length)], offset);
        }
        else//very low
        {
            PonyPhrasesUISpawner.instance.ShowPhrase(pony, phrases_crying[Random.Range(0, phrases_crying.Length)], offset);
        }
    }
}
