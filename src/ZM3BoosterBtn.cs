/*
 * Drives one in-game booster button. Init loads the table entry and the sub-item icons. Clicking
 * either opens the buy dialog when the user has none left, or toggles the expand panel of
 * sub-items when the booster has them. Otherwise the click starts the booster at once.
 * StartBooster and FinishBooster come in pairs: they set and clear the dialog masks, the dialog's
 * current boosterId, and the controller's booster state. They also pause and resume the game.
 * _isAnimationPlaying, set by DoAnimation, blocks clicks while an animation plays.
 */
using System;
using TaldaVel;
using UnityEngine;
using UnityEngine.UI;

public class ZM3BoosterBtn : ZComponentBase {

    public Button button;
    public Image icon;
    public GameObject locked;
    public GameObject buy;
    public Text num;
    public GameObject choose;
    public GameObject expand;
    public GameObject mask;
    public GameObject[] expandChooses;
    public Image[] subs;

    public Animation[] expandAnis;
    public Animation ani;

    /// <summary>
    /// Set only in Init; UpdateBooster and OnClick dereference it, so Init must run with a non-null
    /// entry first.
    /// </summary>
    private ZTableBooster.Entry _entry;
    /// <summary>
    /// Cached main icon; UpdateBooster reloads it only while null, and UseSubItem nulls it so the
    /// next update restores the main icon.
    /// </summary>
    private Sprite _origin;
    private ZEraseGameDialog _dialog;
    private bool _isEditor = false;
    /// <summary>
    /// True between StartBooster and FinishBooster; a second click in that span ends the booster
    /// instead of starting it again.
    /// </summary>
    private bool _boosterButtonPressed = false;
    private bool _isAnimationPlaying = false;

    public string boosterId { get; set; }
    

    void Start()
    {
        // Plays the add animation only for a positive change on this button's booster, then
        // refreshes the count whether the change is positive or not.
        GetEventComp().Listen<GameEvents.BoosterChange>(delegate(GameEvents.BoosterChange evt)
        {
            if (boosterId == evt.boosterId)
            {
                if(ani != null && evt.changeCount > 0)
                {
                    ani.Play("UI_game_booster_add");
                }
                UpdateBooster();
            }
        });
        // Re-evaluates with the closed flag set, which is what lets a pending unlock animation
        // finally play.
        GetEventComp().Listen<GameEvents.GameTargetDisplayDialogClosed>(delegate(GameEvents.GameTargetDisplayDialogClosed evt)
        {
            UpdateBooster(true);
        });
    }

    public void Init(ZEraseGameDialog dialog, ZTableBooster.Entry entry, bool isEditor)
    {
        if (entry != null)
        {
            _dialog = dialog;
            _entry = entry;
            _isEditor = isEditor;
            boosterId = entry.Id;
            choose.SetActive(false);
            UpdateBooster();
            InitExpand();
        }
    }

    private void InitExpand()
    {
        ZTableBooster.Entry b = ZTableManager.Instance.GetBoosterByID(boosterId);
        // Sub icons beyond the length of the subs array are still loaded but not shown.
        for (int i = 0; i < b._ResourceSubCount; i++)
        {
            Sprite sp = ZResourceManager.Instance.CreateSync<Sprite>(b.GetResourceSubByIndex(i));
            if (subs.Length > i)
            {
                subs[i].overrideSprite = sp;
            }
        }

        expand.SetActive(false);
    }

    public void UpdateBooster(bool targetDisplayDialogClosed = false)
    {
        if (_origin == null)
        {
            _origin = ZResourceManager.Instance.CreateSync<Sprite>(_entry.Resource);
            icon.overrideSprite = _origin;
        }
        if (_isEditor)
        {
            locked.gameObject.SetActive(false);
            // Editor mode always shows a fixed count and no lock or buy state.
            num.text = "9999";
            num.gameObject.SetActive(true);
            buy.gameObject.SetActive(false);
        }
        else
        {
            bool unlock = FennoDorRuntime.Instance.userData.m3UserData.IsBoosterUnlocked(_entry.Id);
            string userid = FennoDorRuntime.Instance.userData.GetUserId();
            // Per-user, per-booster PlayerPrefs flag, 0 until the unlock animation has been
            // consumed; ZM3BoosterItem reads and writes the same key format.
            string keyName = "booster" + userid + _entry.Id;
            bool ani_unlock = unlock && (PlayerPrefs.GetInt(keyName, 0) == 0);
            ZM3UserData m3data = FennoDorRuntime.Instance.userData.m3UserData;
            int count = m3data.GetBoosterCount(boosterId);
            if (count > 0)
            {
                num.text = count.ToString();
            }
            else
            {
                num.text = string.Empty;
            }

            if (unlock)
            {
                if (ani_unlock)
                {
                    if (count > 0)
                    {
                        // For a newly unlocked booster that has stock, the unlock animation waits
                        // for the target display dialog to close; until then it keeps showing the
                        // lock animation. Example: unlocked, count 3, flag 0, dialog still open,
                        // so the lock animation plays.
                        if(targetDisplayDialogClosed)
                        {
                            // The flag is written before playing, so the unlock animation runs
                            // once per user and booster; clicks are blocked for 1.9 seconds.
                            PlayerPrefs.SetInt(keyName, 1);
                            ani.Stop();
                            ani.Play("UI_game_booster_unlock");
                            DoAnimation(1.9f);
                        }
                        else
                        {
                            ani.Play("UI_game_booster_lock");
                        }
                    }
                    else
                    {
                        // A newly unlocked booster with no stock skips the animation but still
                        // marks the flag, then shows the buy marker.
                        if (ani_unlock)
                        {
                            PlayerPrefs.SetInt(keyName, 1);
                        }
                        if (count > 0)
                        {
                            num.text = count.ToString();
                            num.gameObject.SetActive(true);
                            buy.gameObject.SetActive(false);
                        }
                        else
                        {
                            num.gameObject.SetActive(false);
                            buy.gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    if (ani_unlock)
                    {
                        PlayerPrefs.SetInt(keyName, 1);
                    }
                    // Count above zero shows the number; zero hides it and shows the buy marker
                    // instead.
                    if (count > 0)
                    {
                        num.text = count.ToString();
                        num.gameObject.SetActive(true);
                        buy.gameObject.SetActive(false);
                    }
                    else
                    {
                        num.gameObject.SetActive(false);
                        buy.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                ani.Play("UI_game_booster_lock");
            }
        }
    }

    public void BuyBooster(string boosterId)
    {
        ZM3BuyBooster2TypeDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Buy_Booster_2type_Dialog") as ZM3BuyBooster2TypeDialog;
        // On a successful purchase, every booster except in_shuffle re-enters OnClick so it starts
        // right away with the new stock. The gem cost is passed to the runtime whether or not
        // OnClick ran.
        dialog.Init(boosterId, (successed, costGem) =>
        {
            if (successed)
            {
                if (!boosterId.Equals("in_shuffle"))
                {
                    this.OnClick();
                }
                this._dialog.controller.eraseRuntime.CostGemInGame(costGem);
            }
        });
    }

    public void OnClick()
    {
        if (_isAnimationPlaying) return;
        // The controller can veto booster use; in that case the click is ignored with no sound.
        if (!_dialog.controller.CanUserBooster()) return;
        GetEventComp().Send(GameEvents.PlaySound.Create("m_pre_booster_choose"));
        // Editor mode treats every booster as unlocked.
        bool _unlock = _isEditor ? true : FennoDorRuntime.Instance.userData.m3UserData.IsBoosterUnlocked(_entry.Id);
        if (!_unlock)
        {
            string tip = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_UNLOCK_ITEM", _entry.UnlockLevel);
            Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(tip));
            return;
        }

        bool showDialog = true;
        ZTableBooster.Entry b = ZTableManager.Instance.GetBoosterByID(boosterId);
        if (b == null) return;
        if (!_isEditor)
        {
            ZM3UserData m3data = FennoDorRuntime.Instance.userData.m3UserData;
            int count = m3data.GetBoosterCount(boosterId);
            // With zero or less in stock the click becomes a purchase, and the booster only starts
            // from the buy dialog's success callback.
            if (count <= 0)
            {
                BuyBooster(boosterId);
                showDialog = false;
            }
        }

        if(showDialog)
        {
            if (_boosterButtonPressed)
            {
                FinishBooster();
            }
            else
            {
                bool hasSub = false;
                // Any non-empty sub resource means the booster offers sub-items that are picked
                // from the expand panel.
                for (int i = 0; i < b._ResourceSubCount; i++)
                {
                    if(!string.IsNullOrEmpty(b.GetResourceSubByIndex(i)))
                    {
                        hasSub = true;
                    }
                }
                _dialog.SetBoosterGuidPage(_entry, true);
                if (hasSub)
                {
                    EnableExpandButtons();
                }
                else
                {
                    DisableExpandButtons();
                    // Boosters without sub-items start immediately with item index 0.
                    StartBooster(0);
                }
            }
        }
    }

    private void StartBooster(int itemIndex)
    {
        ani.Play("UI_game_booster_select");
        _boosterButtonPressed = true;
        SetUsing(true);
        
        _dialog.SetBoosterMask();
        _dialog.boosterId = boosterId;
        _dialog.controller.OnBooster(boosterId, itemIndex);
        _dialog.SetOtherBoosterMask(boosterId, true);
        // in_shuffle needs no board tap: it is applied at the zero coordinate at once, reports
        // completion if the tap succeeds, and ends in the same call.
        if(boosterId.Equals("in_shuffle"))
        {
            ani.Play("UI_game_booster_click");
            string result;
            if (_dialog.controller.BoosterTapElement(ZCoordinate.zero, out result))
            {
                GetEventComp().Send(GameEvents.UseBoosterItemDone.Create(true, boosterId));
            }
            FinishBooster();
        }
        else
        {
            // Other boosters pause the game but keep input enabled so the player can tap a target
            // cell.
            Pause(false);
        }
    }

    public void FinishBooster()
    {
        if (!boosterId.Equals("in_shuffle"))
        {
            ani.Play("UI_game_booster_idle");
        }
        _boosterButtonPressed = false;
        SetUsing(false);
        // Refreshes the count after use; FinishBooster undoes each step StartBooster took on the
        // dialog and controller.
        UpdateBooster();

        DisableExpandButtons();
        _dialog.SetMaskDisable();
        _dialog.boosterId = string.Empty;
        _dialog.controller.OnEndBooster();
        _dialog.SetOtherBoosterMask(boosterId, false);
        _dialog.SetBoosterGuidPage(_entry, false);
        Resume();
    }

    public void EnableExpandButtons()
    {
        // Acts as a toggle: a second click while the panel is open closes it and restores the
        // masks without starting the booster.
        if(expand.activeSelf)
        {
            DisableExpandButtons();
            _dialog.SetMaskDisable();
            _dialog.SetOtherBoosterMask(boosterId, false);
            _dialog.SetBoosterGuidPage(_entry, false);
            Resume();
        }
        else
        {
            string name = "UI_game_booster_open";
            ani.Play("UI_game_booster_open");
            DoAnimation(0.33f);
            AnimationClip clip = ani.GetClip(name);
            if (clip != null)
            {
                // Sends the expanded event after the open clip's full length; if the clip is
                // missing, no event is sent.
                this.Delay(clip.length, delegate
                    {
                        GetEventComp().Send(FennoDorEventBase<GameEvents.EraseBoosterItemExpanded>.Create());
                    });
            }
            // Pauses the game with input enabled while a sub-item is chosen.
            Pause(false);

            _dialog.SetExpandMask();
            _dialog.boosterId = boosterId;
            _dialog.SetOtherBoosterMask(boosterId, true);
        }
    }

    private void Resume()
    {
        if (_dialog.controller != null)
        {
            _dialog.controller.Resume();
        }
    }
    private void Pause(bool disableInput = true)
    {
        if (_dialog.controller != null)
        {
            _dialog.controller.Pause(disableInput);
        }
    }

    public void DisableExpandButtons()
    {
        // Does nothing when the panel is not active. expandAnis must have at least as many entries
        // as expandChooses.
        if (expand.activeSelf)
        {
            ani.Play("UI_game_booster_close");
            DoAnimation(0.283f);

            for (int i = 0; i < expandChooses.Length; i++)
            {
                expandAnis[i].Play("UI_game_booster_idle");
                expandChooses[i].SetActive(false);
            }
        }
    }

    public void OnExpandButtonClick(int index)
    {
        if (_isAnimationPlaying) return;
        GetEventComp().Send(GameEvents.PlaySound.Create("m_pre_booster_choose"));
        for (int i = 0; i < expandChooses.Length; i++)
        {
            if (i == index)
            {
                // The chosen sub-item keeps its selection animation and the others are reset; the
                // index then becomes the item index passed to the controller.
                expandAnis[index].Play("UI_game_booster_select");
            }
            else
            {
                expandAnis[i].Play("UI_game_booster_idle");
                expandChooses[i].SetActive(false);
            }
        }
        StartBooster(index);
    }

    public void SetMask(bool enable)
    {
        mask.SetActive(enable);
        // A masked button also stops receiving raycasts, so the mask blocks clicks on it.
        button.targetGraphic.raycastTarget = !enable;
    }

    public bool UseSubItem(int index)
    {
        // Returns false and leaves the icon unchanged when the sub resource at that index is
        // empty.
        string res = _entry.GetResourceSubByIndex(index);
        if (!string.IsNullOrEmpty(res))
        {
            icon.overrideSprite = ZResourceManager.Instance.CreateSync<Sprite>(res);
            _origin = null;
            return true;
        }
        return false;
    }

    public void SetUsing(bool isUsing)
    {
        choose.SetActive(isUsing);
    }

    public GameObject GetSubBooster(int index)
    {
        return subs[index].gameObject;
    }

    private void DoAnimation(float duration)
    {
        _isAnimationPlaying = true;
        button.enabled = false;
        // Clicks stay disabled for the given number of seconds, then both guards are released
        // together.
        this.Delay(duration, delegate
        {
            button.enabled = true;
            _isAnimationPlaying = false;
        });
    }
}
