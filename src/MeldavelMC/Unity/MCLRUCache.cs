/*
 * Keeps entries in a linked list ordered from most to least recently used, plus a dictionary from
 * each key to its list node for direct access. Add and reads move an entry to the front. When the
 * count passes the capacity, entries are dropped from the back. Every drop, replacement and Clear
 * goes through DisposeItem, which subclasses can override.
 */
using System.Collections.Generic;

namespace MeldavelMC.Unity
{
	/// <summary>
	/// キャッシュの1件.
	/// </summary>
	public class CacheItem<TKey, TValue>
	{
		public TKey Key { get; private set; }
		public TValue Value { get; private set; }

		public CacheItem(TKey key, TValue value)
		{
			Key = key;
			Value = value;
		}
	}

	/// <summary>
	/// 最近使っていないものから捨てるキャッシュ(容量 capacity 件).
	/// Add と取得(this[]/Get)で「使った」ことになる. 捨てる・消す・上書きされるときに DisposeItem が呼ばれる.
	/// </summary>
	public class MCLRUCache<TKey, TValue>
	{
		readonly uint m_capacity;
		readonly LinkedList<CacheItem<TKey, TValue>> m_order = new LinkedList<CacheItem<TKey, TValue>>();	// 先頭が最近
		readonly Dictionary<TKey, LinkedListNode<CacheItem<TKey, TValue>>> m_items = new Dictionary<TKey, LinkedListNode<CacheItem<TKey, TValue>>>();

		public MCLRUCache(uint capacity)
		{
			m_capacity = capacity;
		}

		/// <summary>
		/// Only checks the key and does not count as a use, so the order is unchanged.
		/// </summary>
		public bool Exist(TKey key)
		{
			return m_items.ContainsKey(key);
		}

		/// <summary>
		/// 追加(同じキーは置き換え). 容量を超えたら最も使っていないものを捨てる.
		/// </summary>
		public void Add(TKey key, TValue value)
		{
			LinkedListNode<CacheItem<TKey, TValue>> node;
			if (m_items.TryGetValue(key, out node))
			{
				m_order.Remove(node);
				m_items.Remove(key);
				// Replacing a key with an equal value (by default equality) does not dispose it,
				// because the cache still holds that value. A different value disposes the old
				// one.
				if (!EqualityComparer<TValue>.Default.Equals(node.Value.Value, value))
				{
					DisposeItem(node.Value);
				}
			}
			// AddFirst returns the new node, and storing it lets Touch and eviction work without
			// searching the list.
			m_items.Add(key, m_order.AddFirst(new CacheItem<TKey, TValue>(key, value)));

			// Example: capacity 2 holds B (most recent) and A. Adding C puts it first, the count
			// becomes 3, which is more than 2, so A at the back is removed and disposed. With
			// capacity 0, every Add disposes the value it just added.
			while (m_items.Count > m_capacity)
			{
				LinkedListNode<CacheItem<TKey, TValue>> last = m_order.Last;
				m_order.RemoveLast();
				m_items.Remove(last.Value.Key);
				DisposeItem(last.Value);
			}
		}

		/// <summary>
		/// 値. 無ければ KeyNotFoundException.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				LinkedListNode<CacheItem<TKey, TValue>> node;
				if (!m_items.TryGetValue(key, out node))
				{
					throw new KeyNotFoundException("[MCLRUCache] no item : " + key);
				}
				// A read through the indexer counts as a use and moves the entry to the front.
				return Touch(node);
			}
		}

		/// <summary>
		/// 値. 無ければ既定値(null).
		/// </summary>
		public TValue Get(TKey key)
		{
			LinkedListNode<CacheItem<TKey, TValue>> node;
			// For a value type the default is 0 or the equivalent, and a stored default looks the
			// same as a miss, so use Exist to tell them apart.
			return m_items.TryGetValue(key, out node) ? Touch(node) : default(TValue);
		}

		/// <summary>
		/// すべての値(最近使った順).
		/// </summary>
		public TValue[] Values
		{
			get
			{
				var ret = new TValue[m_order.Count];
				int i = 0;
				foreach (CacheItem<TKey, TValue> item in m_order)
				{
					ret[i++] = item.Value;
				}
				return ret;
			}
		}

		/// <summary>
		/// すべて捨てる.
		/// </summary>
		public void Clear()
		{
			// The items are copied and the cache emptied first, so DisposeItem runs on an already
			// empty cache and never while the list is being walked.
			var items = new List<CacheItem<TKey, TValue>>(m_order);
			m_order.Clear();
			m_items.Clear();
			foreach (CacheItem<TKey, TValue> item in items)
			{
				DisposeItem(item);
			}
		}

		/// <summary>
		/// 捨てられる値の後始末(既定は IDisposable なら Dispose).
		/// </summary>
		protected virtual void DisposeItem(CacheItem<TKey, TValue> item)
		{
			var disposable = item.Value as System.IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}

		TValue Touch(LinkedListNode<CacheItem<TKey, TValue>> node)
		{
			// The same node is moved to the front rather than replaced, so the dictionary entry
			// stays valid.
			m_order.Remove(node);
			m_order.AddFirst(node);
			return node.Value.Value;
		}
	}
}
