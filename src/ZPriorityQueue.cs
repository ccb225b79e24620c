/*
 * A binary min-heap over a List, ordered by the supplied comparer, so top and pop return the least
 * item. Public operations lock the list; the lock is re-entrant, so nested calls such as remove
 * into remake into push don't block.
 */
using System;
using System.Collections.Generic;

public class ZPriorityQueue<T>
{
	readonly IComparer<T> m_comparer;
	List<T> m_data = new List<T>();
	public ZPriorityQueue(IComparer<T> comparer)
	{
		m_comparer = comparer;
	}

	public void push(T t)
	{
		if (t == null){
			return;
		}

		lock (m_data) {
			m_data.Add(t);
			// The parent of i is i/2 and the children of i are 2i and 2i+1, so slot 0's only other
			// child is slot 1; the sift up stops once the parent is not greater.
			for (int i = m_data.Count - 1; i > 0 && m_comparer.Compare(m_data[i / 2], m_data[i]) > 0; i /= 2) {
				swap(i / 2, i);
			}
		}
	}

	public T pop()
	{
		lock (m_data) {
			if (empty()) {
				return default(T);
			}
			T ret = m_data[0];
			int s = m_data.Count - 1;
			// The last item moves to the root, and s excludes its old slot so the sift-down
			// ignores that slot before it is removed.
			m_data[0] = m_data[s];
			s--;
			int j;
			int i = 0;
			while ((j = 2 * i) <= s) {
				if (j + 1 <= s && m_comparer.Compare(m_data[j + 1], m_data[j]) < 0) {
					j++;
				}
				if (m_comparer.Compare(m_data[i], m_data[j]) <= 0) {
					break;
				}
				swap(j, i);
				i = j;
			}
			m_data.RemoveAt(m_data.Count - 1);
			return ret;
		}
	}

	public T top()
	{
		lock (m_data) {
			if (empty()) {
				return default(T);
			}
			return m_data[0];
		}
	}

	public T[] toArray()
	{
		T[] ret = new T[size()];
		int i = 0;
		forEach( delegate(T t)
				{
				ret[i] = t;
				i++;
				});
		return ret;
	}

	public void clear()
	{
		lock (m_data) {
			m_data.Clear();
		}
	}

	public bool isExist(T t)
	{
		lock(m_data){
			return m_data.Contains(t);
		}
	}

	public void remove(T t){
		lock(m_data){
			m_data.Remove(t);
			remake();
		}
	}

	public void remake(){
		lock(m_data){
			List<T> data = new List<T>(m_data);
			m_data.Clear();
			foreach(T t in data){
				push(t);
			}
			data.Clear();
		}
	}

	public bool empty()
	{
		lock (m_data) {
			return (m_data.Count == 0);
		}
	}

	public int size()
	{
		lock (m_data) {
			return m_data.Count;
		}
	}

	public void forEach(System.Action<T> action)
	{
		lock (m_data) {
			if (action == null) {
				return;
			}
			List<T> data = new List<T>();
			// Visits by popping in order, then pushes everything back, so while action runs the
			// queue holds only the items not yet visited.
			while (m_data.Count > 0) {
				T t = pop();
				action(t);
				data.Add(t);
			}
			foreach (T t in data) {
				push(t);
			}
			data.Clear();
		}
	}
	
	private void swap(int i, int j)
	{
		T temp = m_data[i];
		m_data[i] = m_data[j];
		m_data[j] = temp;
	}
}
