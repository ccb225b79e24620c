/*
 * Keeps the list of pending purchase payouts and mirrors it to a JSON file. AddPayout appends a
 * payout, makes it current and saves; SetTransIdForCurrentPayout later attaches the store
 * transaction id; CompletePayout or CancelPayoutIfExist drop it again. Each change rewrites the
 * whole file at FilePath, and FromJSON rebuilds the list from the index-keyed object that ToJSON
 * writes. Lookups by transaction id scan the list and return the first match.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.IO;

public class ZIAPGamePayouts {
    private string _filePath;
    private ZIAPGamePayout _curPayout;
    public List<ZIAPGamePayout> _payouts = new List<ZIAPGamePayout>();
    public ZIAPGamePayouts() {
    }

    public string FilePath {
        get {
            return _filePath;
        }
        set {
            _filePath = value;
        }
    }

    public List<ZIAPGamePayout> List {
        get { return _payouts; }
    }

    public JSONObject ToJSON(bool includeProductId = true) {
        var jsonObject = new JSONObject();
        for (int i = 0, cnt = _payouts.Count; i < cnt; i++) {
            // Entries are keyed by list index as a string, "0", "1", and so on, which is the shape
            // _FromJSON reads back.
            jsonObject.SetField(i.ToString(), _payouts[i].ToJSON(true));
        }
        return jsonObject;
    }

    private void _FromJSON(JSONObject jsonObject) {
        _payouts = new List<ZIAPGamePayout>();
        int key = 0;
        var obj = jsonObject.GetField(key.ToString());
        // Reading stops at the first missing index, so keys 0, 1 and 3 load only two payouts.
        while (obj != null) {
            _payouts.Add(ZIAPGamePayout.FromJSON(obj));
            key++;
            obj = jsonObject.GetField(key.ToString());
        }
    }

    public static ZIAPGamePayouts FromJSON(JSONObject jsonObject) {
        var payouts = new ZIAPGamePayouts();
        payouts._FromJSON(jsonObject);
        return payouts;
    }

    public void AddPayout(ZIAPGamePayout payout) {
        _curPayout = payout;
        _payouts.Add(payout);
        if (_filePath != null) {
            Save(_filePath);
        }
    }

    public void Save() {
        if (!string.IsNullOrEmpty(_filePath)) {
            Save(_filePath);
        }
    }

    public void Save(string filePath) {
        _filePath = filePath;
        try {
            var jsonObject = ToJSON();
            File.WriteAllText(filePath, jsonObject.ToString(true), Encoding.UTF8);
        } catch (System.Exception ex) {
            Console.WriteLine(ex);
            // The exception is logged, then rethrown, so a failed write also fails AddPayout and
            // the other methods that save.
            throw;
        }
    }

    public bool GetIsFirstByTransactionId(string transId) {
        foreach (var payout in _payouts) {
            // This is string equality, so a null transId matches a payout whose transaction id
            // hasn't been set yet.
            if (payout.transactionId == transId) {
                return payout.isFirst;
            }
        }

        return false;
    }

    public string GetTrackNoByTransactionId(string transId) {
        foreach (var payout in _payouts) {
            if (payout.transactionId == transId) {
                return payout.zenTrackNo;
            }
        }
        return string.Empty;
    }

    public ZIAPGamePayout GetPayoutByTransactionId(string transId) {
        foreach (var payout in _payouts) {
            if (payout.transactionId == transId) {
                return payout;
            }
        }
        return null;
    }

    public void SetTransIdForCurrentPayout(string transId, string productId) {
        // The product check keeps a transaction for another product off the current payout: with a
        // current gem_10 payout, a call for gem_50 changes nothing.
        if (_curPayout != null && _curPayout.productId == productId) {
            _curPayout.transactionId = transId;
            Save();
        }
    }

    public void CompletePayout(string transId) {
        ZIAPGamePayout removePayout = null;
        foreach (var payout in _payouts) {
            if (payout.transactionId == transId) {
                removePayout = payout;
                break;
            }
        }

        // If nothing matched, Remove(null) removes nothing, but the file is still rewritten.
        _payouts.Remove(removePayout);
        Save();
    }

    public void CancelPayoutIfExist() {
        if (_curPayout != null) {
            _payouts.Remove(_curPayout);
            Save();
        }
    }
}
