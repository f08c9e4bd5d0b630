/*
 * Caches the values a creator function builds for each key. It serves reads without locking and
 * adds entries under a lock by replacing the whole dictionary.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private readonly object _lock = new object();

        private Dictionary<TKey, TValue> _store;
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            _creator = creator;
        }

        /// <summary>
        /// Reads without a lock, which works because a published dictionary is never modified
        /// afterwards, only replaced.
        /// </summary>
        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }

            TValue value;
            if (!_store.TryGetValue(key, out value))
            {
                return AddValue(key);
            }

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so concurrent misses may build a value for the
            // same key more than once.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>
                    {
                        [key] = value
                    };
                }
                else
                {
                    TValue check;
                    // Another thread stored this key first, so its value wins and the one just
                    // built is discarded.
                    if (_store.TryGetValue(key, out check))
                    {
                        return check;
                    }

                    // Copy-on-write: a reader holding the old dictionary never sees it change.
                    Dictionary<TKey, TValue> newStore = new Dictionary<TKey, TValue>(_store)
                    {
                        [key] = value
                    };
                    _store = newStore;
                }

                return value;
            }
        }
    }
}
