// Stand-in for the Unity engine (not Unity's code): Animator, which holds the state last played; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The state an Animator layer is in.</summary>
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Holds speed and the state Play last asked for.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            states[index] = new AnimatorStateInfo
            {
                stateName = stateName,
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default;
        }
    }
}
