/*
 * Catches an ArgumentOutOfRangeException from InputField's LateUpdate, then sends the current text
 * to value-changed listeners and refreshes the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ZInputField : InputField
{
    protected override void LateUpdate()
    {
        try
        {
            base.LateUpdate();
        }
        catch (ArgumentOutOfRangeException)
        {
            onValueChanged?.Invoke(text);
            UpdateLabel();
        }
    }
}
