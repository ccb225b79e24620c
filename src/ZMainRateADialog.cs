/*
 * First rating prompt. The close button and the not-really choice both report enjoy_no, pop the
 * dialog, then send DontRateIt and run the stored callback. Choosing love-it reports enjoy_yes
 * and, once the dialog is popped, sends PopUpRateBDialog carrying the stored callback instead of
 * calling it.
 */
using GameEvents;
using System;
using UnityEngine;


public class ZMainRateADialog : FennoDorDialogBase
{
    private Action _onCloseCallback;

    public void Init(Action onCloseCallback)
    {
        _onCloseCallback = onCloseCallback;    
    }

    public override void OnClose()
    {
        close();
    }

    public void OnNotReally()
    {
        close();
    }

    public void OnLoveIt()
    {
        GetEventComp().Send(ZGB_SendSystemTapBi.Create("enjoy_yes"));
        Action closeCallback = () =>
        {
            GetEventComp().Send(PopUpRateBDialog.Create(_onCloseCallback));
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, closeCallback);
    }

    private void close()
    {
        GetEventComp().Send(ZGB_SendSystemTapBi.Create("enjoy_no"));
        Action closeCallback = () =>
        {
            GetEventComp().Send(DontRateIt.Create());
            if (_onCloseCallback != null)
            {
                _onCloseCallback();
            }
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, closeCallback);
    }
}
