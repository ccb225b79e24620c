/*
 * Second rating prompt. The rate choice reports rate_yes and sends RateIt after the dialog pops;
 * the close button and no-thanks both report rate_no and send DontRateIt. Every path calls the
 * callback given to Init once the pop finishes.
 */
using GameEvents;
using System;

public class ZMainRateBDialog : FennoDorDialogBase
{
    private Action _onCloseCallback;

    /// <summary>
    /// If Init is never called, the callback stays null and every path skips it.
    /// </summary>
    public void Init(Action onCloseCallback)
    {
        _onCloseCallback = onCloseCallback;
    }

    public override void OnClose()
    {
        close();
    }

    public void OnNoThanks()
    {
        close();
    }

    public void OnRate()
    {
        GetEventComp().Send(ZGB_SendSystemTapBi.Create("rate_yes"));
        Action closeCallback = () =>
        {
            GetEventComp().Send(RateIt.Create());
            if (_onCloseCallback != null)
            {
                _onCloseCallback();
            }
        };
        Singleton<ZUIManager>.Instance.PopDialog(this, closeCallback);
    }

    private void close()
    {
        GetEventComp().Send(ZGB_SendSystemTapBi.Create("rate_no"));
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
