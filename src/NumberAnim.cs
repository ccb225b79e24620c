using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

/// <summary>
/// A number shown on labels that counts toward a new value over the frames its Update is called
/// in, instead of jumping to it.
/// </summary>
public class NumberAnim
{
    public enum IncType
    {
        VALUE,  // moves by the speed each Update
    }

    private string _format;
    private long _min;
    private long _max;
    private long _current;
    private long _target;
    private int _speed = 1;
    private List<Text> _texts = new List<Text>();

    public NumberAnim(IncType incType, string format, int min, uint max, int start)
    {
        _format = format;
        _min = min;
        _max = max;
        _current = Clamp(start);
        _target = _current;
    }

    public void AddUIText(Text text)
    {
        _texts.Add(text);
        Show();
    }

    public void SetSpeed(int speed)
    {
        _speed = Math.Max(1, speed);
    }

    public void ChangeTo(int value)
    {
        _target = Clamp(value);
    }

    public void Update()
    {
        if (_current == _target)
            return;
        if (_current < _target)
            _current = Math.Min(_target, _current + _speed);
        else
            _current = Math.Max(_target, _current - _speed);
        Show();
    }

    long Clamp(long value)
    {
        return Math.Max(_min, Math.Min(_max, value));
    }

    /// <summary>
    /// A format that prints nothing for zero (such as "###,###") still shows "0".
    /// </summary>
    void Show()
    {
        string s = _current.ToString(_format, CultureInfo.InvariantCulture);
        if (s.Length == 0)
            s = "0";
        foreach (Text t in _texts)
        {
            if (t != null)
                t.text = s;
        }
    }
}
