
/// <summary>
/// Records one in-app purchase payout: the product, type, subtype, quantity, slot and values it
/// grants, plus the store transaction id once known. The constructor stamps a track number from
/// ZIAP.GenerateTrackNo and marks the payout first. ToJSON and FromJSON round-trip it for
/// ZIAPGamePayouts, and an object rebuilt by FromJSON has isFirst false, so the flag tells payouts
/// created in this run from ones loaded back.
/// </summary>
public class ZIAPGamePayout
{
    public ZIAPGamePayout(string productId, string type, string subType, int quantity, string slot, float value, float valueBefore)
    {
        this.productId = productId;
        this.type = type;
        this.subType = subType;
        this.quantity = quantity;
        this.slot = slot;
        this.value = value;
        this.valueBefore = valueBefore;
        // ToJSON doesn't write zenTrackNo, so a payout read back through FromJSON gets a newly
        // generated number, not its earlier one.
        this.zenTrackNo = ZIAP.GenerateTrackNo();
        this.isFirst = true;
    }

    public string productId { get; set; }

    /// <summary>
    /// No constructor argument sets jsonData; only FromJSON assigns it, so a freshly built payout
    /// has it null.
    /// </summary>
    public string jsonData { get; private set; }

    public string type { get; private set; }

    public string subType { get; private set; }

    public int quantity { get; private set; }

    public string slot { get; private set; }

    public float value { get; private set; }

    public float valueBefore { get; private set; }

    public string zenTrackNo { get; private set; }

    public string transactionId { get; set; }

    public bool isFirst { get; set; }
    
    public override string ToString() {
        return "IAP >> payout: zenTrackNo = " + this.zenTrackNo + ", pId = " + this.productId + ", tId = " + this.transactionId;
    }

    public JSONObject ToJSON(bool includeProductId = true) {
        var jsonObject = new JSONObject();
        if (includeProductId) {
            jsonObject.SetField("productId", productId);
        }
        jsonObject.SetField("jsonData", jsonData);
        jsonObject.SetField("type", type);
        jsonObject.SetField("subType", subType);
        jsonObject.SetField("quantity", quantity);
        jsonObject.SetField("slot", slot);
        jsonObject.SetField("value", value);
        jsonObject.SetField("valueBefore", valueBefore);
        jsonObject.SetField("transactionId", transactionId);
        return jsonObject;
    }

    public static ZIAPGamePayout FromJSON(JSONObject obj) {
        string productId = null;
        string jsonData = null;
        string type = null;
        string subType = null;
        int quantity = 0;
        // Each local keeps its default when its key is absent; slot starts empty while the other
        // strings start null.
        string slot = string.Empty;
        float value = 0;
        float valueBefore = 0;
        string transactionId = null;
        obj.GetField(ref productId, "productId", null);
        obj.GetField(ref jsonData, "jsonData", null);
        obj.GetField(ref type, "type", null);
        obj.GetField(ref subType, "subType", null);
        obj.GetField(ref quantity, "quantity", null);
        obj.GetField(ref slot, "slot", null);
        obj.GetField(ref value, "value", null);
        obj.GetField(ref valueBefore, "valueBefore", null);
        obj.GetField(ref transactionId, "transactionId", null);

        var payout = new ZIAPGamePayout(productId, type, subType, quantity, slot, value, valueBefore);
        payout.jsonData = jsonData;
        payout.transactionId = transactionId;
        payout.isFirst = false;
        return payout;
    }
}
