/*
 * Runs one tutorial step: it decides from an IntroTrigger whether the step may start, shows a mask
 * layer that highlights and limits touch, and finishes when a configured game or UI event arrives.
 * ShouldExec applies preconditions and trigger flags in sequence, while Prepare creates the hidden
 * mask and sends the allowed erase actions. Execute marks the step executed and calls UpdateMask
 * to place the highlight, touchable area and guide dialog. Listeners registered in Awake react to
 * clicks and end events and call Finish, which clears the mask, allows all erase actions again and
 * sends a StepFinished trigger. Prepare creates the shared _mask, so in play mode it has to run
 * before Execute, Pause, Resume, IsMaskActive or any handler that touches the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

using TaldaVel;

/// <summary>
/// Runs in the editor too: Awake then registers no listeners, and UpdateMask looks up the mask by
/// the "IntroMaskLayer" tag so a step can be previewed without Prepare.
/// </summary>
[ExecuteInEditMode]
public class ZIntroBase : ZComponentBase
{
    public bool showHand = true;
    [Tooltip("遮罩是否阻止点击，默认是")]
    public bool blockTouch = true;
    public string msgTID = string.Empty;
    [Tooltip("该步骤的名字")]
    public string stepName;
    [Tooltip("点击任意区域继续，默认否")]
    public bool tapToContinue = false;
    public bool needIntroButton = false;

    /// <summary>
    /// UpdateMask passes the theme to the dialog; only NONE hides the guide text, arrow and
    /// offsets, while the hand is still updated.
    /// </summary>
    public enum GuideTheme
    {
        WHITE_AVATAR = 0,
        WHITE = 1,
        WHITE_SMALL = 2,
        NONE
    };

    public GuideTheme theme = GuideTheme.WHITE_AVATAR;

    public Vector2 guidePosition = Vector2.zero;

    [Tooltip("高亮部分和可触摸区域一致，默认否")]
    public bool touchableEqualToHighlight = false;

    public enum GuideSide
    {
        LEFT = 0,
        RIGHT
    };

    /// <summary>
    /// When true, IsFinished returns false, so neither ShouldExec nor the event listeners are
    /// blocked by an earlier finish of this step.
    /// </summary>
    public bool canRepeat = false;

    public GuideSide guideSide = GuideSide.LEFT;
    public Vector2 guidePivot = new Vector2(0.5f, 0.5f);

    public enum HandAnim
    {
        Point = 0,
        MoveUpDown,
        MoveLeft,
        MoveRight,
        MoveUp,
        MoveDown,
        DoubleTap,
    }

    public HandAnim handAnim = HandAnim.Point;

    public Vector2 handPosition = Vector2.zero;

    [Range(-180f, 180f)]
    public float handRotation = 0.0f;

    public bool showArrow = false;

    /// <summary>
    /// Passed unchanged to ZIntroDialog.SetArrowOffset in UpdateMask, and only when the theme is
    /// not NONE.
    /// </summary>
    [Range(-235f, 235f)]
    public float arrowOffsetX = 0;

    [Tooltip("这步执行完，这个组就完成，否则需要所有的步骤执行完")]
    public bool finalStep = false;

    [Tooltip("这步执行完，就存盘，否则需要final step")]
    public bool saveStep;

    /// <summary>
    /// Prepare first sets the mask image to clear; this color is applied only when UpdateMask runs.
    /// </summary>
    public Color maskColor = new Color(0f, 0f, 0f, 0.5f);

    /// <summary>
    /// Set from outside; used to look up the group's prefab name, to record the running group, to
    /// finish the whole group from CheckException and to tag the StepFinished trigger.
    /// </summary>
    [HideInInspector]
    public ZIntroManager.Group Group
    {
        get;
        set;
    }

    #region Precondition - 前提条件
    [Header("前提条件")]
    /// <summary>
    /// Precondition: 前置intro完成
    /// </summary>
    public string conditionStepFinish = string.Empty;

    /// <summary>
    /// Precondition: 前置的Dialog
    /// </summary>
    public string topDialogName = string.Empty;
    
    /// <summary>
    /// ShouldExec reads Count on both lists without a null check, so they must be non-null.
    /// ftePassedOr needs at least one listed FTE passed, and fteNotPassed needs none passed; names
    /// map through PfbNameToType.
    /// </summary>
    public List<string> ftePassedOr;
    public List<string> fteNotPassed;
    /// <summary>
    /// passedStory empty means no story check; passedStoryOption 0 accepts any option, a positive
    /// value must equal the option recorded for that story.
    /// </summary>
    public string passedStory = string.Empty;
    public int passedStoryOption = 0;

    /// <summary>
    /// progressLevel 0 skips the check, otherwise the player level must match exactly; beautyValue
    /// 0 skips, otherwise the owned houses' beauty must be at least this value.
    /// </summary>
    public int progressLevel = 0;
    public Int32 beautyValue = 0;
    #endregion

    #region Intro Related

    /// <summary>
    /// 触发时机
    /// </summary>
    [Header("触发条件")]
    public bool dialogPush = false;
    /// <summary>
    /// Each trigger flag that is set requires the incoming trigger type to match, and all set flags
    /// must pass. For example, setting both dialogPush and dialogClosed can never pass, since one
    /// event has one trigger type. dialogPushBegin and dialogPush perform the identical check
    /// against param.
    /// </summary>
    public bool dialogPushBegin = false;
    public bool dialogClosed = false;
    public bool stepFinish = false;
    public bool roomDialogLoaded = false;
    public bool mainDecorationSelectOpened = false;
    public bool bridgeTriggered = false;
    public bool gamePageEntered = false;
    public bool beautyValueAchieved = false;
    public bool photoButtonShown = false;
    public bool boosterItemExpanded = false;
    public bool homeAnimDone = false;
    public bool furnitureUpdated = false;
    /// <summary>
    /// With groupFinished, param holds a comma-separated list of names compared case-insensitively
    /// with the trigger info; spaces are not trimmed, so "a, b" never matches "b".
    /// </summary>
    public bool groupFinished = false;
    /// <summary>
    /// 作为uiname
    /// </summary>
    public string param = null;

    /// <summary>
    /// 下一个Fte触发
    /// </summary>
    [Header("后继触发引导")]
    public string nextFteName;

    /// <summary>
    /// Ignored when nextFteName is set, because Execute takes that branch first; both finish
    /// through a zero-second Delay.
    /// </summary>
    [Header("直接结束(用于特殊触发)")]
    public bool finishImmediately = false;

    /// <summary>
    /// 高亮棋盘区域
    /// </summary>
    [Header("高亮棋盘区域")]
    public List<Vector4> coords = null;
    /// <summary>
    /// Assigned to the mask's InclickableCoordAreas in UpdateMask, alongside coords for CoordAreas.
    /// </summary>
    [Header("高亮不可点击棋盘区域")]
    public List<Vector4> inclickableCoords = null;

    /// <summary>
    /// Each flag below makes the matching listener in Awake call Finish; Finish itself returns
    /// early until Execute has run, so an end event arriving earlier has no effect.
    /// </summary>
    [Header("Dialog弹出")]

    [Header("以下都是结束事件")]
    public bool dialogPushed = false;
    [Header("照相按钮显示")]
    public bool photoButtonHasShown = false;
    [Header("装饰界面弹出")]
    public bool mainDecorationAnimDone = false;
    [Header("棋盘结束事件监听")]
    public bool matchedAnimDone = false;
    [Header("交换结束事件监听")]
    public bool swapFinish = false;
    /// <summary>
    /// Finishes on the first GameMatchWaitForInput after execution. The AfterOneMatch variant also
    /// needs a GameMatchAnimDone since Execute, because Execute resets _matchedOnce.
    /// </summary>
    public bool enterWaitForInputState = false;
    public bool enterWaitForInputStateAfterOneMatch = false;
    [Header("棋盘操作后屏蔽操作")]
    public bool blockEraseAfterMatch = false;
    bool _matchedOnce = false;
    [Header("棋盘清空高亮事件监听")]
    public bool matchedAnimDoneToClearHL = false;
    /// <summary>
    /// Raised by the GameMatchAnimDone listener and reset to false in Prepare.
    /// </summary>
    [HideInInspector]
    public bool clearHLAndWaitFinish = false;
    #endregion

    #region Manmade

    /// <summary>
    /// Prepare turns these four flags into the list sent with EraseSetActionAllowed; Finish
    /// replaces it with ALL.
    /// </summary>
    [Header("允许的棋盘操作")]
    public bool allowDrag = true;
    public bool allowTap = true;
    public bool allowDoubleTap = true;
    public bool allowSlide = true;

    #endregion

    protected GameObject _mask;
    protected bool _executed = false;   // 是否执行执行过self.execute
    protected bool _finished = false;   // 是否finish过该引导，防止重复调用finish函数导致的问题；
                                        // 如果canRepeat为true，一个引导可能被反复调用，每次会被Finish()
    protected bool _findHighlightIncludeInActive = false;

    /// <summary>
    /// Areas pushed by IntroUpdateHighlight or IntroUpdateTouchable before Execute; UpdateMask
    /// falls back to them when no bound highlight or target button is found in the UI.
    /// </summary>
    private RectTransform _savedMaskArea;
    private RectTransform _savedTouchableArea;

    /// <summary>
    /// Only matters when isFirstStep is also set: Execute then clears dialogs down to level 1
    /// before drawing the mask.
    /// </summary>
    public bool closeAllDialogWhenIsFirst = true;
    /// <summary>
    /// True when any entry equals stepName ignoring case; a null list gives false. The click,
    /// highlight, touchable and UI search paths all use this to pick events and objects meant for
    /// this step.
    /// </summary>
    bool _ElementOfThisStep(IEnumerable<string> intros)
    {
        if (intros == null)
            return false;
        foreach (String e in intros)
            if (e.ToLower() == this.stepName.ToLower())
                return true;
        return false;
    }

    public virtual string Param()
    {
        return this.param;
    }

    protected virtual void Start()
    {

    }

    /// <summary>
    /// Listeners are registered only in play mode. Most check _executed or IsFinished themselves,
    /// because every step instance receives every event.
    /// </summary>
    void Awake()
    {
        if (Application.isPlaying)
        {
            var comp = this.GetEventComp();
            // A click on the mask goes through CheckException first, which may end the whole
            // group. A click on the target goes straight to OnClickTarget.
            comp.Listen<GameEvents.IntroClickTarget>((GameEvents.IntroClickTarget evt) =>
            {
                if (!this._executed)
                    return;
                if (!this._ElementOfThisStep(evt.intros))
                    return;
                if (evt.isMask)
                {
                    if (this.CheckException())
                        this.OnClickMask();
                }
                else
                {
                    this.OnClickTarget();
                }
            });

            // Not filtered by step name or state: every listening step gets its ResetExecuted hook
            // called.
            comp.Listen<GameEvents.IntroReverseStep>((GameEvents.IntroReverseStep evt) =>
            {
                this.ResetExecuted();
            });

            // Once executed, the new area is applied through OnSetMask at once. Before that it is
            // only stored, and UpdateMask uses it if no bound ZIntroHighlight exists.
            comp.Listen<GameEvents.IntroUpdateHighlight>((GameEvents.IntroUpdateHighlight evt) =>
            {
                if (!this._ElementOfThisStep(evt.intros))
                    return;

                if (this.IsFinished())
                    return;

                if (this._executed)
                {
                    var g = this._mask.GetComponent<ZIntroMask>();
                    g.MaskArea =  OnSetMask(evt.area);
                }
                else
                {
                    this._savedMaskArea = evt.area;
                }
            });
            // Same as the highlight update, except the area goes to TouchableArea without passing
            // through OnSetMask.
            comp.Listen<GameEvents.IntroUpdateTouchable>((GameEvents.IntroUpdateTouchable evt) =>
            {
                if (!this._ElementOfThisStep(evt.intros))
                    return;

                if (this.IsFinished())
                    return;

                if (this._executed)
                {
                    var g = this._mask.GetComponent<ZIntroMask>();
                    g.TouchableArea = evt.area;
                }
                else
                {
                    this._savedTouchableArea = evt.area;
                }
            });

            comp.Listen<GameEvents.SwapFinish>((GameEvents.SwapFinish evt) =>
            {
                if (IsFinished())
                    return;

                if (this._executed && this.blockEraseAfterMatch)
                    this.GetEventComp().Send(GameEvents.EraseSetActionAllowed.Create(new ZEraseActionType[1]));

                if (this._executed && this.swapFinish)
                    this.Finish();
            });

            // Unlike SwapFinish, a double tap never finishes the step; it only restricts erase
            // actions when blockEraseAfterMatch is set.
            comp.Listen<GameEvents.DoubleTapFinish>((GameEvents.DoubleTapFinish evt) =>
            {
                if (IsFinished())
                    return;

                if (this._executed && this.blockEraseAfterMatch)
                    this.GetEventComp().Send(GameEvents.EraseSetActionAllowed.Create(new ZEraseActionType[1]));
            });

            // One match event can drive several settings at once: finish, mark the first match for
            // the AfterOneMatch variant, and hide the highlight.
            comp.Listen<GameEvents.GameMatchAnimDone>((GameEvents.GameMatchAnimDone evt) =>
            {
                if (IsFinished())
                    return;

                if (this._executed && this.matchedAnimDone)
                    this.Finish();

                if (this._executed && this.enterWaitForInputStateAfterOneMatch)
                    this._matchedOnce = true;

                if(this._executed && this.matchedAnimDoneToClearHL)
                {
                    this._mask.GetComponent<ZIntroMask>().SetMaskVisible(false);
                    this.clearHLAndWaitFinish = true;
                }

            });

            comp.Listen<GameEvents.PhotoCloseButtonShowUp>((GameEvents.PhotoCloseButtonShowUp evt) =>
            {
                if (IsFinished())
                    return;

                if (this._executed && this.photoButtonHasShown)
                    this.Finish();
            });

            comp.Listen<GameEvents.MainDecorationSelectOpened>((GameEvents.MainDecorationSelectOpened evt) =>
            {
                if (IsFinished())
                    return;

                if (this._executed && this.mainDecorationAnimDone)
                    this.Finish();
            });

            // Does not test _executed; Finish's own guard keeps this from finishing a step that
            // has not been executed.
            comp.Listen<GameEvents.GameMatchWaitForInput>((GameEvents.GameMatchWaitForInput evt) =>
            {
                if (IsFinished())
                    return;

                if (this.enterWaitForInputState)
                    this.Finish();


                if (this.enterWaitForInputStateAfterOneMatch && this._matchedOnce)
                    this.Finish();
            });


            // Finishes on any dialog push completion once executed; the event's content is not
            // compared with param.
            comp.Listen<ZUIEvents.DialogPushFinish>((ZUIEvents.DialogPushFinish evt) =>
            {
                if (IsFinished())
                    return;
                
                if (this.dialogPushed)
                    this.Finish();
            });

        }
    }

    /// <summary>
    /// Announces the start with the group's prefab name, then creates the mask layer hidden,
    /// transparent, blocking touch and with every area cleared. UpdateMask fills it in later during
    /// Execute.
    /// </summary>
    public virtual void Prepare()
    {
        this.GetEventComp().Send(GameEvents.FteStart.Create(ZIntroManager.Instance.IntroPrefabByGroup(Group)));
        this._mask = ZUIManager.Instance.CreateIntroMaskLayer();
        this._mask.SetActive(false);
        this._mask.GetComponent<Image>().color = Color.clear;
        var mc = this._mask.GetComponent<ZIntroMask>();
        mc.IsBlockTouch = true;
        mc.TouchableArea = null;
        mc.TouchableWorldRects = null;
        mc.MaskArea = null;
        mc.CoordAreas = null;
        mc.SetMaskVisible(true);
        this.clearHLAndWaitFinish = false;

        // Example: allowDrag and allowTap true, the others false, sends {DRAG, TAP}; all false
        // sends an empty array.
        var lst = new List<ZEraseActionType>();
        if (allowDrag)
            lst.Add(ZEraseActionType.DRAG);
        if (allowTap)
            lst.Add(ZEraseActionType.TAP);
        if (allowDoubleTap)
            lst.Add(ZEraseActionType.DOUBLE_TAP);
        if (allowSlide)
            lst.Add(ZEraseActionType.SLIDE);

        this.GetEventComp().Send(GameEvents.EraseSetActionAllowed.Create(lst.ToArray()));
    }

    public bool IsFinished()
    {
        return !canRepeat && this._finished;
    }

    /// <summary>
    /// Set from outside; read only by Execute together with closeAllDialogWhenIsFirst.
    /// </summary>
    [HideInInspector]
    public bool isFirstStep;

    /// <summary>
    /// Empty body, so the block messages built in ShouldExec and CheckException are never written
    /// anywhere.
    /// </summary>
    void IntroDebugLog(string str)
    {
    }

    /// <summary>
    /// 需不需要执行该引导 由Intro Manager调用
    /// </summary>
    /// <param name="evt"></param>
    /// <returns>返回此引导是否需要执行</returns>
    public virtual bool ShouldExec(GameEvents.IntroTrigger evt)
    {
        IntroDebugLog("try " + evt.info + evt.trigger);
        if (evt.trigger == ZIntroManager.Trigger.GroupFinished && this.stepName == "intro_first_sofa_set_pre_trigger_1")
        {
            UnityEngine.Debug.Log("intro: Got you");
        }
        // Each check returns false at the first failure and true only if all pass. Order: finished
        // state, top dialog, prerequisite step, FTE lists, story, trigger flags, level, then
        // beauty.
        if (this.IsFinished())
        {
            IntroDebugLog("block 1");
            return false;
        }

        // Only consulted when topDialogName is set: the top dialog must exist and carry exactly
        // that name.
        var tn = ZUIManager.Instance.GetTop();

        if(this.topDialogName != String.Empty)
        {
            if (tn == null)
            {
                IntroDebugLog("block 2 tn == null ");
                return false;
            }
            if (this.topDialogName != tn.dialogName)
            {
                IntroDebugLog("block 2 topDialogName != tn.dialogName " + this.topDialogName + " " + tn.dialogName);
                return false;
            }

        }

        ZIntroManager.Trigger _t = evt.trigger;

        // The named step must be recorded as finished by ZIntroLogic; an empty name skips this
        // check.
        if( !String.IsNullOrEmpty(this.conditionStepFinish)) 
        {
            var icfc = FennoDorRuntime.Instance.GetLogic<ZIntroLogic>().IsStepFinished(this.conditionStepFinish);
            if(!icfc)
            {
                IntroDebugLog("block 3");
                return false;
            }
        }
            
		// Example: ftePassedOr {A, B} with only B passed continues; with neither passed, returns
		// false.
		if (this.ftePassedOr.Count > 0)
		{
			var b = false;
			foreach (var itm in this.ftePassedOr)
			{
			
				var ftex = ZIntroManager.Instance.PfbNameToType(itm);
				if (FennoDorRuntime.Instance.userData.IsFTEPassed(ftex))
				{
					b = true;
					break;
				}
			
			}
			if (!b)
			{
				IntroDebugLog("block 3.1");
				return b;
			}
		}


		if (this.fteNotPassed.Count > 0)
		{
			foreach (var itm in this.fteNotPassed)
			{
				
				var ftex = ZIntroManager.Instance.PfbNameToType(itm);
				if (FennoDorRuntime.Instance.userData.IsFTEPassed(ftex))
				{
					IntroDebugLog("block 3.2");
					return false;
				}
				
			}
			
		}

        // Story check first needs the story passed, then, if passedStoryOption is positive, the
        // exact chosen option id.
        if (!String.IsNullOrEmpty(this.passedStory))
        {
            var soid = passedStoryOption;
            if (!FennoDorRuntime.Instance.userData.IsStoryPassed(this.passedStory))
            {
                IntroDebugLog("block 3.3");
                return false;
            }

            if(soid > 0)
            {
                var osoid = FennoDorRuntime.Instance.userData.GetPassedStoryOptionId(this.passedStory);
                if (osoid != soid)
                {
                    IntroDebugLog("block 3.4");
                    return false;
                }
            }
        }

        if (this.dialogPushBegin)
        {
            if (_t != ZIntroManager.Trigger.DialogPush)
            {
                IntroDebugLog("block 3.5 " + _t);
                return false;
            }
            if (this.param != evt.info)
            {
                IntroDebugLog("block 3.6 " + evt.info);
                return false;
            }
        }
        
        if (this.dialogPush)
        {
            if (_t != ZIntroManager.Trigger.DialogPush)
            {
                IntroDebugLog("block 4 " + _t);
                return false;
            }
            if (this.param != evt.info)
            {
                IntroDebugLog("block 5 " + evt.info);
                return false;
            }
        }

        if (this.dialogClosed)
        {
            if (_t != ZIntroManager.Trigger.DialogPopFinish)
            {
                IntroDebugLog("block 5.1 " + _t);
                return false;
            }

            if (this.param != evt.info)
            {
                IntroDebugLog("block 5.2 " + evt.info);
                return false;
            }
        }

        // Compares the trigger info with this step's own group prefab name, not with param, so
        // param is unused for this trigger.
        if (this.bridgeTriggered)
        {
            if (_t != ZIntroManager.Trigger.BridgeTriggered)
            {
                IntroDebugLog("block 5.1 " + _t);
                return false;
            }

            if(ZIntroManager.Instance.IntroPrefabByGroup(this.Group) != evt.info)
            {
                IntroDebugLog("block 5.2 " + _t+" " + ZIntroManager.Instance.IntroPrefabByGroup(this.Group) +" "+evt.info);
                return false;
            }
        }

        // param must be non-null here and for gamePageEntered and groupFinished, since ToLower or
        // Split is called on it.
        if (this.stepFinish)
        {
            if (_t != ZIntroManager.Trigger.StepFinished)
            {
                IntroDebugLog("block 6");
                return false;
            }

            if (this.param.ToLower() != evt.info.ToLower())
            {
                IntroDebugLog("block 7");
                return false;
            }
        }

        if (this.roomDialogLoaded)
        {
            if (_t != ZIntroManager.Trigger.RoomLoaded)
            {
                IntroDebugLog("block 8");
                return false;
            }
        }

        if (this.gamePageEntered)
        {
            if (_t != ZIntroManager.Trigger.GamePageEntered)
            {
                IntroDebugLog("block 8.1");
                return false;
            }

            if (this.param.ToLower() != evt.info.ToLower())
            {
                IntroDebugLog("block 8.2");
                return false;
            }
        }

        if(this.photoButtonShown)
        {
            if(_t != ZIntroManager.Trigger.PhotoButtonShown)
            {
                IntroDebugLog("block 8.3");
                return false;
            }
        }

        if(this.boosterItemExpanded)
        {
            if (_t != ZIntroManager.Trigger.BoosterItemExpanded)
            {
                IntroDebugLog("block 8.7");
                return false;
            }
        }

        if(this.homeAnimDone)
        {
            if(_t != ZIntroManager.Trigger.HomeAnimDone)
            {
                IntroDebugLog("block 8.8");
                return false;
            }
        }

        if (this.furnitureUpdated)
        {
            if (_t != ZIntroManager.Trigger.FurnitureUpdated)
            {
                IntroDebugLog("block 8.9");
                return false;
            }
        }

        if(this.groupFinished)
        {
            if(_t != ZIntroManager.Trigger.GroupFinished)
            {
                IntroDebugLog("block 8.91");
                return false;
            }

            var p = this.param.Split(',');
            var fi = false;
            foreach(var itm in p)
            {
                if(itm.ToLower() == evt.info.ToLower())
                {
                    IntroDebugLog("block 8.92");
                    fi = true;
                    break;
                }
            }
            if (!fi)
                return fi;
        }

        if(this.mainDecorationSelectOpened)
        {
            if(_t != ZIntroManager.Trigger.MainDecorationSelectOpened)
            {
                IntroDebugLog("block 9");
                return false;
            }
        }

        if(this.beautyValueAchieved)
        {
            if (_t != ZIntroManager.Trigger.BeautyValueAchieved)
            {
                IntroDebugLog("block 9.1");
                return false;
            }

            // param is parsed with Convert.ToInt32 and must be numeric. Example: param "300" with
            // current beauty 250 returns false; 300 or more passes.
            if (FennoDorRuntime.Instance.userData.ownedHouses.beautyValue < Convert.ToInt32(this.param))
            {
                IntroDebugLog("block 9.2");
                return false;
            }
        }

        if (this.progressLevel != 0)
        {
            if (FennoDorRuntime.Instance.userData.GetLevel() != this.progressLevel)
            {
                IntroDebugLog("block 10");
                return false;
            }
        }

        // Unlike the trigger flag above, this threshold applies on every trigger type.
        if (this.beautyValue != 0 && FennoDorRuntime.Instance.userData.ownedHouses.beautyValue < this.beautyValue)
        {
            IntroDebugLog("block 11");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Pause and Resume only toggle the mask created in Prepare. Resume also reruns UpdateMask, so
    /// UI that moved meanwhile is found again.
    /// </summary>
    public void Pause()
    {
        this._mask.SetActive(false);
    }

    public void Resume()
    {
        this._mask.SetActive(true);

        this.UpdateMask();

        UnityEngine.Debug.Log("intro resume step" + this.GetType());
    }

    public bool IsMaskActive()
    {
        return this._mask.activeSelf;
    }

    /// <summary>
    /// 由子类覆盖，设置提示消息模板代码
    /// </summary>
    /// <returns></returns>
    protected virtual String MsgTID()
    {
        return this.msgTID;
    }

    /// <summary>
    /// 由子类覆盖，处理点击坐标区域后该做什么
    /// </summary>
    protected virtual void OnClickTarget()
    {
        this.Finish();
    }

    /// <summary>
    /// 由子类覆盖，处理点击遮罩后该做什么
    /// </summary>
    protected virtual void OnClickMask()
    {
        // With tapToContinue, if TryFinishMsgAnim returns true the tap is taken by the dialog and
        // the step stays; otherwise the step finishes. Without it, mask taps do nothing here.
        if (tapToContinue)
        {
            if (!this._mask.GetComponent<ZIntroDialog>().TryFinishMsgAnim())
                this.Finish();
        }
    }

    /// <summary>
    /// Publishes this step and group as current on the manager and marks it executed, which enables
    /// the listeners and Finish. It clears dialogs for a first step and draws the mask before any
    /// deferred finish is scheduled.
    /// </summary>
    public virtual void Execute()
    {
        ZIntroManager.Instance.CurrentStepId = this.stepName;
        ZIntroManager.Instance.CurrentRunningGroupValue = (int)this.Group;

        this._executed = true;
        _matchedOnce = false;

		ZIntroManager.Instance.IsIntroRunning = true;
        if(this.isFirstStep && this.closeAllDialogWhenIsFirst)
            ZUIManager.Instance.ClearDialogsTillLevel(1);

		this.UpdateMask();

        // With nextFteName, Finish runs before FteTriggerNextOne is sent. The StepFinished trigger
        // from this step therefore goes out ahead of the request for the next FTE.
        if(!String.IsNullOrEmpty(nextFteName))
        {
            this.Delay(0f, () =>
            {
				this.Finish();
				this.GetEventComp().Send(GameEvents.FteTriggerNextOne.Create(nextFteName));
            });
        } else if (this.finishImmediately)
        {
            this.Delay(0f, () =>
            {
				this.Finish();
				
			});
		}
	}

    /// <summary>
    /// finish引导，执行该步骤产生的指引
    /// </summary>
    public virtual void Finish()
    {
        // Does nothing before Execute or after an earlier Finish; _finished is never cleared in
        // this class.
        if (!_executed)
            return;

        if (_finished) return;

		ZIntroManager.Instance.IsIntroRunning = false;
		// Re-allows every erase action, undoing the restriction Prepare or blockEraseAfterMatch
		// set.
		this.GetEventComp().Send(GameEvents.EraseSetActionAllowed.Create(new ZEraseActionType[] { ZEraseActionType.ALL}));

        UnityEngine.Debug.Log("intro: finish 001 "+this.stepName);
        //  引导设置成已完成
        _finished = true;

        // 遮罩置为不可见
        var mc = this._mask.GetComponent<ZIntroMask>();
        mc.MaskArea = mc.TouchableArea = null;
        mc.TouchableWorldRects = null;
        mc.CoordAreas = null;
        mc.IsBlockTouch = true;
        this._mask.SetActive(false);

        var di = _mask.GetComponent<ZIntroDialog>();
        di.SetGuideVisibility(false);
        di.UpdateHand(showHand, handRotation, handPosition, handAnim);

        // Feeds back into ShouldExec of other steps: those with stepFinish and a matching param
        // can start from this.
        this.GetEventComp().Send(GameEvents.IntroTrigger.StepFinished(stepName, Group));
    }

    /// <summary>
    /// Empty hook that subclasses can override; called on every IntroReverseStep event.
    /// </summary>
    protected virtual void ResetExecuted()
    {

    }

    /// <summary>
    /// 查找指引高亮区域，如果没有找到绑定的高亮区域，则使用保存的区域
    /// </summary>
    /// <returns>指引高亮区域</returns>
    protected RectTransform _FindHighlight()
    {
        // Searches under the UI manager's object, or the first Canvas found when there is no
        // manager. The first ZIntroHighlight bound to this step wins over an area pushed by event.
        GameObject target = null;
        if (ZUIManager.Instance != null)
            target = ZUIManager.Instance.gameObject;
        else
            target = UnityEngine.Object.FindObjectOfType<Canvas>().gameObject;

        // Inactive highlights are searched only when _findHighlightIncludeInActive is true; this
        // class leaves it false.
        var hs = target.transform.GetComponentsInChildren<ZIntroHighlight>(this._findHighlightIncludeInActive);
                
        foreach (var h in hs)
        {
            if (h != null && _ElementOfThisStep(h.bindIntroSteps))
            {
                return h.gameObject.GetComponent<RectTransform>();
            }
        }

        return _savedMaskArea;
    }

    /// <summary>
    /// 由该步骤的Intro条件，将引导与伪装的对象绑定
    /// 没有绑定的话，表示可以触摸所有区域
    /// </summary>
    /// <returns>可触摸区域</returns>
    RectTransform _FindButton()
    {
        GameObject target = null;
        if (ZUIManager.Instance != null)
            target = ZUIManager.Instance.gameObject;
        else
            target = UnityEngine.Object.FindObjectOfType<Canvas>().gameObject;

        // Uses the default GetComponentsInChildren, so inactive target buttons are skipped; a
        // bound button wins over the saved touchable area.
        var hs = target.transform.GetComponentsInChildren<ZIntroTargetButton>();

        foreach (var h in hs)
        {
            if (h != null && _ElementOfThisStep(h.bindIntroSteps))
            {
                return h.gameObject.GetComponent<RectTransform>();
            }
        }
        return this._savedTouchableArea;
    }

	protected virtual RectTransform OnSetMask(RectTransform origin)
	{
		return origin;
	}

    /// <summary>
    /// 每次重新显示时都需要重新调用该函数
    /// </summary>
    public GameObject UpdateMask()
    {
        // In edit mode the mask comes from the scene by tag instead of from Prepare.
        if (Application.isEditor && !Application.isPlaying)
            this._mask = GameObject.FindWithTag("IntroMaskLayer");

        // In play mode _mask is null until Prepare has run, and the method then returns null
        // without changes.
        if (this._mask == null)
            return null;

        this._mask.SetActive(true);
        this._mask.GetComponent<Image>().color = maskColor;

        var _mc = this._mask.GetComponent<ZIntroMask>();

        var rs = this._FindHighlight();
        if (rs != null)
            _mc.MaskArea = this.OnSetMask(rs);
        else
            _mc.MaskArea = null;


           // Assigned even when null, which clears any board areas left on the shared mask.
           _mc.CoordAreas = coords;
            _mc.InclickableCoordAreas = inclickableCoords;


        var rb = this._FindButton();
        if (rb != null)
            _mc.TouchableArea = rb;
        else
            _mc.TouchableArea = null;

        _mc.IsBlockTouch = blockTouch;

        // Overrides the button search: touch is limited to exactly the highlighted rect and the
        // mask's coordinate rects.
        if (touchableEqualToHighlight)
        {
            _mc.TouchableArea = _mc.MaskArea;
            _mc.TouchableWorldRects = _mc.CoordRects;
        }

        var _d = this._mask.GetComponent<ZIntroDialog>();

        _d.SetGuideTheme(theme);

        if (theme != GuideTheme.NONE)
        {
            _d.SetGuideVisibility(true);
            _d.SetMsg(MsgTID(), tapToContinue);
            _d.SetGuideSideAndPovit(guideSide, guidePivot);
            _d.SetGuideOffset(guidePosition);
            _d.SetArrowOffset(arrowOffsetX);
            _d.UpdateArrow(showArrow);


        }
        else
        {
            _d.SetGuideVisibility(false);
        }

        _d.UpdateHand(showHand, handRotation, handPosition, handAnim);

        // Ties the dialog to this step's name, the same name the click and highlight events are
        // matched against.
        _d.BindIntro = this.stepName;
        return this._mask;
    }

    /// <summary>
    /// Counts mask clicks received while the step is executed, through CheckException.
    /// </summary>
    int clickCount = 0;

    /// <summary>
    /// Returns true to let OnClickMask run. From the fourth click on, it ends the whole group and
    /// returns false in three cases. Without tapToContinue: a step that needs an intro button but
    /// has no touchable area, or a touchable area that misses the highlight. With topDialogName
    /// set: the top dialog is missing or differs.
    /// </summary>
    bool CheckException()
    {
        if (this._executed)
        {
            clickCount++;

            if (clickCount > 3)
            {
                if (!tapToContinue)
                {

                    var _mc = this._mask.GetComponent<ZIntroMask>();
                    if (_mc.TouchableArea == null && _mc.TouchableWorldRects == null)
                    {
                        if (this.needIntroButton)
                        {
                            ZIntroManager.Instance.FinishGroup(Group);
                            this.Finish();
                            return false;

                        }
                    }
                    else if (_mc.TouchableArea != null && !CheckRectInterSect(_mc.TouchableArea, _mc.MaskArea))
                    {
                        ZIntroManager.Instance.FinishGroup(Group);
                        this.Finish();
                        return false;
                    }
                }

                if(this.topDialogName != String.Empty)
                {
                    var tn = ZUIManager.Instance.GetTop();
                    if (tn == null)
                    {
                        IntroDebugLog("block 2 tn == null ");
                        ZIntroManager.Instance.FinishGroup(Group);
                        this.Finish();
                        return false;
                    }
                
                    if (this.topDialogName != tn.dialogName)
                    {
                        IntroDebugLog("block 2 topDialogName != tn.dialogName " + this.topDialogName + " " + tn.dialogName);
                        ZIntroManager.Instance.FinishGroup(Group);
                        this.Finish();
                        return false;
                    }
                }

            }
        }

        return true;
    }

    /// <summary>
    /// Compares world-space corners of both rects. They must overlap with positive width and
    /// height, so rects that only share an edge do not count.
    /// </summary>
    bool CheckRectInterSect(RectTransform btn, RectTransform hightLight)
    {
        if (btn != null && hightLight != null)
        {
            var btnLBW = btn.TransformPoint(btn.rect.min);
            var btnRTW = btn.TransformPoint(btn.rect.max);
            var hightLightLBW = hightLight.TransformPoint(hightLight.rect.min);
            var hightLightRTW = hightLight.TransformPoint(hightLight.rect.max);
            // Example: button x 0..100 and highlight x 100..200 gives min 100 not greater than max
            // 100, so no overlap.
            if (Mathf.Min(btnRTW.x, hightLightRTW.x) > Mathf.Max(btnLBW.x, hightLightLBW.x)
                && Mathf.Min(btnRTW.y, hightLightRTW.y) > Mathf.Max(btnLBW.y, hightLightLBW.y))
            {
                return true;
            }
            return false;
        }
        // A missing rect counts as overlapping, so a null MaskArea never triggers the group exit
        // in CheckException.
        return true;
    }

    /// <summary>
    /// Empty hook that subclasses can override; this class never calls it.
    /// </summary>
    public virtual void DoPreView()
    {

    }
}
