/*
 * Phrase pairs a text with an event to fire. PonySpeakingManager is a singleton holding a pet and
 * a list of such phrases, kept across scene loads.
 */
using Ponies;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Ponies
{
    [Serializable]
    public class Phrase
    {
        public string Text;
        public UnityEvent PhraseEvent;
    }

    public class PonySpeakingManager : MonoBehaviour {

        public static PonySpeakingManager Instance = null;

        public Pony Pony { get; set; }

        public Phrase[] Phrases;

        void Awake()
        {
            // The first instance registers itself; any later copy destroys its own game object.
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }

        void Start () {
            
        }

        public void SayPhrase()
        {
        }
    }
}
