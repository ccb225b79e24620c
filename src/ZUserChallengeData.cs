
/// <summary>
/// Stores one user's weekly challenge progress. Fields tagged ZUserDataField go through
/// ZUserDataSerializer. _state is untagged, so it is written separately as its enum name and parsed
/// back with CLOSE as the fallback; a null JSON is ignored, and JSON without _state leaves the
/// current state unchanged. Every setter and mutator calls NotifyDataChange on the owning
/// ZUserData. OpenNewChallenge sets a new id and zeroes the position and reset count, while
/// ResetChallenge keeps the id and adds one to the reset count. Both reopen the challenge, restore
/// the initial steps, mark it new and set the user's challenge tickets to zero. Neither touches
/// _rewardedStep, which AddRewardedStep raises together with _stepLeft, so it keeps growing across
/// resets. position changes only through SetPosition.
/// </summary>
public class ZUserChallengeData : IJsonUserData
{
    public enum State
    {
        OPEN,
        CLOSE
    }

    private ZUserData _userData;
    private ZUserDataSerializer<ZUserChallengeData> _serializer;

    [ZUserDataField] private int _id;
    private State _state;
    [ZUserDataField] private int _stepLeft;
    [ZUserDataField] private int _rewardedStep;
    [ZUserDataField] private int _position;
    [ZUserDataField] private int _resetTimes;
    [ZUserDataField] private bool _isNew;

    public ZUserChallengeData(ZUserData user)
    {
        _userData = user;
        _serializer = new ZUserDataSerializer<ZUserChallengeData>();
    }

    public int id
    {
        get { return _id; }
        set
        {
            _id = value;
            _userData.NotifyDataChange();
        }
    }

    public State state
    {
        get { return _state; }
        set
        {
            _state = value;
            _userData.NotifyDataChange();
        }
    }

    public int stepLeft
    {
        get
        {
            return _stepLeft;
        }
        set
        {
            _stepLeft = value;
            _userData.NotifyDataChange();
        }
    }

    public int rewardedStep
    {
        get
        {
            return _rewardedStep;
        }
    }

    public int position
    {
        get
        {
            return _position;
        }
    }

    public int resetTimes
    {
        get { return _resetTimes; }
        set
        {
            _resetTimes = value;
            _userData.NotifyDataChange();
        }
    }

    public bool isNew
    {
        get
        {
            return _isNew;
        }
        set
        {
            _isNew = value;
            _userData.NotifyDataChange();
        }
    }

    public void OpenNewChallenge(int id, int initStep)
    {
        _id = id;
        _state = State.OPEN;
        _position = 0;
        _stepLeft = initStep;
        _resetTimes = 0;
        _isNew = true;
        _userData.SetTicketsInChallenge(0);
        _userData.NotifyDataChange();
    }

    public void ResetChallenge(int initStep)
    {
        _state = State.OPEN;
        _position = 0;
        _stepLeft = initStep;
        ++_resetTimes;
        _isNew = true;
        _userData.SetTicketsInChallenge(0);
        _userData.NotifyDataChange();
    }

    public void CloseChallenge()
    {
        _state = State.CLOSE;
        _userData.NotifyDataChange();
    }

    public void SetPosition(int p)
    {
        _position = p;
        _userData.NotifyDataChange();
    }

    public void AddRewardedStep(int step)
    {
        _stepLeft += step;
        _rewardedStep += step;
        _userData.NotifyDataChange();
    }

    public void FromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }

        _serializer.FromJson(this, json);

        if (json.HasField("_state"))
        {
            _state = GameUtils.TryParseEnum(json.GetField("_state").str, State.CLOSE);
        }
    }

    public JSONObject ToJson()
    {
        var json = _serializer.ToJson(this);
        if (json != null)
        {
            json.SetField("_state", _state.ToString());
        }
        return json;
    }
}
