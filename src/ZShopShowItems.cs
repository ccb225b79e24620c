/*
 * Chooses which in-app store entries of one type are shown first, and keeps that choice per type
 * in PlayerPrefs. The constructor gathers the type's shown entries from most to least expensive,
 * restores the saved ids and tops the list up with default entries. The static AddPurchase
 * rebuilds the list around a bought entry's price and saves it. GetFullList puts the chosen
 * entries first and the rest after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZShopShowItems
{
    private string _type;
    private int _showCount;
    private List<ZTableIapStore.Entry> _entries;
    private List<ZTableIapStore.Entry> _showEntries;

    public ZShopShowItems(string type)
    {
        _type = type;

        // beginner and package show 2 entries; gem and every other type show 4.
        switch (type)
        {
            case "beginner":
                _showCount = 2;
                break;
            case "package":
                _showCount = 2;
                break;
            case "gem":
                _showCount = 4;
                break;
            default:
                _showCount = 4;
                break;
        }

        _showEntries = new List<ZTableIapStore.Entry>();
        _entries = ZTableManager.Instance.GetIapStore().entries
            .Where(e => e.Type == type && e.IsShow == 1)
            .OrderByDescending(e => e.PurchaseDollar)
            .ToList();

        Load();

        // Adds DefaultShow entries, from most to least expensive, only while the restored list is
        // short of _showCount. Nothing here is saved, so the top-up is redone on each
        // construction.
        for (int i = 0; i < _entries.Count && _showEntries.Count < _showCount; i++)
        {
            ZTableIapStore.Entry e = _entries[i];
            if (e.DefaultShow == 1 && _showEntries.IndexOf(e) < 0)
            {
                _showEntries.Add(e);
            }
        }

        SortShowEntries();
    }

    private string saveKey { get { return "shop.show.item." + _type; } }
    
    private void SortShowEntries()
    {
        _showEntries.Sort((a, b) =>
        {
            // Sorts by price, highest first. The difference is scaled by 10 and cast to int, so
            // fractional prices within 0.1 of each other, such as 4.99 and 4.95, compare as equal.
            return (int)((b.PurchaseDollar - a.PurchaseDollar) * 10);
        });
    }

    private void Load()
    {
        _showEntries.Clear();

        string s = PlayerPrefs.GetString(saveKey, string.Empty);
        Debug.LogFormat("shop items {0} load: {1}", _type, s);

        if (string.IsNullOrEmpty(s))
        {
            return;
        }

        // Ids that fail to parse or are unknown to the table are skipped. Loaded ids are not
        // filtered by type or IsShow.
        string[] arr = s.Split(',');
        foreach (string str in arr)
        {
            int id;

            if (int.TryParse(str, out id))
            {
                ZTableIapStore.Entry item = ZTableManager.Instance.GetIapStoreByID(id);
                if (item != null)
                {
                    _showEntries.Add(item);
                }
            }
        }
    }

    private void Save()
    {
        string s = string.Join(",", _showEntries.Select(e => e.Id.ToString()).ToArray());
        Debug.LogFormat("shop items {0} save: {1}", _type, s);
        PlayerPrefs.SetString(saveKey, s);
    }

    private void AddPurchase(ZTableIapStore.Entry entry)
    {
        // 처음 상품보다 가격이 낮은 것들을 스왑
        SortShowEntries();

        // The list is sorted from highest price down, so the first entry priced at or below the
        // purchase cuts off everything after it, leaving only dearer entries.
        for (int i = 0; i < _showEntries.Count; i++)
        {
            if (_showEntries[i].PurchaseDollar <= entry.PurchaseDollar)
            {
                _showEntries.RemoveRange(i, _showEntries.Count - i);
            }
        }

        // 이 보다 비싼 것들 추가
        int index = _entries.IndexOf(entry);

        // Walks from the bought entry toward dearer ones. With prices [50, 20, 10, 5, 2] and a
        // show count of 4, buying 10 adds 10, 20 and 50, then the next loop adds 5. An entry
        // missing from _entries gives index -1, which skips this loop.
        for (int i = index; _showEntries.Count < _showCount && i >= 0; i--)
        {
            if (entry.Type == "beginner" && i == index)
            {
                // 초보자 패키지는 자신을 추가하지 않는다.
                continue;
            }
            if (!_showEntries.Contains(_entries[i]))
            {
                _showEntries.Add(_entries[i]);
            }
        }

        // 모자르면 다음 상품 충족
        for (int i = index + 1; _showEntries.Count < _showCount && i < _entries.Count; i++)
        {
            if (!_showEntries.Contains(_entries[i]))
            {
                _showEntries.Add(_entries[i]);
            }
        }

        Save();
    }

    public static void AddPurchase(int id)
    {
        ZTableIapStore.Entry entry = ZTableManager.Instance.GetIapStoreByID(id);
        if (entry == null)
        {
            return;
        }

        // The constructor loads the saved list for the entry's type before the purchase is applied
        // and saved.
        var obj = new ZShopShowItems(entry.Type);
        obj.AddPurchase(entry);
    }

    public List<ZTableIapStore.Entry> GetFullList()
    {
        // Chosen entries come first, ordered by Order ascending; then the remaining entries follow
        // in price order, highest first.
        List<ZTableIapStore.Entry> r = new List<ZTableIapStore.Entry>(_showEntries);
        r.Sort((a, b) => {
            return a.Order - b.Order;
        });
        foreach (ZTableIapStore.Entry e in _entries)
        {
            if (!_showEntries.Contains(e))
            {
                r.Add(e);
            }
        }
        return r;
    }
}
