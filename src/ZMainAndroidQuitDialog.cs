using UnityEngine;

/// <summary>
/// Asks whether to leave the game (GameAskForQuit): confirming sends GameQuit, closing plays on.
/// </summary>
public class ZMainAndroidQuitDialog : FennoDorDialogBase
{
	public void OnConfirm()
	{
		this.GetEventComp().Send(GameEvents.GameQuit.Create());
	}
}
