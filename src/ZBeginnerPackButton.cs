/*
 * Drives the beginner-pack button. If no pack entry exists it hides itself. Once a second it shows
 * or hides itself by the pack's unlock and active state and refreshes a countdown label. The first
 * time the pack dialog closes, it plays an appear animation after a short delay and stores a
 * PlayerPrefs flag, so later sessions skip that animation. Clicking sends an event asking for the
 * pack dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZBeginnerPackButton : ZComponentBase
{
    public Text leftTimeLabel;
    public ZComponentBase animRoot;     // has idle anim

    ZTableIapStore.Entry _beginnerEntry;
    bool _hasPlayedEnter;
    const string KeyHasPlayed = "beginner.button.enter";
    const string AnimIdle = "UI_main_beginnerpack_idle";
    const string AnimAppear = "UI_main_beginnerpack_appear";

    /// <summary>
    /// Last remaining time written to the label; the text is rewritten only when this changes.
    /// </summary>
    int _lastRemainTime = -1;

    private void Start()
    {
        _hasPlayedEnter = PlayerPrefs.GetInt(KeyHasPlayed, 0) == 1;
        var entries = FennoDorTableTools.GetBeginnerPackEntries();
        if (entries.Length == 0)
        {
            Debug.LogError("Can't find beginner pack!");
            gameObject.SetActive(false);
            return;
        }
        _beginnerEntry = entries[0];

        CheckButton();

        animRoot.PlayAnimation(AnimIdle);
        var ec = GetEventComp();
        ec.Listen<GameEvents.BeginnerPackDialogClosed>(evt =>
        {
            // Unity's overloaded == catches a component that was destroyed while this listener
            // stayed registered.
            if (this == null)
                return;

            if(!_hasPlayedEnter)
            {
                // Hidden for 0.7 s, then reactivated so the appear animation plays from nothing
                // before idle loops again.
                animRoot.gameObject.SetActive(false);
                this.Delay(0.7f, () =>
                {
                    animRoot.gameObject.SetActive(true);
                    animRoot.PlayAnimation(AnimAppear, () => 
                    {
                        animRoot.PlayAnimation(AnimIdle);
                    });
                });

                // Set at once, not after the delay, so another close during the delay schedules no
                // second appear.
                _hasPlayedEnter = true;
                PlayerPrefs.SetInt(KeyHasPlayed, 1);
            }
        });

        GameUtils.ScheduleTimedCallback(gameObject, 1.0f, CheckButton);
    }

    bool CheckButton()
    {
        if (_beginnerEntry == null)
            return true;

        bool show = true;
        // Either check failing hides the button.
        if (!FennoDorTableTools.IsBeginnerPackUnlocked())
        {
            show = false;
        }
        if (!FennoDorTableTools.HasActiveBeginnerPack())
        {
            show = false;
        }
        if (show != gameObject.activeSelf)
        {
            gameObject.SetActive(show);
        }
        if (show)
        {
            int left = FennoDorTableTools.GetPackLeftTime(_beginnerEntry);
            if (left != _lastRemainTime)
            {
                leftTimeLabel.text = GameUtils.DurationToHMS(left);
                _lastRemainTime = left;
            }
        }

        // always return false
        return false;
    }

    public void OnBuy()
    {
        GetEventComp().Send(GameEvents.BeginnerPackShowDialog.Create());
    }
}
