/*
 * Implements a dictionary whose keys are held weakly, so an entry does not keep its key object
 * alive. Stored keys are WeakKeyReference wrappers in an inner Dictionary<object, TValue>, while
 * lookups pass the raw key. WeakKeyComparer makes both forms hash and compare alike by unwrapping
 * a wrapper before handing off to the caller's comparer. An entry whose key has been collected
 * stays in the inner dictionary, still counted by Count but skipped by enumeration, until
 * RemoveCollectedEntries deletes it.
 */
using System;
using System.Collections.Generic;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    /// Equality comparer helper that supports weak keys.
    /// </summary>
    sealed class WeakKeyComparer<T> : IEqualityComparer<object> where T : class
    {
        private IEqualityComparer<T> comparer;

        internal WeakKeyComparer(IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                // With no comparer given, keys are compared by T's default equality.
                comparer = EqualityComparer<T>.Default;
            }
            this.comparer = comparer;
        }

        #region IEqualityComparer<object> Members
        /// <summary>
        /// A raw key is hashed through the inner comparer. A wrapper answers with its own HashCode
        /// property rather than its target, so a wrapper whose target is gone can still be hashed
        /// and found again for removal.
        /// </summary>
        public int GetHashCode(object obj)
        {
            WeakKeyReference<T> weak = obj as WeakKeyReference<T>;
            if (weak != null)
            {
                return weak.HashCode;
            }
            return comparer.GetHashCode((T)obj);
        }

        /// <summary>
        /// The new modifier hides the inherited static object.Equals(object, object); this is the
        /// IEqualityComparer member. A dead key matches only the very same wrapper object, so
        /// RemoveCollectedEntries can still remove it, and a live key never matches a dead one.
        /// </summary>
        public new bool Equals(object x, object y)
        {
            bool xIsDead, yIsDead;
            T first = GetTarget(x, out xIsDead);
            T second = GetTarget(y, out yIsDead);
            if (xIsDead)
            {
                if (yIsDead)
                {
                    return x == y;
                }
                return false;
            }
            if (yIsDead)
            {
                return false;
            }
            return comparer.Equals(first, second);
        }
        #endregion

        /// <summary>
        /// A raw key always counts as alive. For a wrapper, Target is read before IsAlive, so
        /// whenever IsAlive is true the returned target is already held by a strong reference.
        /// </summary>
        private static T GetTarget(object obj, out bool isDead)
        {
            WeakKeyReference<T> weak = obj as WeakKeyReference<T>;
            T target;
            if (weak != null)
            {
                target = weak.Target;
                isDead = !weak.IsAlive;
            }
            else
            {
                target = (T)obj;
                isDead = false;
            }
            return target;
        }
    }



    public sealed class WeakDictionary<TKey, TValue> : BaseDictionary<TKey, TValue> where TKey : class
    {
        private Dictionary<object, TValue> dictionary;
        private WeakKeyComparer<TKey> comparer;

        #region Constructors
        public WeakDictionary() : this(0, null)
        {
        }

        public WeakDictionary(int capacity) : this(capacity, null)
        {
        }

        public WeakDictionary(IEqualityComparer<TKey> comparer) : this(0, comparer)
        {
        }

        public WeakDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            this.comparer = new WeakKeyComparer<TKey>(comparer);
            // Giving the inner dictionary the weak comparer is what lets the raw TKey arguments of
            // ContainsKey, Remove and TryGetValue find wrapper keys.
            dictionary = new Dictionary<object, TValue>(capacity, this.comparer);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Includes entries whose key has been collected but not yet removed, so Count can exceed
        /// the number of pairs that enumeration yields.
        /// </summary>
        public override int Count
        {
            get { return dictionary.Count; }
        }
        #endregion

        #region Methods
        public override void Add(TKey key, TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            WeakReference<TKey> weak = new WeakKeyReference<TKey>(key, comparer);
            dictionary.Add(weak, value);
        }

        public override bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        public override bool Remove(TKey key)
        {
            return dictionary.Remove(key);
        }

        public override bool TryGetValue(TKey key, out TValue value)
        {
            TValue innerValue;
            if (dictionary.TryGetValue(key, out innerValue))
            {
                value = innerValue;
                return true;
            }
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// If an equal live key is already present, its value is replaced; otherwise the new
        /// wrapper is added as a key.
        /// </summary>
        protected override void SetValue(TKey key, TValue value)
        {
            WeakReference<TKey> weak = new WeakKeyReference<TKey>(key, comparer);
            dictionary[weak] = value;
        }

        public override void Clear()
        {
            dictionary.Clear();
        }

        public override IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (KeyValuePair<object, TValue> item in dictionary)
            {
                WeakReference<TKey> weak = (WeakReference<TKey>)item.Key;
                TKey target = weak.Target;
                // A dead entry is skipped here, not removed, because the inner dictionary cannot
                // change while it is being enumerated.
                if (weak.IsAlive)
                {
                    yield return new KeyValuePair<TKey, TValue>(target, item.Value);
                }
            }
        }

        public void RemoveCollectedEntries()
        {
            // Dead wrappers are collected first and removed after the loop, because removing from
            // a Dictionary during its enumeration throws InvalidOperationException. The list is
            // only allocated once a dead key is found.
            List<object> removeList = null;
            foreach (KeyValuePair<object, TValue> item in dictionary)
            {
                WeakReference<TKey> weak = (WeakReference<TKey>)item.Key;
                if (!weak.IsAlive)
                {
                    if (removeList == null)
                    {
                        removeList = new List<object>();
                    }
                    removeList.Add(weak);
                }
            }
            if (removeList != null)
            {
                foreach (object item in removeList)
                {
                    dictionary.Remove(item);
                }
            }
        }
        #endregion
    }

}
