/*
 * Holds one key and one value as public, writable fields; the class is marked Serializable so a
 * pair can be serialized.
 */
using System;

namespace Assets.Plugins.RichUnity.Utils
{
    [Serializable]
    public class Pair<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;

        public Pair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
