/*
 * A binary min-heap stored in a list and ordered by each element's Compare result, where a
 * negative result means smaller. Push sifts the new last element up. Pop moves the last element to
 * the root and sifts it down. GetMin and Pop return null when the heap is empty.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

public class ZMinHeap<T> where T : class, IMinHeapElement
{
	private List<T> _list;
	
	public ZMinHeap()
	{
		_list = new List<T>();
	}

	public void Push(T t)
	{
		_list.Add(t);
		HeapifyUp(_list.Count - 1);
	}
	
	public T Pop()
	{
		if (_list.Count > 0)
		{
			T t = _list[0];
			_list[0] = _list[_list.Count - 1];
			_list.RemoveAt(_list.Count - 1);
			HeapifyDown(0);
			return t;
		}
			
		return null;
	}
	
	public T GetMin()
	{
		if (_list.Count > 0)
		{
			return _list[0];
		}
			
		return null;
	}
		
	private void HeapifyUp(int index)
	{
		int parentIndex = GetParent(index);
		if (parentIndex >= 0)
		{
			T t = _list[index];
			// Equal elements are not swapped, so sifting stops at a tie.
			if (t.Compare(_list[parentIndex]) < 0)
			{
				T tt = _list[index];
				_list[index] = _list[parentIndex];
				_list[parentIndex] = tt;
				HeapifyUp(parentIndex);
			}
		}
	}

	private void HeapifyDown(int index)
	{
		int min = index;
		int left = GetLeft(index);
		int right = GetRight(index);
		
		if (left < Count())
		{
			T t = _list[left];
			if (t.Compare(_list[index]) < 0)
			{
				min = left;
			}
		}
	
		if (right < Count())
		{
			T t = _list[right];
			if (t.Compare(_list[min]) < 0)
			{
				min = right;
			}
		}
			
		if (min != index)
		{
			T tmp = _list[index];
			_list[index] = _list[min];
			_list[min] = tmp;
			HeapifyDown(min);
		}
	}

	/// <summary>
	/// Visits elements in storage order, which is not sorted order.
	/// </summary>
	public void Traverse(Action<T> action)
	{
		foreach (var item in _list)
		{
			action(item);
		}
	}

	public int Count()
	{
		return _list.Count;
	}
		
    /// <summary>
    /// Index 0 is the root. The parent of i is (i - 1) / 2 and its children are 2i + 1 and 2i + 2,
    /// so index 2 has parent 0 and children 5 and 6.
    /// </summary>
    private int GetParent(int index)
	{
		if (index > 0)
		{
			return (index - 1) / 2;
		}
			
		return -1;
	}
		
	private int GetLeft(int index)
	{
		return 2 * index + 1;
	}
		
	private int GetRight(int index)
	{
		return 2 * index + 2;
	}
}
