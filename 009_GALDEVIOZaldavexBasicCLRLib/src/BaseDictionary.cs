using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    /// Base of WeakDictionary: the storage members are left to the derived class, the indexer is
    /// built on TryGetValue and SetValue.
    /// </summary>
    public abstract class BaseDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public abstract int Count { get; }

        public abstract void Add(TKey key, TValue value);

        public abstract bool ContainsKey(TKey key);

        public abstract bool Remove(TKey key);

        public abstract bool TryGetValue(TKey key, out TValue value);

        protected abstract void SetValue(TKey key, TValue value);

        public abstract void Clear();

        public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A missing key throws KeyNotFoundException, as Dictionary does.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                    throw new KeyNotFoundException();

                return value;
            }
            set { SetValue(key, value); }
        }
    }
}
