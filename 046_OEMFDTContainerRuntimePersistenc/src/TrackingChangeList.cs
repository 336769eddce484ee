/*
 * Wraps a List<T> behind a private lock and raises Changed after each change: add, insert, remove,
 * set, clear and replace. Reads such as Count, the indexer, Contains and IndexOf take the same
 * lock but raise nothing. Most changing methods release the lock before they raise Changed.
 * ReplaceItems and ReplaceOrAddItem call other members while still holding the lock, and the lock
 * is reentrant.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using OEMFDTContainer.DtmRuntime.Data;

namespace OEMFDTContainer.Runtime.Persistence.Utilities;

[CollectionDataContract]
public sealed class TrackingChangeList<T> : ICollection<T>, IList<T>, IEnumerable<T>, IEnumerable, ITrackingChangeList<T>
{
	private readonly List<T> _list;

	private readonly object _lock;

	public event Action Changed;

	public TrackingChangeList()
	{
		_list = new List<T>();
		_lock = new object();
	}

	public void Add(T item)
	{
		lock (_lock)
		{
			_list.Add(item);
		}
		// Changed runs after the lock is released, so a handler can read the list without
		// blocking.
		OnChanged();
	}

	public void AddRange(IEnumerable<T> items)
	{
		lock (_lock)
		{
			_list.AddRange(items);
		}
		OnChanged();
	}

	public void CopyTo(T[] array, int arrayIndex)
	{
		lock (_lock)
		{
			_list.CopyTo(array, arrayIndex);
		}
	}

	/// <summary>
	/// Changed is raised even when the item was not found and nothing was removed.
	/// </summary>
	bool ICollection<T>.Remove(T t)
	{
		bool result;
		lock (_lock)
		{
			result = _list.Remove(t);
		}
		OnChanged();
		return result;
	}

	public int Count
	{
		get
		{
			lock (_lock)
			{
				return _list.Count;
			}
		}
	}

	public bool IsReadOnly
	{
		get
		{
			lock (_lock)
			{
				return ((ICollection<T>)_list).IsReadOnly;
			}
		}
	}

	public void Remove(T item)
	{
		lock (_lock)
		{
			_list.Remove(item);
		}
		OnChanged();
	}

	public int IndexOf(T item)
	{
		lock (_lock)
		{
			return _list.IndexOf(item);
		}
	}

	public void Insert(int index, T item)
	{
		lock (_lock)
		{
			_list.Insert(index, item);
		}
		OnChanged();
	}

	public void RemoveAt(int index)
	{
		lock (_lock)
		{
			_list.RemoveAt(index);
		}
		OnChanged();
	}

	public T this[int index]
	{
		get
		{
			lock (_lock)
			{
				return _list[index];
			}
		}
		set
		{
			lock (_lock)
			{
				_list[index] = value;
			}
			OnChanged();
		}
	}

	public void Clear()
	{
		lock (_lock)
		{
			_list.Clear();
		}
		OnChanged();
	}

	public bool Contains(T item)
	{
		lock (_lock)
		{
			return _list.Contains(item);
		}
	}

	public IEnumerator<T> GetEnumerator()
	{
		lock (_lock)
		{
			return _list.GetEnumerator();
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		lock (_lock)
		{
			return _list.GetEnumerator();
		}
	}

	public void ReplaceItems(IEnumerable<T> items)
	{
		lock (_lock)
		{
			// Clear and AddRange each raise Changed, so a replace with items raises it twice, and
			// a null items value leaves the list empty.
			Clear();
			if (items != null)
			{
				AddRange(items);
			}
		}
	}

	public void ReplaceOrAddItem(Predicate<T> match, T item)
	{
		lock (_lock)
		{
			// Only the first item that matches is replaced, through the indexer so that Changed
			// fires. With no match, the item is appended.
			for (int i = 0; i < _list.Count; i++)
			{
				if (match(_list[i]))
				{
					this[i] = item;
					return;
				}
			}
			Add(item);
		}
	}

	private void OnChanged()
	{
		this.Changed?.Invoke();
	}
}
