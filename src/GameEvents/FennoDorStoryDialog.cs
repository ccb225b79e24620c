/*
 * Drives one story dialog line. Init stores the story and content entries, decides whether to
 * autoplay, builds the UI with RefreshUI, then plays an optional background enter animation before
 * PlayUIOpenAnm starts the typewriter coroutine, the sound and the role animations. Input is gated
 * by the flags _opened, _continued, _skipped and _textAnimCompleted. Continuing or picking an
 * option closes the dialog and sends the next-step or next-story event, either after the close or,
 * when a follow-up dialog opens, straight away. Closing chains the UI and role close animations,
 * an optional background leave animation and then the base Disappear. The autoplay preference is
 * kept in PlayerPrefs under KEY_AUTOPLAYING and read at init, when the timer fires and by the
 * toggle.
 */
using System.Collections;
using ElsaDex;
using UnityEngine;
using UnityEngine.UI;

public class ZStoryDialogBase : FennoDorDialogBase
{
    public static int appearAnimId;
    /// <summary>
    /// PlayerPrefs key whose value is 1 when autoplay is on and anything else (default 0) when off.
    /// It is static and persisted, so the setting carries over to every later story dialog.
    /// </summary>
    public static string KEY_AUTOPLAYING = "isStoryAutoplaying";
    public GameObject goSkip;
    public GameObject goAutoplaying;
    public GameObject goNotAutoplaying;
    public GameObject goAutoplayRoot;
    public Text txtContent;
    public Image imgBg;
    public Image imgMid;
    public GameObject goTapToContinue;

    /// <summary>
    /// Role anchors. RolePosition 1 uses goPos1, 3 uses goPos2 and 2 uses goPos3, so the numbers do
    /// not match the field suffixes.
    /// </summary>
    public GameObject goPos1;
    public GameObject goPos2;
    public GameObject goPos3;

    /// <summary>
    /// Option buttons are used only by TYPE_NORMAL_WITH_OPTION, and each is shown only when its
    /// option string is set.
    /// </summary>
    public GameObject goOption1;
    public GameObject goOption2;
    public GameObject goOption3;
    public Text txtOption1;
    public Text txtOption2;
    public Text txtOption3;

    public Text txtMobileName;
    public Text txtMobileTitle;
    public Image imgMobileBg;

    /// <summary>
    /// Holder for the background enter and leave animations; goBgType1 or goBgType2 is activated to
    /// match BgAniEnter or BgAniLeave being 1 or 2.
    /// </summary>
    public GameObject goAnimationBg;
    public GameObject goBgType1;
    public GameObject goBgType2;

    public GameObject goContent;
    public GameObject goSpeech;

    /// <summary>
    /// Role object placed under one of the anchors. It stays null when the line has no role or
    /// loading fails, and the animation methods check it before touching it.
    /// </summary>
    private GameObject _roleGo;
    private GameObject _roleParent;

    /// <summary>
    /// _story supplies SkipType; _cfg supplies everything for this one line.
    /// </summary>
    protected ZTableStory.Entry _story;
    protected ZTableStoryContent.Entry _cfg;
    /// <summary>
    /// Pending autoplay timer. Null means none is scheduled, which keeps SetAutoplay(true) from
    /// scheduling a second one.
    /// </summary>
    protected LoopedCallback _autoPlayHandler;
    /// <summary>
    /// _continued stops repeated continue or option presses, _skipped is a second guard inside
    /// OnContinue, and _opened becomes true only when the UI open animation ends.
    /// </summary>
    protected bool _skipped;
    protected bool _continued;
    protected bool _opened;
    /// <summary>
    /// Running typewriter coroutine, kept so that a restart can stop it first.
    /// </summary>
    private IEnumerator _currentAnim;
    /// <summary>
    /// Localized full text that the typewriter reveals. It stays null when txtContent is not
    /// assigned, which makes the coroutine finish at once.
    /// </summary>
    private string _content;

    /// <summary>
    /// OnContinue sets _textAnimInterrupted to make the coroutine jump to the full text; the
    /// coroutine sets _textAnimCompleted when the text is fully shown.
    /// </summary>
    private bool _textAnimCompleted;
    private bool _textAnimInterrupted;

    /// <summary>
    /// Must run before the dialog is used. It expects non-null story and cfg and assigned
    /// goContent, goAnimationBg, goBgType1 and goBgType2.
    /// </summary>
    public void Init(ZTableStory.Entry story, ZTableStoryContent.Entry cfg)
    {
        isIgnoreMask = true;
        _story = story;
        _cfg = cfg;
        // Reset so that OnContinue treats the text as still revealing until ShowMsgAnim finishes.
        _textAnimCompleted = false;
        // Kept hidden through any background enter animation; PlayUIOpenAnm shows it.
        goContent.SetActive(false);
        if (cfg.Type == ZStoryDialogType.TYPE_WHATSAPP_MOBILE && goTapToContinue != null)
        {
            goTapToContinue.SetActive(false);
        }
            
        // Autoplay starts only when the saved preference is 1, AutoPlayTime is positive and the
        // type is normal, WhatsApp or description. The mobile-chat type always autoplays, whatever
        // the preference.
        int autoPlaying = PlayerPrefs.GetInt(KEY_AUTOPLAYING, 0);
        if (autoPlaying == 1 && _cfg.AutoPlayTime > 0
            && (_cfg.Type == ZStoryDialogType.TYPE_NORMAL || _cfg.Type == ZStoryDialogType.TYPE_WHATSAPP
                || _cfg.Type == ZStoryDialogType.TYPE_DESCRIPTION))
        {
            SetAutoplay(true);
        }
        else if (_cfg.Type == ZStoryDialogType.TYPE_WHATSAPP_MOBILE)
        {
            SetAutoplay(true);
        }
        // Runs before any open animation so that _roleGo already exists when PlayUIOpenAnm checks
        // it.
        RefreshUI();
        // BgAniEnter 1 or 2 picks clip Ani_story_bg_enter_1 or _2 and the matching background
        // variant; any other value goes straight to the open animation.
        if (_cfg.BgAniEnter == 1 || _cfg.BgAniEnter == 2)
        {
            // bg animation
            goAnimationBg.SetActive(true);
            goBgType1.SetActive(_cfg.BgAniEnter == 1);
            goBgType2.SetActive(_cfg.BgAniEnter == 2);
            Animation goBgAnim = goAnimationBg.GetComponent<Animation>();
            string animName = "Ani_story_bg_enter_" + _cfg.BgAniEnter;
            AnimationClip anim = goBgAnim.GetClip(animName);
            goBgAnim.Play(animName, PlayMode.StopAll);

            // The clip is looked up by name and must exist, because its length sets the delay. For
            // example, a 1.0 s clip starts the UI open 1.2 s in.
            this.Delay(anim.length + 0.2f, () =>
            {
                goAnimationBg.SetActive(false);
                PlayUIOpenAnm();
            });
        }
        else
        {
            goAnimationBg.SetActive(false);
            PlayUIOpenAnm();
        }
        // A force-finish of all stories and a close-current request both close the dialog
        // directly, without sending StoryNextStep.
        GetEventComp().Listen<GameEvents.StoryForceFinishAll>(evt =>
        {
            OnClose();
        });
        GetEventComp().Listen<GameEvents.StoryCloseCurrentDialog>(evt =>
        {
            OnClose();
        });
    }

    private void PlayContentAudio()
    {
        // The sound is not played here; the line's EffectRes goes out as a PlaySound event at
        // volume 1.0.
        GetEventComp().Send(GameEvents.PlaySound.Create(_cfg.EffectRes, 1.0f, null, false));
    }

    /// <summary>
    /// Restarts the typewriter, stopping any running reveal first so that two coroutines never
    /// write txtContent at once.
    /// </summary>
    private void PlayContentAnim()
    {
        if (_currentAnim != null)
        {
            StopCoroutine(_currentAnim);
        }
        _currentAnim = ShowMsgAnim();
        StartCoroutine(_currentAnim);
    }

    /// <summary>
    /// Plays an Animator state named from the last path segment of RolePrefab plus RoleAnimation;
    /// for example, "roles/hero" with "idle" gives "hero_idle". A role with no Animator in its
    /// children is left as it is.
    /// </summary>
    private void PlayBodyAnm()
    {
        string[] pieces = _cfg.RolePrefab.Split('/');
        string roleName = pieces[pieces.Length-1];
        string animName = roleName + "_" + _cfg.RoleAnimation;
        Animator roleAnimator = _roleGo.GetComponentInChildren<Animator>();
        if (roleAnimator != null)
        {
            roleAnimator.Play(animName);
        }
    }

    /// <summary>
    /// Starts the text, sound, UI open and role open together. _opened turns true only after the UI
    /// open clip ends, so taps during that clip are ignored unless forced.
    /// </summary>
    private void PlayUIOpenAnm()
    {
        PlayContentAnim();
        PlayContentAudio();
        // UI open animation
        if (_cfg.UiAniOpen == 1 || _cfg.UiAniOpen == 2)
        {
            // UiAniOpen 1 or 2 picks Ani_story_ui_open_1 or _2. If that clip is missing, or
            // UiAniOpen has any other value, input is enabled at once.
            string animName = "Ani_story_ui_open_" + _cfg.UiAniOpen;
            Animation selfAnim = GetComponent<Animation>();
            AnimationClip anim = selfAnim.GetClip(animName);
            if (anim != null)
            {
                selfAnim.Play(animName, PlayMode.StopAll);
                this.Delay(anim.length, () =>
                {
                    _opened = true;
                });
            }
            else
            {
                _opened = true;
            }
        }
        else
        {
            _opened = true;
        }

        // role animation
        if (_roleGo != null && _cfg.RoleAniOpen > 0)
        {
            // With RoleAniOpen above 0, the role that InitRoleUI hid is shown and plays
            // Ani_story_role_open_N, then its body animation once that clip ends. With 0 it was
            // already visible and the body animation plays straight away.
            _roleGo.SetActive(true);
            string animName = "Ani_story_role_open_" + _cfg.RoleAniOpen;
            Animation anim = _roleGo.GetComponent<Animation>();
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                anim.Play(animName, PlayMode.StopAll);
                this.Delay(clip.length, () => 
                {
                    PlayBodyAnm();
                });
            }
            else
            {
                PlayBodyAnm();
            }
        }
        else if (_roleGo != null)
        {
            PlayBodyAnm();
        }
        // Shown only now, which is after the background enter delay when there is one.
        goContent.SetActive(true);
    }

    /// <summary>
    /// Calls callback after the UI close clip, which exists only for UiAniClose 1, and otherwise at
    /// once. The role close clip runs alongside, hides the role when it ends and does not delay
    /// callback.
    /// </summary>
    private void PlayUICloseAnm(System.Action callback)
    {
        // UI close animation
        if (_cfg.UiAniClose == 1)
        {
            string animName = "Ani_story_ui_close_" + _cfg.UiAniClose;
            Animation selfAnim = GetComponent<Animation>();
            AnimationClip anim = selfAnim.GetClip(animName);
            if (anim != null)
            {
                selfAnim.Play(animName, PlayMode.StopAll);
                this.Delay(anim.length, () =>
                {
                    callback();
                });
            }
            else
            {
                callback();
            }
        }
        else
        {
            callback();
        }

        // role animation
        if (_roleGo != null && _cfg.RoleAniOpen > 0)
        {
            // The role close runs only for roles that had an open animation, and the clip is
            // chosen by RoleAniClose.
            string animName = "Ani_story_role_close_" + _cfg.RoleAniClose;
            Animation anim = _roleGo.GetComponent<Animation>();
            AnimationClip clip = anim.GetClip(animName);
            if (clip != null)
            {
                anim.Play(animName, PlayMode.StopAll);
                this.Delay(clip.length, () =>
                {
                    _roleGo.SetActive(false);
                });
            }
        }
    }

    /// <summary>
    /// Schedules or cancels the single autoplay timer.
    /// </summary>
    private void SetAutoplay(bool val)
    {
        if (val)
        {
            if (_autoPlayHandler == null)
            {
                // The delay is AutoPlayTime + 1, so AutoPlayTime 3 waits 4. When it fires, the
                // timer clears itself before calling OnContinue, so a later SetAutoplay(true) can
                // schedule again.
                _autoPlayHandler = Singleton<ZTimerManager>.Instance.ScheduleTimedCallback(_cfg.AutoPlayTime + 1, delegate ()
                {
                    if (_autoPlayHandler != null)
                    {
                        _autoPlayHandler.Stop();
                        _autoPlayHandler = null;
                    }
                    // The preference is read again when the timer fires, and the continue is
                    // forced so that it works even before the open animation has finished.
                    int autoPlaying = PlayerPrefs.GetInt(KEY_AUTOPLAYING, 0);
                    if (autoPlaying == 1 || _cfg.Type == ZStoryDialogType.TYPE_WHATSAPP_MOBILE)
                    {
                        OnContinue(true);
                    }
                    return true;
                });
            }
        }
        else
        {
            if (_autoPlayHandler != null)
            {
                _autoPlayHandler.Stop();
                _autoPlayHandler = null;
            }
        }
    }

    /// <summary>
    /// Fills every view from _cfg: the autoplay toggle, the skip button (only for SkipType 1), the
    /// emptied text label, the background and middle images, the role, and the type-specific
    /// options or phone header.
    /// </summary>
    public void RefreshUI()
    {
        if (_cfg.Type == ZStoryDialogType.TYPE_NORMAL || _cfg.Type == ZStoryDialogType.TYPE_WHATSAPP
                || _cfg.Type == ZStoryDialogType.TYPE_DESCRIPTION || _cfg.Type == ZStoryDialogType.TYPE_WHATSAPP_MOBILE)
        {
            // init autoplay
            InitAutoplay();
        }
        // The mobile-chat type hides the speech object.
        if (_cfg.Type == ZStoryDialogType.TYPE_WHATSAPP_MOBILE && goSpeech != null)
        {
            goSpeech.SetActive(false);
        }

        goSkip.SetActive(_story.SkipType == 1);
        if (txtContent != null)
        {
            // Only the localized text is stored here; the label is cleared so that ShowMsgAnim can
            // build it up step by step.
            _content = GameUtils.LocalizationForStory(_cfg.Content);
            txtContent.text = string.Empty;
        }

        if (!GameUtils.IsConfigStringNull(_cfg.UiBgRes))
        {
            // The background comes from LoadImageOrRaw, and OnDestroy releases it through
            // DestroyRawImageTexture. With no background set, alpha 0 makes the image invisible.
            imgBg.overrideSprite = ZResourceManagerEx.Instance.LoadImageOrRaw(_cfg.UiBgRes);
        }
        else
        {
            imgBg.color = new Color(255, 255, 255, 0);
        }

        if (!GameUtils.IsConfigStringNull(_cfg.UiMidImage))
        {
            Sprite image = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_cfg.UiMidImage);
            imgMid.sprite = image;
        }
        else
        {
            imgMid.color = new Color(255, 255, 255, 0);
        }

        // role
        InitRoleUI();

        // NORMAL and DESCRIPTION need nothing more, WHATSAPP and MOBILE fill the phone header, and
        // the mobile-chat type has no case here.
        switch (_cfg.Type)
        {
            case ZStoryDialogType.TYPE_NORMAL:
                break;
            case ZStoryDialogType.TYPE_DESCRIPTION:
                break;
            // All three options are hidden first, and each is shown with localized text only if
            // its string is set. With two options configured, the third stays hidden.
            case ZStoryDialogType.TYPE_NORMAL_WITH_OPTION:
                goOption1.SetActive(false);
                goOption2.SetActive(false);
                goOption3.SetActive(false);
                if (!GameUtils.IsConfigStringNull(_cfg.GetOptionByIndex(0)))
                {
                    goOption1.SetActive(true);
                    txtOption1.text = GameUtils.LocalizationForStory(_cfg.GetOptionByIndex(0));
                }
                if (!GameUtils.IsConfigStringNull(_cfg.GetOptionByIndex(1)))
                {
                    goOption2.SetActive(true);
                    txtOption2.text = GameUtils.LocalizationForStory(_cfg.GetOptionByIndex(1));
                }
                if (!GameUtils.IsConfigStringNull(_cfg.GetOptionByIndex(2)))
                {
                    goOption3.SetActive(true);
                    txtOption3.text = GameUtils.LocalizationForStory(_cfg.GetOptionByIndex(2));
                }
                break;
            case ZStoryDialogType.TYPE_WHATSAPP:
                InitMobileUI();
                break;
            case ZStoryDialogType.TYPE_MOBILE:
                InitMobileUI();
                break;
        }
    }

    /// <summary>
    /// The toggle root shows only for a positive AutoPlayTime on a type other than mobile chat, and
    /// exactly one of the on and off states is shown, based on the saved preference.
    /// </summary>
    private void InitAutoplay()
    {
        goAutoplayRoot.SetActive(_cfg.AutoPlayTime > 0 && _cfg.Type != ZStoryDialogType.TYPE_WHATSAPP_MOBILE);
        int autoPlaying = PlayerPrefs.GetInt(KEY_AUTOPLAYING, 0);
        goAutoplaying.SetActive(autoPlaying == 1);
        goNotAutoplaying.SetActive(autoPlaying != 1);
    }

    private void InitRoleUI()
    {
        // With no role prefab, _roleGo stays as it is and the text keeps its position.
        if (GameUtils.IsConfigStringNull(_cfg.RolePrefab))
        {
            return;
        }
        _roleParent = null;

        // shift content text away from the role
        Vector2 txtSize = txtContent.GetComponent<RectTransform>().anchoredPosition;
        // Moves the text sideways away from the role by 134 units, or 80 for WhatsApp. Position 1
        // sets x to +134 (+80), position 2 sets it to −134 (−80), position 3 leaves x as it is,
        // and y is always kept.
        int offset = 134;
        if (_cfg.Type == ZStoryDialogType.TYPE_WHATSAPP)
        {
            offset = 80;
        }
        if (_cfg.RolePosition == 1)
        {
            _roleParent = goPos1;
            txtContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset, txtSize.y);
        }
        else if (_cfg.RolePosition == 3)
        {
            _roleParent = goPos2;
        }
        else if (_cfg.RolePosition == 2)
        {
            _roleParent = goPos3; 
            txtContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0-offset, txtSize.y);
        }
        // Any RolePosition other than 1, 2 or 3 logs an error and leaves the line without a role.
        if (_roleParent == null)
        {
            Debug.LogError("Story content " + _cfg.Id + " should have a role but it has a wrong role pos");
            return;
        }
        // The loaded object is used as the role itself, reparented under the anchor with zero
        // local position and unit scale.
        GameObject rolePrefab = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>(_cfg.RolePrefab, true);
        if (rolePrefab == null)
        {
            Debug.LogError("Story content " + _cfg.Id + " should have a role but " + _cfg.RolePrefab + " could not be found");
            return;
        }
        _roleGo = rolePrefab;
        _roleGo.transform.SetParent(_roleParent.transform);
        _roleGo.transform.localPosition = Vector3.zero;
        _roleGo.transform.localScale = Vector3.one;
        // Hidden when an open animation will reveal it in PlayUIOpenAnm.
        _roleGo.SetActive(_cfg.RoleAniOpen == 0);

        // The first Text found under the role is used as its name label.
        Text txtRoleName = rolePrefab.GetComponentInChildren<Text>();
        if (txtRoleName != null)
        {
            txtRoleName.text = GameUtils.LocalizationForStory(_cfg.RoleName);
        }
        if (_cfg.Type == ZStoryDialogType.TYPE_WHATSAPP)
        {
            // For WhatsApp the role's second child is used as the speech bubble, so the prefab
            // needs at least two children. Its x is mirrored to the role's side; for example, x
            // −50 becomes +50 at position 1 and −50 at position 2.
            GameObject imgSpeech = rolePrefab.transform.GetChild(1).gameObject;
            Vector2 pos = imgSpeech.GetComponent<RectTransform>().anchoredPosition;
            float offsetSpeechX = Mathf.Abs(pos.x);
            if (_cfg.RolePosition == 1)
            {
                imgSpeech.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetSpeechX, pos.y);
            }
            else if (_cfg.RolePosition == 2)
            {
                imgSpeech.GetComponent<RectTransform>().anchoredPosition = new Vector2(0 - offsetSpeechX, pos.y);
            }
        }

    }

    /// <summary>
    /// The phone background is replaced only when MobileBg is set; the title and name are always
    /// set from localization.
    /// </summary>
    private void InitMobileUI()
    {
        if (!GameUtils.IsConfigStringNull(_cfg.MobileBg))
        {
            Sprite image = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(_cfg.MobileBg);
            imgMobileBg.sprite = image;
        }
        txtMobileTitle.text = GameUtils.LocalizationForStory(_cfg.MobileTitle);
        txtMobileName.text = GameUtils.LocalizationForStory(_cfg.MobileName);
    }

    //---------------------Button action---------------------


    public void OnSkip()
    {
        // Only sends StorySkip. Unlike continue, it does not close this dialog or check _opened or
        // _continued.
        Debug.LogWarning("OnSkip");

        // skip remained story queue
        GetEventComp().Send(GameEvents.StorySkip.Create());
    }

    /// <summary>
    /// Ignored before the open animation finishes or after any continue. Otherwise it marks the
    /// dialog continued, queues StoryNextStory(1) on ClosedEvent and closes. OnOpt2 and OnOpt3
    /// differ only in the number sent.
    /// </summary>
    public void OnOpt1()
    {
        if (_continued || !_opened)
        {
            return;
        }
        _continued = true;
        Debug.LogWarning("OnOpt1");
        // Subscribed to ClosedEvent rather than sent now, so the choice goes out when the close is
        // signalled.
        ClosedEvent += () =>
        {
            GetEventComp().Send(GameEvents.StoryNextStory.Create(1));
        };
        OnClose();
    }

    public void OnOpt2()
    {
        if (_continued || !_opened)
        {
            return;
        }
        _continued = true;
        Debug.LogWarning("OnOpt2");
        ClosedEvent += () =>
        {
            GetEventComp().Send(GameEvents.StoryNextStory.Create(2));
        };
        OnClose();
    }

    public void OnOpt3()
    {
        if (_continued || !_opened)
        {
            return;
        }
        _continued = true;
        Debug.LogWarning("OnOpt3");
        ClosedEvent += () =>
        {
            GetEventComp().Send(GameEvents.StoryNextStory.Create(3));
        };
        OnClose();
    }

    /// <summary>
    /// Called by taps and by the autoplay timer, which passes force = true. The checks run in
    /// order: first interrupt an unfinished reveal, then reject repeats, unopened dialogs (unless
    /// forced) and earlier skips, then stop autoplay and ask the story system whether a dialog
    /// opens at the end of this line.
    /// </summary>
    public void OnContinue(bool force=false)
    {

        // Unity's overloaded == makes this true for a destroyed component, so a late timer call
        // does nothing.
        if (this == null || gameObject == null)
        {
            return;
        }
        // On TYPE_MOBILE, a tap during the reveal only completes the text. On other types the same
        // call goes on to continue.
        if (!_textAnimCompleted)
        {
            _textAnimInterrupted = true;
            if (_cfg.Type == ZStoryDialogType.TYPE_MOBILE)
            {
                return;
            }
        }
        if (_continued)
        {
            return;
        }
        if (!_opened && !force)
        {
            return;
        }
        // Set before the _skipped check, so any call that gets past the opened gate blocks every
        // later one.
        _continued = true;
        if (_skipped)
        {
            return;
        }
        _skipped = true;
        Debug.LogWarning("OnContinue");

        if (_autoPlayHandler != null)
        {
            _autoPlayHandler.Stop();
            _autoPlayHandler = null;
        }

        // If a dialog opens at the end of the story, StoryNextStep is sent at once and this dialog
        // closes 1 s later. Otherwise StoryNextStep waits for ClosedEvent.
        GetEventComp().Send(GameEvents.IsOpenDialogInStoryEnd.Create(_cfg.Id,
            (isOpenDlg) =>
            {
                if (isOpenDlg)
                {
                    GetEventComp().Send(GameEvents.StoryNextStep.Create());
                    this.Delay(1f, OnClose);
                }
                else
                {
                    ClosedEvent += () =>
                    {
                        GetEventComp().Send(GameEvents.StoryNextStep.Create());
                    };
                    OnClose();
                }
            }));
    }

    public void OnAutoplayClick()
    {
        Debug.LogWarning("OnAutoplayClick");
        // Flips the saved value between 1 and 0, starts or cancels the timer to match, then
        // redraws the toggle.
        int autoPlaying = PlayerPrefs.GetInt(KEY_AUTOPLAYING, 0);
        if (autoPlaying == 1)
        {
            PlayerPrefs.SetInt(KEY_AUTOPLAYING, 0);
            SetAutoplay(false);
        }
        else
        {
            PlayerPrefs.SetInt(KEY_AUTOPLAYING, 1);
            SetAutoplay(true);
        }
        InitAutoplay();
    }

    private void DoDisappear(System.Action callback, bool needDestroy)
    {
        // BgAniLeave 1 or 2 plays Ani_story_bg_leave_N with the matching background and calls the
        // base Disappear when the clip ends; any other value calls it at once.
        if (_cfg.BgAniLeave == 1 || _cfg.BgAniLeave == 2)
        {
            // bg animation
            goAnimationBg.SetActive(true);
            goBgType1.SetActive(_cfg.BgAniLeave == 1);
            goBgType2.SetActive(_cfg.BgAniLeave == 2);
            Animation goBgAnim = goAnimationBg.GetComponent<Animation>();
            string animName = "Ani_story_bg_leave_" + _cfg.BgAniLeave;
            AnimationClip anim = goBgAnim.GetClip(animName);
            goBgAnim.Play(animName, PlayMode.StopAll);

            this.Delay(anim.length, () =>
            {
                goAnimationBg.SetActive(true);
                base.Disappear(callback, needDestroy);
            });
        }
        else
        {
            base.Disappear(callback, needDestroy);
        }
    }

    /// <summary>
    /// Runs the close animations, then the background leave, then the base Disappear. It returns 0
    /// straight away, and completion is reported only through callback.
    /// </summary>
    public override float Disappear(System.Action callback, bool needDestroy = true)
    {
        PlayUICloseAnm(() =>
        {
            DoDisappear(callback, needDestroy);
        });
        return 0;
    }

    /// <summary>
    /// After the base close, the autoplay timer is stopped so that it cannot call OnContinue on a
    /// closing dialog.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        if (_autoPlayHandler != null)
        {
            _autoPlayHandler.Stop();
            _autoPlayHandler = null;
        }
    }

    /// <summary>
    /// Typewriter reveal. Every 0.015 s it adds characters until CheckRichTextComplete gives text
    /// different from what is shown, so characters that leave the displayed result unchanged are
    /// taken in the same step.
    /// </summary>
    IEnumerator ShowMsgAnim()
    {
        // With no text or no label, the reveal is marked complete so that OnContinue is not held
        // waiting.
        if (_content == null || txtContent == null)
        {
            _textAnimCompleted = true;
            yield break;
        }

        int i = 0;
        string str = string.Empty;

        // One wait object is reused for every step; 100 visible changes take about 1.5 s.
        WaitForSeconds delay = new WaitForSeconds(0.015f);
        Text msg = txtContent;
        while (i < _content.Length)
        {
            if (_textAnimInterrupted)
            {
                msg.text = _content;
                _textAnimCompleted = true;
                yield break;
            }
            // Each pass first checks for an interruption, which writes the full text and ends the
            // reveal.
            string newStr = GameUtils.CheckRichTextComplete(str);
            while (newStr == msg.text && i < _content.Length)
            {
                str += _content[i++];
                newStr = GameUtils.CheckRichTextComplete(str);
            }
            msg.text = newStr;

            yield return delay;
        }
        _currentAnim = null;
        _textAnimCompleted = true;
    }

    /// <summary>
    /// Frees what LoadImageOrRaw put on imgBg when the dialog is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ZResourceManagerEx.Instance.DestroyRawImageTexture(imgBg);
    }
}

#region  ZStoryDialogEvents

namespace GameEvents
{
    /// <summary>
    /// These room-photo events have no fields, so the message is their type alone.
    /// </summary>
    internal class ZGTP_ShowMainRoomPhotoDialog : FennoDorEventBase<ZGTP_ShowMainRoomPhotoDialog> { }
    internal class ZGTP_ShowFtueWhenFirstEnterPhotoMode : FennoDorEventBase<ZGTP_ShowFtueWhenFirstEnterPhotoMode> { }
    internal class ZGTP_CloseRoomPhotoDialog : FennoDorEventBase<ZGTP_CloseRoomPhotoDialog> { }
    internal class ZGTP_ExitPhotoMode : FennoDorEventBase<ZGTP_ExitPhotoMode> { }
    internal class ZGTP_ClearFtueShowFlag : FennoDorEventBase<ZGTP_ClearFtueShowFlag> { }
}

#endregion  ZStoryDialogEvents
