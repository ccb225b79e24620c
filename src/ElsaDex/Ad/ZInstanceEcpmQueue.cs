/*
 * Orders ad instances so the one with the highest eCPM comes first, by wrapping ZPriorityQueue
 * with a comparer that inverts the eCPM comparison. Most methods delegate directly. eCPM is read
 * on every comparison, so after an instance's eCPM changes, remake has to run to restore the
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

namespace ElsaDex.Ad {
    public class ZInstanceEcpmQueue<AdInstance> where AdInstance : ZAdInstance
    {
        private class EcpmComparer : IComparer<AdInstance> {
            public int Compare(AdInstance lhs, AdInstance rhs)
            {
                // Returning 1 when lhs is lower ranks higher eCPM first: comparing 2.5 with 1.0
                // gives -1, so the 2.5 instance reaches the top. Ties have no fixed order.
                if (lhs.GetEcpm() < rhs.GetEcpm())
                {
                    return 1;
                }
                else if (lhs.GetEcpm() > rhs.GetEcpm())
                {
                    return -1;
                } else
                {
                    return 0;
                }
            }
        }
    
        private ZPriorityQueue<AdInstance> m_data = new ZPriorityQueue<AdInstance>(new EcpmComparer());
    
        public ZInstanceEcpmQueue()
        {
        }

        public void clear()
        {
            m_data.clear();
        }

        public bool isExist(AdInstance adInstance)
        {
            return m_data.isExist(adInstance);
        }
    
        public void push(AdInstance adInstance)
        {
            m_data.push(adInstance);
        }

        public void remove(AdInstance adInstance)
        {
            m_data.remove(adInstance);
        }

        public void remake()
        {
            m_data.remake();
        }

        public bool empty()
        {
            return m_data.empty();
        }

        public AdInstance top()
        {
            return m_data.top();
        }

        public AdInstance[] ToArray() {
            return m_data.toArray();
        }

        public void pop()
        {
            m_data.pop();
        }

        public int size()
        {
            return m_data.size();
        }

        public bool removeAt(int index, ref AdInstance adInstance)
        {
            // The index counts in top-down eCPM order, with 0 as the top; an index out of range
            // returns false and leaves adInstance as it was.
            if (index >= size ())
            {
                return false;
            }
            List<AdInstance> popedStack = new List<AdInstance>();
            // Pops the items ahead of the target, takes the target, then pushes the rest back,
            // which costs index+1 pops and index pushes.
            for (int i = 0; i < index; i ++) {
                popedStack.Add(m_data.pop());
            }
            adInstance = m_data.pop();
            foreach (var item in popedStack)
            {
                push(item);
            }
            popedStack.Clear();
            return true;
        }

        public void ForEach(Action<AdInstance> action)
        {
            m_data.forEach(action);
        }

        public string dump() {
            StringBuilder builder = new StringBuilder();
            Action<AdInstance> appendInstanceInfo = adInstance => {
                    builder.AppendFormat("{0}:{1}\n", adInstance.GetAdUnitId(), adInstance.GetEcpm());
            };
            // forEach visits items in queue order, so lines are listed from highest to lowest
            // eCPM.
            ForEach(appendInstanceInfo);
            return builder.ToString();
        }
    }
}
