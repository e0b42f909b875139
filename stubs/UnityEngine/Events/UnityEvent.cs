// Stand-in for the Unity engine (not Unity's code): UnityEvent, its generic forms and UnityAction delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>
    /// Base of the UnityEvents. Every added listener counts as a persistent one (the host wires the
    /// inspector's calls with AddListener): they live in <see cref="m_Calls"/>, in the order added,
    /// which Instantiate copies and re-targets. A listener whose target is a destroyed engine
    /// Object is skipped.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>The listeners, in the order added.</summary>
        internal List<Delegate> m_Calls = new List<Delegate>();

        internal void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        internal void RemoveCall(Delegate call)
        {
            // Removes every copy of the listener (same target and method), as Unity does.
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        /// <summary>Removes every listener.</summary>
        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        /// <summary>The listeners to call now: a snapshot, without those aimed at destroyed Objects.</summary>
        internal List<Delegate> CallsToInvoke()
        {
            List<Delegate> calls = new List<Delegate>(m_Calls.Count);
            foreach (Delegate d in m_Calls)
            {
                if (d.Target is Object target && target == null)
                {
                    continue;
                }
                calls.Add(d);
            }
            return calls;
        }

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
    }

    /// <summary>An event without arguments.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        /// <summary>Calls every listener in the order added.</summary>
        public void Invoke()
        {
            foreach (Delegate d in CallsToInvoke())
            {
                ((UnityAction)d)();
            }
        }
    }

    /// <summary>An event with one argument.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in CallsToInvoke())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    /// <summary>An event with two arguments.</summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);

        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in CallsToInvoke())
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}
