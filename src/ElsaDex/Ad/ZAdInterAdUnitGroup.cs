/*
 * A set of interstitial ad units that share one bidding type, with a soft size limit. Add enforces
 * the bidding match, uniqueness and Capacity. CacheAds and VisitAdUnits walk the set, skipping
 * null entries, and ToList copies it. HashSet order is unspecified, so units come in no guaranteed
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaDex.Ad
{
    public class ZAdInterAdUnitGroup
    {
        private HashSet<ZAdInterAdUnit> m_adUnits = new HashSet<ZAdInterAdUnit>();
        private int m_iCapacity;
        private bool m_bIsBidding;

        public ZAdInterAdUnitGroup()
        { }

        public bool IsBidding
        {
            get
            {
                return m_bIsBidding;
            }

            set
            {
                m_bIsBidding = value;
            }
        }

        public int Capacity
        {
            get
            {
                return m_iCapacity;
            }

            set
            {
                m_iCapacity = value;
            }
        }

        /// <summary>
        /// Example: Capacity 2 holding two units without an initial floor refuses a third such
        /// unit. A unit with an initial floor is still added, making the count 3 and raising
        /// Capacity to 3.
        /// </summary>
        public bool Add(ZAdInterAdUnit pAdUnit)
        {
            // Checked first, so a unit of the other bidding type is refused even when the group
            // has room.
            if (IsBidding != pAdUnit.IsBidding())
            {
                Debug.LogError(string.Format("Bidding type differ, adunit {0} is skipped", pAdUnit.GetAdUnitId()));
                return false;
            }
            if (m_adUnits.Contains(pAdUnit))
            {
                Debug.LogError("ZAdInterAdUnitGroup::Add, Can not add duplicate ad unit instance to one group");
                return false;
            }
            // Units without an initial floor are refused once the group is full. Units with an
            // initial floor are always accepted.
            if (!pAdUnit.IsInitFloor() && m_iCapacity <= m_adUnits.Count)
            {
                Debug.LogError("ZAdInterAdUnitGroup::Add, Can not add more ad unit into this group due to the capacity is full");
                return false;
            }
            m_adUnits.Add(pAdUnit);
            // Takes effect when a unit with an initial floor goes past Capacity. The capacity then
            // grows to match the count.
            if(pAdUnit.IsInitFloor() && m_iCapacity < m_adUnits.Count)
            {
                m_iCapacity = m_adUnits.Count;
            }
            return true;
        }

        public void Remove(ZAdInterAdUnit pAdUnit)
        {
            if (m_adUnits.Contains(pAdUnit))
            {
                m_adUnits.Remove(pAdUnit);
            }
        }

        public void CacheAds()
        {
            foreach (ZAdInterAdUnit adunit in m_adUnits)
            {
                if (adunit == null)
                {
                    continue;
                }
                adunit.CacheAd();
            }
        }

        /// <summary>
        /// The visitor must not add to or remove from this group, since changing a HashSet while
        /// foreach walks it throws InvalidOperationException.
        /// </summary>
        public void VisitAdUnits(Action<ZAdInterAdUnit> visitor)
        {
            if (visitor == null)
            {
                return;
            }
            foreach (ZAdInterAdUnit adunit in m_adUnits)
            {
                if (adunit == null)
                {
                    continue;
                }
                visitor(adunit);
            }
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it without touching the group's
        /// set.
        /// </summary>
        public List<ZAdInterAdUnit> ToList()
        {
            List<ZAdInterAdUnit> l = new List<ZAdInterAdUnit>();
            foreach (ZAdInterAdUnit adunit in m_adUnits)
            {
                l.Add(adunit);
            }
            return l;
        }
    }
}
