/*
 * Wraps a generic Dictionary so that every read and write takes the same private lock, letting
 * threads share one map. Each operation is locked on its own, so a lookup followed by a set made
 * from outside is not one atomic step.
 */
namespace fastJSON
{
    public sealed class SafeDictionary<TKey, TValue>
    {
        private readonly System.Collections.Generic.Dictionary<TKey, TValue> _Dictionary;

        /// <summary>
        /// The lock object is private, so no outside code can lock on it.
        /// </summary>
        private readonly object _Padlock = new object();

        public SafeDictionary(int capacity)
        {
            _Dictionary = new System.Collections.Generic.Dictionary<TKey, TValue>(capacity);
        }

        public SafeDictionary()
        {
            _Dictionary = new System.Collections.Generic.Dictionary<TKey, TValue>();
        }

        public bool TryGetValue( TKey key, out TValue value )
        {
            lock (_Padlock)
            {
                return _Dictionary.TryGetValue( key, out value );
            }
        }

        public int Count
        {
            get
            {
                lock (_Padlock)
                {
                    return _Dictionary.Count;
                }
            }
        }

        /// <summary>
        /// Get throws for a missing key, just as Dictionary does. Set adds the key or overwrites
        /// its value.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                lock (_Padlock)
                {
                    return _Dictionary[key];
                }
            }
            set
            {
                lock (_Padlock)
                {
                    _Dictionary[key] = value;
                }
            }
        }

        /// <summary>
        /// Duplicate keys are ignored and the first value is kept, where Dictionary.Add would
        /// throw.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            lock (_Padlock)
            {
                if (_Dictionary.ContainsKey(key) == false)
                    _Dictionary.Add(key, value);
            }
        }
    }
}
