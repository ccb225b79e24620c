/*
 * Runs a step-by-step intro sequence: it loads groups of intro step components from prefabs, turns
 * game and UI events into intro triggers, and tracks one running step at a time. Each trigger goes
 * through _Trigger, which either executes the next step of a loaded group or queues it until the
 * matching dialog finishes appearing. A StepFinished trigger marks the step done in _status, and
 * it finishes the group and its co-groups once every step is done or a final step ends; this in
 * turn reloads groups through _LoadIntros. registerEvents must run first, because it creates every
 * collection that the other methods use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ZIntroLogic : ZLogicBase
{
    /// <summary>
    /// When true, intros load on UserDataLoaded and Level changes even when the build environment
    /// is not "production".
    /// </summary>
    public static bool DebugOpen = true;

    /// <summary>
    /// Caps on how many normal, trigger and level groups _LoadIntros keeps loaded at once;
    /// ForceLoadAllIntros raises all three to 100.
    /// </summary>
    public int MAX_NORMAL_COUNT = 8;
    public int MAX_TRIGGER_COUNT = 16;
    public int MAX_LEVEL_COUNT = 10;

    /// <summary>
    /// Counts of loaded groups per category. They rise only when _LoadOneIntro creates a new group,
    /// and they fall in FinishGroup only if the group was in _intros. A group the manager reports
    /// in several categories counts in each of them.
    /// </summary>
    public int normalGroupCount;
    public int triggerGroupCount;
    public int levelGroupCount;

    /// <summary>
    /// Loaded groups by key. _status maps a step name to true once a non-repeatable step finishes,
    /// and nothing here clears it. _introObjs holds the prefab instance to destroy per group. Steps
    /// in _waitingDialogAppear matched a DialogPush and run on the DialogPushFinish of the same
    /// dialog.
    /// </summary>
    private Dictionary<ZIntroManager.Group, GroupData> _intros;
    private Dictionary<string, bool> _status;
    private Dictionary<ZIntroManager.Group, GameObject> _introObjs;
    private List<ZIntroBase> _waitingDialogAppear; 
    /// <summary>
    /// Null means no step is running; while it is set, _Trigger only looks at this step's group.
    /// </summary>
    private ZIntroBase _runningStep;

    /// <summary>
    /// ignoreFinish lets a group run even when the manager reports it finished; enable is switched
    /// by IntroEnable; steps keep the component order of the prefab.
    /// </summary>
    private class GroupData
    {
        public bool ignoreFinish;
        public bool enable;
        public List<ZIntroBase> steps;  
    }

    /// <summary>
    /// Set when a step on Main_Dialog is held back during a screen fade; the ScreenFadeState
    /// handler executes _runningStep once the fade ends.
    /// </summary>
    private bool _waitingForLoadingMainDialog = true;

    public ZIntroLogic()
    {

    }

    public bool IsIntroRunning()
    {
        return _runningStep != null;
    }

	/// <summary>
	/// Returns the running step's group cast to int, or -1 when no step runs.
	/// </summary>
	public int GetRunningGroup()
	{
		if(IsIntroRunning())
		{
			return (int)_runningStep.Group;
		}

        return -1;
    }

    public string GetRunningStepName()
    {
        if (IsIntroRunning())
        {
            return _runningStep.stepName;
        }

        // Returns this fixed text instead of null when nothing runs.
        return "There is no intro step name";
    }

    public bool IsMaskActive()
    {
        return IsIntroRunning() && _runningStep.IsMaskActive();
    }

    protected override void registerEvents()
    {
        base.registerEvents();
        _intros = new Dictionary<ZIntroManager.Group, GroupData>();
        _introObjs = new Dictionary<ZIntroManager.Group, GameObject>();
        _status = new Dictionary<string, bool>();
        _waitingDialogAppear = new List<ZIntroBase>();

        Singleton<ZIntroManager>.Instance.InitCoGroup();

        var ec = GetEventComp();     

        ec.Listen<GameEvents.IntroTrigger>(_Trigger);
        ec.Listen<GameEvents.FteForceFinishAll>(evt=> ForceFinishAll());
        ec.Listen<GameEvents.IntroEnable>(evt => _IntroEnable(evt.group, evt.enable));
        // Pausing keeps the step unfinished. With clear set, the reference is dropped, so _Trigger
        // stops limiting itself to that group and _OnStepFinish would later log a null running
        // step.
        ec.Listen<GameEvents.IntroPause>(evt =>
        {
            if (_runningStep != null)
            {
                _runningStep.Pause();
            }
            if (evt.clear)
            {
                _runningStep = null;
            }
        });

        ec.Listen<GameEvents.IntroResume>(evt =>
        {
            if (_runningStep != null)
            {
                _runningStep.Resume();
            }
        });

        // The flag is cleared before Execute, so each wait ends in one Execute at most, and only
        // when the fade has ended.
        ec.Listen<GameEvents.ScreenFadeState>(evt =>
        {
            Singleton<ZIntroManager>.Instance.IsLoadingToMainDialog = evt.hasScreenFade;
            if (!evt.hasScreenFade && _waitingForLoadingMainDialog)
            {
                _waitingForLoadingMainDialog = false;
                if (_runningStep != null)
                {
                    _runningStep.Execute();
                }
            }
        });

        // The handlers below only map outside events to IntroTrigger values for _Trigger.
        ec.Listen<ZUIEvents.DialogPush>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.DialogPush(evt.dialogName));
        });

        ec.Listen<GameEvents.FteTriggerNextOne>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.BridgeTriggered(evt.fteName));
        });

        ec.Listen<ZUIEvents.DialogPop>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.Create(ZIntroManager.Trigger.DialogPopFinish, evt.dialogName));
        });

        // ToList copies the matches, so removing from _waitingDialogAppear inside the loop does
        // not break the enumeration. Every queued step for this dialog is dropped whether or not
        // ShouldExec still accepts it. If several run, _runningStep ends as the last one.
        ec.Listen<ZUIEvents.DialogPushFinish>(evt =>
        {
            List<ZIntroBase> readyExec = _waitingDialogAppear.Where(item => item.Param() == evt.dialogName).ToList();
            foreach (ZIntroBase step in readyExec)
            {
                if (step.ShouldExec(GameEvents.IntroTrigger.DialogPush(evt.dialogName)))
                {
                    // While the screen fades into Main_Dialog, the step becomes running but does
                    // not execute yet.
                    if (evt.dialogName == "Main_Dialog" && Singleton<ZIntroManager>.Instance.IsLoadingToMainDialog)
                    {
                        _waitingForLoadingMainDialog = true;
                    }
                    else
                    {
                        step.Execute();
                    }
                    _runningStep = step;
                    Debug.Log("intro: exec step " + step.stepName);
                }
                _waitingDialogAppear.Remove(step);
            }
        });

        ec.Listen<GameEvents.PopCondition>(evt =>
        {
            if (evt.condition == ZPopDialogLogic.PopCondition.enter_home)
            {
                _Trigger(GameEvents.IntroTrigger.RoomLoaded());
            }
        });

        ec.Listen<GameEvents.GameLevelPageStarted>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.GamePageEntered(evt.levelPageId));
        });

        ec.Listen<GameEvents.PhotoCloseButtonShowUp>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.PhotoButtonShown());
        });

        ec.Listen<GameEvents.EraseBoosterItemExpanded>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.BoosterItemExpanded());
        });

        ec.Listen<GameEvents.ZGH_AllMainDialogUiElementAnimationCompleted>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.HomeAnimDone());
        });

        ec.Listen<UserDataProps.Beauty>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.BeautyValueAchieved());
        });

        ec.Listen<GameEvents.FteEnd>(evt =>
        {
            Debug.Log("intro: Listen FteEnd");
            _Trigger(GameEvents.IntroTrigger.GroupFinished(evt.fteId));
        });

        ec.Listen<GameEvents.ObtainFurnitureGroup>(evt =>
        {
            Debug.Log("intro: ObtainFurnitureGroup");
            _Trigger(GameEvents.IntroTrigger.FurnitureUpdated());
        });

        ec.Listen<GameEvents.ObtainFurniture>(evt =>
        {
            Debug.Log("intro: ObtainFurniture");
            _Trigger(GameEvents.IntroTrigger.FurnitureUpdated());
        });

        ec.Listen<GameEvents.ZGH_FirstFurnitureSetInFurnitureGroup>(evt =>
        {
            Debug.Log("intro: ZGH_FirstFurnitureSetInFurnitureGroup");
            _Trigger(GameEvents.IntroTrigger.FurnitureUpdated());
        });

        ec.Listen<GameEvents.MainDecorationSelectOpened>(evt =>
        {
            _Trigger(GameEvents.IntroTrigger.MainDecorationSelectOpened());
        });

        // Unless the account merge kept local data, the running step is force-finished before the
        // intros are reloaded.
        ec.Listen<GameEvents.UserDataLoaded>(evt =>
        {
            if (Singleton<ZAccountManager>.Instance.lastTimeMergeResult != ZUserVersionMap.RecordMergeResult.UseLocal)
            {
                ec.Send(GameEvents.FteForceFinishAll.Create());
            }
            if (FennoDorConfig.BuildEnv == "production" || DebugOpen)
            {
                _LoadIntros();
            }
        });

        // A level change also reloads, which drops level groups left more than 10 levels behind.
        ec.Listen<UserDataProps.Level>(evt =>
        {
            if (FennoDorConfig.BuildEnv == "production" || DebugOpen)
            {
                _LoadIntros();
            }
        });

        ec.Listen<GameEvents.IsCoordValidInFTE>(evt =>
        {
            var ret = IsCoordValid(evt.coord);
            evt.validCallback(ret);
        });

        // Stops at the first invalid coordinate; an empty list reports true.
        ec.Listen<GameEvents.IsCoordsValidInFTE>(evt =>
        {
            var ret = true;
            foreach (var c in evt.coords)
            {
                ret = IsCoordValid(c);
                if (!ret)
                {
                    break;
                }
            }
            evt.validCallback(ret);
        });

    }

    /// <summary>
    /// Handling StepFinished first frees _runningStep and may finish and reload groups before the
    /// event is matched against steps. Each group's steps are then walked in order. Finished steps
    /// are skipped. The first unfinished step that accepts the event is prepared and run or queued,
    /// and the method returns, so one event starts one step at most. The first unfinished step that
    /// rejects the event ends the scan of that group, which keeps steps in sequence.
    /// </summary>
    private void _Trigger(GameEvents.IntroTrigger evt)
    {
        Debug.Log("evt " + evt.trigger);

        if (evt.trigger == ZIntroManager.Trigger.StepFinished)
        {
            _OnStepFinish(evt.group, evt.info);
        }

        foreach (var pair in _intros)
        {
            if (!pair.Value.enable)
            {
                continue;
            }
            if (!pair.Value.ignoreFinish && (Singleton<ZIntroManager>.Instance.IsGroupFinished(pair.Key)))
            {
                continue;
            }

            if (_runningStep != null && _runningStep.Group != pair.Key)
            {
                continue;
            }

            foreach (var step in pair.Value.steps)
            {
                if (step.ShouldExec(evt) && !step.IsFinished())
                {
                    step.Prepare();
                    // A dialogPushBegin step runs on the push itself, without waiting for
                    // DialogPushFinish.
                    if (step.dialogPushBegin && evt.trigger == ZIntroManager.Trigger.DialogPush)
                    {
                        step.Execute();
                        _runningStep = step;
                        Debug.Log("intro: exec step " + step.stepName);
                    }
                    else if (evt.trigger == ZIntroManager.Trigger.DialogPush)
                    {
                        _waitingDialogAppear.Add(step);
                        Debug.Log("intro: will exec step " + step.stepName);
                    }
                    else
                    {
                        step.Execute();
                        _runningStep = step;
                        Debug.Log("intro: exec step " + step.stepName);
                    }
                    return;
                }
                else if (!step.ShouldExec(evt) && !step.IsFinished())
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Compares names without case; only non-repeatable steps are ever stored as finished.
    /// </summary>
    public bool IsStepFinished(string stepName)
    {
        foreach (var pair in _status)
        {
            if (pair.Key.ToLower() == stepName.ToLower() && pair.Value)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing when no step is running.
    /// </summary>
    public void ForceFinishAll()
    {      
        if (_runningStep != null)
        {
            _runningStep.Finish();
        }
    }

    /// <summary>
    /// Returns early if the manager already counts the group as finished. Otherwise gp must be in
    /// _intros, because the dictionary indexer throws for a missing key.
    /// </summary>
    private void _OnStepFinish(ZIntroManager.Group gp, string stepName)
    {
        if (Singleton<ZIntroManager>.Instance.IsGroupFinished(gp))
        {
            return;
        }

        var data = _intros[gp];
        int finishCount = 0;
        bool finishAll = false;
        // finishCount includes steps marked in earlier calls. Example: three steps, two already
        // marked, and the third non-repeatable one finishing now gives a count of 3, so the group
        // finishes. If the third can repeat, the count stays at 2 unless it is a finalStep.
        foreach (var step in data.steps)
        {
            var name = step.stepName;
            if (name == stepName)
            {
                // Mismatches are only logged; the running step is cleared in every case.
                if (_runningStep == null)
                {
                    Debug.LogError("intro: running step is null " + stepName);
                }
                else if (_runningStep.stepName != stepName)
                {
                    Debug.LogError("intro: finish step not equal to running step" + stepName + "  " + _runningStep.stepName);
                }
                _runningStep = null;

				Debug.Log("intro: finish step " + stepName);

                if (!step.canRepeat)
                {
                    _status[stepName] = true;
                }

                if (step.finalStep)
                {
                    finishAll = true;
                }

                if (step.saveStep)
                {
                    Singleton<ZIntroManager>.Instance.SetSaveBeforeFinish(gp);
                }
            }
            if (_status.ContainsKey(name) && _status[name])
            {
                finishCount++;
            }
        }
		
		// The group is saved as finished, while its co-groups are only unloaded; the reload then
		// fills the freed slots.
		if (finishCount == data.steps.Count() || finishAll)
        {
            var groups = Singleton<ZIntroManager>.Instance.CoGroups(gp);
            Debug.LogWarning("Intro >> finish " + gp);
            FinishGroup(gp, true);
            foreach (var g in groups)
            {
                Debug.LogWarning("Intro >> finish co g " + g);
                FinishGroup(g, false);
            }
            _LoadIntros();
        }
    }

    /// <summary>
    /// Unknown groups are ignored. Enabling only sets the flag; disabling also pauses and drops the
    /// running step if it belongs to this group. The bare _runningStep test uses Unity's object
    /// truth check.
    /// </summary>
    private void _IntroEnable(ZIntroManager.Group group, bool enable)
    {
        GroupData data;
        if (_intros.TryGetValue(group, out data))
        {
            data.enable = enable;
            if (!enable && _runningStep)
            {
                foreach (var step in data.steps)
                {
                    if (step == _runningStep)
                    {
                        step.Pause();
                        _runningStep = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when it creates a new group, so callers bump the counters once. An already
    /// loaded group only gets its ignoreFinish reset. Only active and enabled components become
    /// steps, and the first of them is flagged isFirstStep. A trigger group is linked to the normal
    /// group named by its steps.
    /// </summary>
    private bool _LoadOneIntro(ZIntroManager.Group group, bool ignoreFinsh = false, bool enable = true)
    {
        GroupData data;
        if (_intros.TryGetValue(group, out data))
        {
            data.ignoreFinish = ignoreFinsh;
            return false;
        }

        string introName = Singleton<ZIntroManager>.Instance.IntroPrefabByGroup(group);
        if (string.IsNullOrEmpty(introName))
        {
            return false;
        }

        GameObject obj = Singleton<ZUIManager>.Instance.LoadPrefabToFront("Prefabs/Intro/" + introName);
        if (obj == null)
        {
            return false;
        }
        _introObjs[group] = obj;

        ZIntroBase[] introObjs = obj.GetComponents<ZIntroBase>();
        if (introObjs == null)
        {
            return false;
        }
        Debug.Log("intro: load group " + group);
        data = new GroupData();
        data.steps = new List<ZIntroBase>();       
        data.ignoreFinish = ignoreFinsh;
        data.enable = enable;

        var first = true;
        foreach (var i in introObjs)
        {
            if (i.isActiveAndEnabled)
            {
                if (first)
                {
                    i.isFirstStep = true;
                    first = false;
                }
                Debug.Log("intro: load step " + i.stepName);
                i.Group = group;
                data.steps.Add(i);
            }
        }
        
        _intros[group] = data;

        if (Singleton<ZIntroManager>.Instance.IsGroupTriggerGroup(group))
        {
            Singleton<ZIntroManager>.Instance.LinkTriggerStepWithNormalStep(group, FindNormalGroup(data.steps));
        }

        return true;
    }

    /// <summary>
    /// The first step with a nextFteName that is not empty decides the group; Group.None if no step
    /// has one.
    /// </summary>
    private ZIntroManager.Group FindNormalGroup(List<ZIntroBase> intros)
    {
        foreach (var intro in intros)
        {
            if (intro.nextFteName != string.Empty)
            {
                return Singleton<ZIntroManager>.Instance.PfbNameToType(intro.nextFteName);
            }
        }

        return ZIntroManager.Group.None;
    }

    /// <summary>
    /// Each rectangle is origin x,y with width z and height w, both bounds inclusive. Example:
    /// (2,3,4,1) covers x 2..5 and y 3 only. With no running step, or null coords, any coordinate
    /// is valid; an empty coords array rejects all.
    /// </summary>
    private bool IsCoordValid(TaldaVel.ZCoordinate coord)
    {
        if (_runningStep == null)
        {
            return true;
        }
        if (_runningStep.coords == null)
        {
            return true;
        }
        foreach (var c in _runningStep.coords)
        {
            if (coord.x >= c.x && coord.x <= (c.x + c.z - 1) && coord.y >= c.y && coord.y <= (c.y + c.w - 1))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only needSave persists the finish to the manager. The prefab is destroyed even when no data
    /// was loaded, but counters change only for groups that were in _intros.
    /// </summary>
    private void FinishGroup(ZIntroManager.Group gp, bool needSave)
    {
		Debug.Log("intro: finish group " + gp);
        if (needSave)
        {
            Singleton<ZIntroManager>.Instance.FinishGroup(gp);            
        }
        bool wasLoaded = _intros.Remove(gp);
        if (_introObjs.ContainsKey(gp))
        {
            Object.Destroy(_introObjs[gp]);
            _introObjs.Remove(gp);
        }        
        
        if (!wasLoaded)
        {
            return;
        }
        if (Singleton<ZIntroManager>.Instance.IsGroupNormalGroup(gp))
        {
            normalGroupCount--;
        }
        if (Singleton<ZIntroManager>.Instance.IsGroupTriggerGroup(gp))
        {
            triggerGroupCount--;
        }
        if (Singleton<ZIntroManager>.Instance.IsGroupLevelFTE(gp))
        {
            levelGroupCount--;
        }
    }

    /// <summary>
    /// The raised caps stay in place for later loads.
    /// </summary>
    public void ForceLoadAllIntros()
    {
        MAX_NORMAL_COUNT = 100;
        MAX_TRIGGER_COUNT = 100;
        MAX_LEVEL_COUNT = 100;
        _LoadIntros();
    }

    /// <summary>
    /// Runs in three passes. First it drops level groups the player has outgrown: a group with FTE
    /// level 5 is dropped at player level 16 and kept at 15. Next it unloads the co-groups of
    /// finished groups. Last it loads unfinished groups in sorted order within the caps.
    /// </summary>
    private void _LoadIntros()
    {
        // The keys are collected first, because FinishGroup removes entries from _intros and that
        // cannot happen while it is being enumerated.
        var oldGroups = new List<ZIntroManager.Group>();
        foreach (var item in _intros)
        {
            if (Singleton<ZIntroManager>.Instance.IsGroupLevelFTE(item.Key) && 
                Singleton<FennoDorRuntime>.Instance.userData.GetLevel() > Singleton<ZIntroManager>.Instance.GetLevelFTELevel(item.Key) + 10)
            {
                oldGroups.Add(item.Key);
            }
        }
        foreach (var group in oldGroups)
        {
            FinishGroup(group, false);
        }

        var sortedGroups = Singleton<ZIntroManager>.Instance.SortedGroups();
        var finishedGroupHoldByCo = new List<ZIntroManager.Group>();

        foreach (var group in sortedGroups)
        {
            var cp = group;
            if (Singleton<ZIntroManager>.Instance.IsGroupFinished(cp))
            {
                var coGroups = Singleton<ZIntroManager>.Instance.CoGroups(cp);
                foreach (var g in coGroups)
                {
                    // finishedGroupHoldByCo unloads each co-group once and stops the load pass
                    // below from bringing it back.
                    if (!finishedGroupHoldByCo.Contains(g))
                    {
                        FinishGroup(g, false);
                        finishedGroupHoldByCo.Add(g);
                    }
                }             
            }
        }

        // SortedGroups order decides which groups take the limited slots. Groups already loaded
        // reach _LoadOneIntro, which returns false and leaves the counters alone.
        foreach (var group in sortedGroups)
        {
            var cp = group;
            if (Singleton<ZIntroManager>.Instance.IsGroupNormalGroup(cp) && normalGroupCount >= MAX_NORMAL_COUNT)
            {
                continue;
            }
            if (Singleton<ZIntroManager>.Instance.IsGroupTriggerGroup(cp) && triggerGroupCount >= MAX_TRIGGER_COUNT)
            {
                continue;
            }
            if (Singleton<ZIntroManager>.Instance.IsGroupLevelFTE(cp))
            {
                if (levelGroupCount >= MAX_LEVEL_COUNT)
                {
                    continue;
                }
                if (Singleton<FennoDorRuntime>.Instance.userData.GetLevel() > Singleton<ZIntroManager>.Instance.GetLevelFTELevel(cp) + 10)
                {
                    continue;
                }
                
            }
            if (Singleton<ZIntroManager>.Instance.IsGroupFinished(cp))
            {
                continue;
            }
            if (finishedGroupHoldByCo.Contains(cp))
            {
                continue;
            }

            bool ret = _LoadOneIntro(cp, false, true);
            if (ret)
            {
                if (Singleton<ZIntroManager>.Instance.IsGroupNormalGroup(cp))
                {
                    normalGroupCount++;
                }
                if (Singleton<ZIntroManager>.Instance.IsGroupTriggerGroup(cp))
                {
                    triggerGroupCount++;
                }
                if (Singleton<ZIntroManager>.Instance.IsGroupLevelFTE(cp))
                {
                    levelGroupCount++;
                }
            }           
        }
    }
}
