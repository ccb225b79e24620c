using System;
using UnityEngine;

/// <summary>
/// Base of every dialog that ZUIManager pushes and pops. Push plays appearAnimation and pop plays
/// disappearAnimation, when the dialog has them; a dialog closes itself through OnClose.
/// </summary>
public class FennoDorDialogBase : ZComponentBase
{
    public AnimationClip appearAnimation;
    public AnimationClip disappearAnimation;

    [SerializeField]
    protected bool _isIgnoreMask;
    private bool _isClosing;

    /// <summary>
    /// Fires once the dialog has disappeared, right before it is destroyed.
    /// </summary>
    public event Action ClosedEvent;

    public string dialogName { get; set; }

    public ZUIManager dialogManager { get; set; }

    public ZUIManager.UIResolutionType resolutionType { get; set; }

    public bool isClosing
    {
        get { return _isClosing; }
    }

    public bool isIgnoreMask
    {
        get { return _isIgnoreMask; }
        set { _isIgnoreMask = value; }
    }

    /// <summary>
    /// Returns the length of the appear animation, 0 when there is none.
    /// </summary>
    public virtual float OnPush(Action callback)
    {
        return PlayAppear(callback);
    }

    /// <summary>
    /// Returns the length of the disappear animation, 0 when there is none.
    /// </summary>
    public virtual float OnPop(Action callback)
    {
        _isClosing = true;
        return Disappear(callback);
    }

    public void Appear(Action callback)
    {
        SetVisible(true);
        PlayAppear(callback);
    }

    public void SetVisible(bool visible)
    {
        gameObject.SetActive(visible);
    }

    private float PlayAppear(Action callback)
    {
        Action onFinished = () =>
        {
            OnAppearFinished();
            if (callback != null)
            {
                callback();
            }
        };
        if (appearAnimation == null)
        {
            onFinished();
            return 0;
        }
        return PlayAnimation(appearAnimation.name, onFinished);
    }

    protected virtual void OnAppearFinished()
    {
    }

    public virtual float Disappear(Action callback, bool needDestroy = true)
    {
        _isClosing = true;
        Action onFinished = () =>
        {
            if (callback != null)
            {
                callback();
            }
            if (ClosedEvent != null)
            {
                ClosedEvent();
            }
            if (needDestroy)
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        };
        if (disappearAnimation == null)
        {
            onFinished();
            return 0;
        }
        return PlayAnimation(disappearAnimation.name, onFinished);
    }

    //关闭对话框，子类可重写以拦截或附加操作
    public virtual void OnClose()
    {
        CloseDialog();
    }

    //直接关闭，不经过OnClose
    public void CloseDialog()
    {
        ZUIManager manager = dialogManager != null ? dialogManager : Singleton<ZUIManager>.Instance;
        manager.PopDialog(this);
    }

    //安卓返回键
    public virtual void OnBackKey()
    {
        OnClose();
    }

    public virtual void OnBecomeTop()
    {
    }

    public virtual void OnLoseTop()
    {
    }

    public virtual void InitForDailyTask(int dailyTaskId)
    {
    }

    public virtual void InitForFTE(string storyId)
    {
    }
}
