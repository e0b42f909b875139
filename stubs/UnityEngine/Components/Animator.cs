// Stand-in for the Unity engine (not Unity's code): Animator, which holds its parameters and the state last played; nothing animates.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The state an Animator layer is in.</summary>
    public struct AnimatorStateInfo
    {
        internal string stateName;

        /// <summary>Where in the state's clip it is (0 start, 1 end).</summary>
        public float normalizedTime { get; internal set; }

        public bool IsName(string name) => stateName == name;
    }

    /// <summary>Holds parameters (SetTrigger/SetBool/SetFloat/SetInteger), speed, and the state Play last asked for.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            states[index] = new AnimatorStateInfo
            {
                stateName = stateName,
                normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime,
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default;
        }

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    }
}
