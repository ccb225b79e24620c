/*
 * Recycles instances of T. Pop hands out a pooled instance, or builds one with the creator when
 * the pool is empty. Push runs the cleaner on each returned instance, then keeps it, or passes it
 * to the destroyer once the pool has reached its size limit.
 */
using System;
using System.Collections.Generic;

namespace FenveVan
{
    public class EasyPool<T>
    {
        private List<T> m_pool;
        private int m_size;
        private Func<T> m_creator;
        private Action<T> m_cleanner;
        private Action<T> m_destoryer;

        public EasyPool(int poolSize, Func<T> creator, Action<T> cleanner, Action<T> destoryer)
        {
            m_cleanner = cleanner;
            m_creator = creator;
            m_destoryer = destoryer;
            // A size below 1 means the pool has no limit.
            m_size = poolSize >= 1 ? poolSize : int.MaxValue;
            m_pool = new List<T>(8);
        }

        public T Pop()
        {
            T t;
            if (m_pool.Count < 1) t = m_creator();
            else
            {
                // Takes from the front, so the instance pushed earliest is reused first.
                t = m_pool[0];
                m_pool.RemoveAt(0);
            }
            return t;
        }

        public void Push(T inst)
        {
            m_cleanner(inst);
            if (m_pool.Count < m_size) m_pool.Add(inst);
            else m_destoryer(inst);
        }

        public void Push(IEnumerable<T> insts)
        {
            foreach (T inst in insts)
            {
                m_cleanner(inst);
                if (m_pool.Count < m_size) m_pool.Add(inst);
                else m_destoryer(inst);
            }
        }
    }
}
