/*
 * Plays a sound when it starts and closes itself half a second after its appear animation
 * finishes.
 */
using DG.Tweening;
using UnityEngine;

namespace TaldaVel
{
public class ZM3NextPageDialog : FennoDorDialogBase {

    private void Start()
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("m_next"));
    }

    protected override void OnAppearFinished()
    {
        this.Delay(0.5f, CloseDialog);
    }
}
}
