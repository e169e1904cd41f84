using System;
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Patterns
{
    /// <summary>
    /// Thread-safe key/value cache. With a generator, a missing key is created on first lookup
    /// (a null result is cached too); without one, a missing key gives default(TValue). With a
    /// capacity, the least recently used entry is dropped when a new one would exceed it.
    /// Values that are dropped or removed are disposed when they are IDisposable.
    /// </summary>
    public class Cache<TKey, TValue>
    {
        private readonly object sync = new object();
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> entries =
            new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        // Most recently used first.
        private readonly LinkedList<KeyValuePair<TKey, TValue>> order = new LinkedList<KeyValuePair<TKey, TValue>>();

        public Cache() : this(null, 0)
        {
        }

        public Cache(int capacity) : this(null, capacity)
        {
        }

        public Cache(Func<TKey, TValue> generator) : this(generator, 0)
        {
        }

        /// <summary>
        /// A capacity of 0 or less means unbounded.
        /// </summary>
        public Cache(Func<TKey, TValue> generator, int capacity)
        {
            Generator = generator;
            Capacity = capacity;
        }

        public Func<TKey, TValue> Generator { get; private set; }
        public int Capacity { get; private set; }

        public int Count
        {
            get { lock (sync) return entries.Count; }
        }

        public TValue this[TKey key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public bool Contains(TKey key)
        {
            lock (sync) return entries.ContainsKey(key);
        }

        public TValue Get(TKey key)
        {
            lock (sync)
            {
                LinkedListNode<KeyValuePair<TKey, TValue>> node;
                if (entries.TryGetValue(key, out node))
                {
                    order.Remove(node);
                    order.AddFirst(node);
                    return node.Value.Value;
                }
                if (Generator == null)
                {
                    return default(TValue);
                }
                var value = Generator(key);
                Store(key, value);
                return value;
            }
        }

        public void Set(TKey key, TValue value)
        {
            lock (sync)
            {
                LinkedListNode<KeyValuePair<TKey, TValue>> node;
                if (entries.TryGetValue(key, out node))
                {
                    order.Remove(node);
                    entries.Remove(key);
                    if (!ReferenceEquals(node.Value.Value, value)) DisposeValue(node.Value.Value);
                }
                Store(key, value);
            }
        }

        public bool Remove(TKey key)
        {
            lock (sync)
            {
                LinkedListNode<KeyValuePair<TKey, TValue>> node;
                if (!entries.TryGetValue(key, out node)) return false;
                entries.Remove(key);
                order.Remove(node);
                DisposeValue(node.Value.Value);
                return true;
            }
        }

        /// <summary>
        /// Removes every entry whose key matches; returns how many were removed.
        /// </summary>
        public int Remove(Func<TKey, bool> predicate)
        {
            lock (sync)
            {
                var keys = entries.Keys.Where(predicate).ToList();
                foreach (var key in keys) Remove(key);
                return keys.Count;
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                foreach (var key in entries.Keys.ToList()) Remove(key);
            }
        }

        private void Store(TKey key, TValue value)
        {
            var node = order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
            entries[key] = node;
            while (Capacity > 0 && entries.Count > Capacity)
            {
                var last = order.Last;
                order.RemoveLast();
                entries.Remove(last.Value.Key);
                DisposeValue(last.Value.Value);
            }
        }

        private static void DisposeValue(TValue value)
        {
            var disposable = value as IDisposable;
            if (disposable != null) disposable.Dispose();
        }
    }
}
