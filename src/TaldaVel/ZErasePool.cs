/*
 * Keeps a lazily created, process-wide pool of reusable erase items, one stack per runtime type.
 * Get<T> pops an item for typeof(T) and calls Reuse on it, or builds a new one; Put pushes an item
 * under its own runtime type until that stack holds MAX_CATCH items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{
    public class ZErasePool
    {
        private static ZErasePool _instance;

        private Dictionary<Type, Stack<IEraseReusableItem>> _dict = new Dictionary<Type, Stack<IEraseReusableItem>>();

        public static ZErasePool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ZErasePool();
                }
                return _instance;
            }
        }

        public T Get<T>() where T: IEraseReusableItem, new()
        {
            Type type = typeof(T);
            Stack<IEraseReusableItem> items;
            // Only pooled items get Reuse; a new T is returned as its constructor leaves it.
            if (_dict.TryGetValue(type,out items) && items.Count > 0)
            {
                IEraseReusableItem res =items.Pop();
                res.Reuse();
                return (T)(object)res;
            }
            else
            {
                return new T();
            }
        }

        public void Put(IEraseReusableItem item)
        {
            // The key is the item's runtime type, so an item only comes back from Get with that
            // exact type, not with a base type.
            Type type = item.GetType();
            Stack<IEraseReusableItem> items;
            if (!_dict.TryGetValue(type, out items))
            {
                items = new Stack<IEraseReusableItem>();
                _dict[type] = items;
            }
            // With the cap at 200, a 201st item returned while 200 are pooled is dropped, not
            // stored.
            if (items.Count < MAX_CATCH)
            {
                items.Push(item);
            }
        }

        public void Clear()
        {
            // Replacing the dictionary drops every pooled item at once.
            _dict = new Dictionary<Type, Stack<IEraseReusableItem>>();
        }

        private static int MAX_CATCH = 200;

    }

}
