using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog behavior comes wholly from FennoDorDialogBase; this type only gives it its own name.
/// </summary>
public class ZMainPrivacyDialog : FennoDorDialogBase
{
}
