/*
 * Helpers over the IAP store table that match store product identifiers for the current platform
 * and list an entry's booster amounts. Both lookups scan entries in order, compare each entry's
 * platform-specific identifier with the given one and stop at the first match. ForAllBoosters
 * fills a shared count array in the same order as the name array, then passes each name and count
 * pair to the callback.
 */
using System;

public static class IapTableEntryExtension {
    /// <summary>
    /// Only the exact string "iOS" selects the iOS identifier. Any other platform string gets the
    /// Android one.
    /// </summary>
    public static string GetPlatformIdentifier(this ZTableIapStore.Entry entry) {
        return
            ZPlatformUtils.Instance.GetPlatform() == "iOS" ?
            entry.ProductIdentifierIos :
            entry.ProductIdentifierAndroid;
    }

    /// <summary>
    /// Returns 0 when no entry matches. With duplicate identifiers, the earliest entry wins.
    /// </summary>
    public static int GetIapIdByIdentifier(this ZTableIapStore table, string productId) {
        var count = table.entries.Count;
        for (var i = 0; i < count; i++) {
            var entry = table.entries[i];
            if (entry.GetPlatformIdentifier() == productId) {
                return entry.Id;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same scan as GetIapIdByIdentifier, but returns the whole entry, or null when nothing
    /// matches.
    /// </summary>
    public static ZTableIapStore.Entry GetIapEntryByIdentifier(this ZTableIapStore table, string productId) {
        var count = table.entries.Count;
        for (var i = 0; i < count; i++) {
            var entry = table.entries[i];
            if (entry.GetPlatformIdentifier() == productId) {
                return entry;
            }
        }
        return null;
    }

    private static readonly string[] _itemNames = new string[] {
        "unlimited_energy",
        "pre_double_bomb",
        "pre_line_erase",
        "pre_color_erase",
        "in_one_erase",
        "in_line_erase",
        "in_bomb_set",
        "in_shuffle",
        "fill_energy",
    };

    /// <summary>
    /// Static buffer reused by every call. Index i must hold the amount for _itemNames[i], so
    /// adding a booster means extending both arrays and the assignments below together.
    /// </summary>
    private static int[] _itemCounts = new int[_itemNames.Length];
    public static void ForAllBoosters(this ZTableIapStore.Entry entry, Action<string,int> callback) {
        _itemCounts[0] = entry.UnlimitedEnergy;
        _itemCounts[1] = entry.PreDoubleBomb;
        _itemCounts[2] = entry.PreLineErase;
        _itemCounts[3] = entry.PreColorErase;
        _itemCounts[4] = entry.InOneErase;
        _itemCounts[5] = entry.InLineErase;
        _itemCounts[6] = entry.InBombSet;
        _itemCounts[7] = entry.InShuffle;
        _itemCounts[8] = entry.FillEnergy;
        for (var i = 0; i < _itemNames.Length; i++) {
            callback.Invoke(_itemNames[i], _itemCounts[i]);
        }
    }
}
