/*
 * A help dialog for the weekly challenge that adds nothing to FennoDorDialogBase.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZMainWeeklyChallengeHelpDialog : FennoDorDialogBase
{
}
