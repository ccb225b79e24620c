/// <summary>
/// Share state kept in the profile: when the last match-3 win share fired.
/// </summary>
public class ZShareData : IJsonUserData
{
    private ZUserData _userData;
    private ZUserDataSerializer<ZShareData> _serializer;

    [ZUserDataField] private int _lastWinShareTime;

    /// <summary>
    /// The profile passed in is the one notified on each change to lastWinShareTime.
    /// </summary>
    public ZShareData(ZUserData user)
    {
        _userData = user;
        _serializer = new ZUserDataSerializer<ZShareData>();
    }

    public int lastWinShareTime
    {
        get { return _lastWinShareTime; }
        set
        {
            _lastWinShareTime = value;
            // Every assignment tells the owning profile its data changed, even when the new value
            // equals the old one.
            _userData.NotifyDataChange();
        }
    }

    public void FromJson(JSONObject json)
    {
        // A null json leaves the stored time as it was and never reaches the serializer.
        if (json == null)
        {
            return;
        }

        _serializer.FromJson(this, json);
    }

    public JSONObject ToJson()
    {
        return _serializer.ToJson(this);
    }
}
