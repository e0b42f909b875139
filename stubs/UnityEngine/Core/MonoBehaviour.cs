// Stand-in for the Unity engine (not Unity's code): MonoBehaviour, the base of the game's scripts (coroutines).
using System.Collections;

namespace UnityEngine
{
    /// <summary>Base of the game's scripts. Messages (Awake, Start, Update...) are called by name, private ones too.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Start has run.</summary>
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield, then once per frame after Update (stops if the object is deactivated).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }
}
