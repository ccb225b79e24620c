using UnityEngine.UI;

/// <summary>
/// Sets a label to a TID through ZLocalizeLabel, so the label follows later language changes.
/// </summary>
public static class ZTextExtensions
{
    public static ZLocalizeLabel SetText(this Text label, string tid)
    {
        return ZLocalizeLabel.SetText(label, tid);
    }

    public static ZLocalizeLabel SetText(this Text label, string tid, int param)
    {
        return ZLocalizeLabel.SetText(label, tid, param);
    }

    public static ZLocalizeLabel ZSetLocalizeText(this Text label, string tid)
    {
        return ZLocalizeLabel.SetText(label, tid);
    }

    public static ZLocalizeLabel ZSetLocalizeText(this Text label, string tid, int param)
    {
        return ZLocalizeLabel.SetText(label, tid, param);
    }
}
