/*
 * Shared base for the start and restart dialogs. Awake collects the booster table rows whose id
 * starts with "pre", sorted by Order. Init loads the map JSON for a normal level (tutorial maps
 * first, level map last) or one weekly challenge map, sets the title and coin-level flag, then
 * fills the goal slots and booster buttons. Booster buttons are index-aligned with preBoosterList,
 * and every refresh writes all selections to PlayerPrefs. GetUsedBoosters turns the selections
 * into the id list that subclasses send when starting a game.
 */
using UnityEngine;
using UnityEngine.UI;
using TaldaVel;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;

public class ZM3StartBaseDialog : FennoDorDialogBase
{
    public BoosterHightlightCfg[] introHighlights;
    public Text title;
    public M3Target[] targets;
    public ZM3BoosterItem boosterTemplate;
    public Transform boosterParent;

    protected TaldaVel.FennoDorMode _mode;
    protected int _levelId;
    protected int _stageId;
    protected int _stageLevelindex;
    protected bool _isCoinLevel = false;
    /// <summary>
    /// preBoosterList and boosterItemList share indices: button i shows row i, and UpdateBoosters
    /// grows the button list to match.
    /// </summary>
    protected List<ZTableBooster.Entry> preBoosterList;
    protected List<ZM3BoosterItem> boosterItemList;
    protected ZEraseMapData[] _eraseMapDatas;

    private string iconPath = "Match3/Texture/elements/";

    protected virtual void Awake()
    {
        preBoosterList = new List<ZTableBooster.Entry>();
        boosterItemList = new List<ZM3BoosterItem>();
        List<ZTableBooster.Entry> tmp = ZTableManager.Instance.GetBooster().entries;
        foreach (ZTableBooster.Entry item in tmp)
        {
            if (item.Id.StartsWith("pre"))
            {
                preBoosterList.Add(item);
            }
        }
        // Sorts by ascending Order, so Orders 3, 1, 2 give rows in order 1, 2, 3; the table is
        // read only here, once per dialog.
        preBoosterList.Sort((ZTableBooster.Entry A, ZTableBooster.Entry B) => { return A.Order - B.Order; });

        boosterTemplate.gameObject.SetActive(false);
    }

    private ZEraseMapData LoadOneMap(string fileName)
    {
        TextAsset ta = Singleton<ZResourceManager>.Instance.CreateSync<TextAsset>("Levels/" + fileName, true);
        ZEraseMapData mapData = new ZEraseMapData();
        // Fields present in the JSON overwrite the defaults of a fresh map, and VersionFix is then
        // run on the result.
        JsonUtility.FromJsonOverwrite(ta.text, mapData);
        if (mapData != null)
        {
            mapData.VersionFix();
        }
        return mapData;
    }

    public virtual void Init(TaldaVel.FennoDorMode mode, int id, int index = 0)
    {
        _mode = mode;
        if (_mode == FennoDorMode.NORMAL)
        {
            _levelId = id;
            ZTableM3Level.Entry entry = ZTableManager.Instance.GetM3LevelByID(id);
            if (entry == null)
            {
                Debug.LogError("can't find m3 level: " + id);
                // An unknown level logs an error and leaves the maps, coin flag, goals and
                // boosters from any earlier Init untouched.
                return;
            }
            ZM3UserData m3 = Singleton<FennoDorRuntime>.Instance.userData.m3UserData;
            bool intro_finished = m3.IsIntroFinished(id);

            List<ZEraseMapData> ret = new List<ZEraseMapData>();
            // Tutorial maps are loaded while the intro is unfinished, or always when the row's
            // TutorialCompleteIsShow is 1; empty file slots are skipped.
            if (!intro_finished || entry.TutorialCompleteIsShow == 1)
            {
                int count = entry._TutorialLevelFileCount;
                for (int i = 0; i < count; ++i)
                {
                    string file = entry.GetTutorialLevelFileByIndex(i);
                    if (!string.IsNullOrEmpty(file))
                    {
                        ret.Add(LoadOneMap(file));
                    }
                }
            }
            // The level's own map is added last, and the coin check below reads the last element.
            ret.Add(LoadOneMap(entry.LevelFile));
            _eraseMapDatas = ret.ToArray();
            ZLocalizeLabel.SetText(title, "TID_CODE_LEVEL", _levelId);
        }
        else if (_mode == FennoDorMode.CHALLENGE)
        {
            _stageId = id;
            _stageLevelindex = index;
            ZTableM3StageWeekly.Entry entry = ZTableManager.Instance.GetM3StageWeeklyByID(_stageId);
            string file = entry.GetM3FileByIndex(index);
            _eraseMapDatas = new ZEraseMapData[] { LoadOneMap(file) };
            ZLocalizeLabel.SetText(title, "TID_CODE_STAGE_NUM", _stageId);
        }
        // Whether this is a coin level is decided by the last map alone, which in normal mode is
        // the main level map.
        _isCoinLevel = _eraseMapDatas[_eraseMapDatas.Length - 1].IsCoinLevel();

        InitTargets();
        UpdateBoosters();
    }

    public bool HasUsedBooster()
    {
        for (int i = 0; i < boosterItemList.Count; ++i)
        {
            if (boosterItemList[i].selected)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pre-selects the button for id only if that booster is unlocked, the player owns at least
    /// one, and it is not already selected. An unmatched id changes nothing but still triggers a
    /// refresh and a save.
    /// </summary>
    public void UseBooster(string id)
    {
        for (int i = 0; i < boosterItemList.Count; ++i)
        {
            bool unlocked = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.IsBoosterUnlocked(id);
            long cnt = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(id);
            if (unlocked && boosterItemList[i].boosterId == id && cnt > 0 && !boosterItemList[i].selected)
            {
                boosterItemList[i].selected = true;
            }
        }
        UpdateBoosters();
    }

    private void InitTargets()
    {
        // Coin levels, and dialogs without goal slots, leave the slots untouched.
        if (_isCoinLevel) return;

        if (null == targets) return;

        Dictionary<string, int> target_list = new Dictionary<string, int>();
        foreach (ZEraseMapData data in _eraseMapDatas)
        {
            // Counts for the same goal name are summed over all maps, so 5 in a tutorial map and 3
            // in the level map show as 8.
            foreach (ZEraseMapData.Target t in data.targets)
            {
                int ret = 0;
                target_list.TryGetValue(t.name, out ret);
                ret += t.count;
                target_list[t.name] = ret;
            }
        }

        Dictionary<string, int>.Enumerator enumerator = target_list.GetEnumerator();

        // Slots take goals in dictionary enumeration order; goals beyond targets.Length are not
        // shown, and spare slots are hidden.
        for (int i = 0; i < targets.Length; ++i)
        {
            if (enumerator.MoveNext())
            {
                targets[i].root.gameObject.SetActive(true);
                targets[i].num.text = enumerator.Current.Value.ToString();
                // The goal name must match a ZLvTarget member exactly, because Enum.Parse throws
                // for any other string.
                ZLvTarget target_id = (ZLvTarget)(System.Enum.Parse(typeof(ZLvTarget), enumerator.Current.Key));
                ZTableM3Goal.Entry target_entry = ZTableManager.Instance.GetM3GoalByID(target_id);
                targets[i].icon.overrideSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>(iconPath + target_entry.Resource, false);
                targets[i].icon.transform.localScale = new Vector3(target_entry.Scale, target_entry.Scale, target_entry.Scale);
                continue;
            }
            targets[i].root.gameObject.SetActive(false);
        }
    }

    private void UpdateBoosters()
    {
        for (int i = 0; i < preBoosterList.Count; ++i)
        {
            // Buttons are created lazily, so repeated calls reuse existing clones and add only
            // what is missing.
            if (i >= boosterItemList.Count)
            {
                GameObject obj = Instantiate(boosterTemplate.gameObject, boosterParent);
                ZM3BoosterItem item = obj.GetComponent<ZM3BoosterItem>();
                obj.SetActive(true);
                boosterItemList.Add(item);
            }
            boosterItemList[i].UpdateUI(preBoosterList[i]);
            // bind booster highlight
            for (int j = 0; j < introHighlights.Length; ++j)
            {
                // A matching highlight config attaches intro components to the button. The
                // highlight gets its own copied step list, while the button is given the config's
                // introSteps as they are.
                if (introHighlights[j].boosterName == preBoosterList[i].Id)
                {
                    GameObject go = boosterItemList[i].gameObject;
                    ZIntroHighlight highlight = GameUtils.GetOrAddComponent<ZIntroHighlight>(go);
                    ZIntroTargetButton btn = GameUtils.GetOrAddComponent<ZIntroTargetButton>(go);
                    List<string> finishSteps = new List<string>();
                    foreach (string step in introHighlights[j].introSteps)
                    {
                        finishSteps.Add(step);
                    }
                    highlight.bindIntroSteps = finishSteps;
                    btn.bindIntroSteps = introHighlights[j].introSteps;
                }
            }
        }

        Record();
    }

    public void OnClickBooster()
    {
        // play sound
        GetEventComp().Send(GameEvents.PlaySound.Create("m_pre_booster_choose"));
        
        // The clicked button is found through the EventSystem's selected object; if it is none of
        // the booster buttons, the click only plays the sound.
        GameObject btn = EventSystem.current.currentSelectedGameObject;

        int index = -1;
        for (int i = 0; i < boosterItemList.Count; ++i)
        {
            if (boosterItemList[i].button.gameObject == btn)
            {
                index = i;
            }
        }

        if (index == -1)
        {
            return;
        }

        // play shake ani on booster icon
        boosterItemList[index].ani.Play("UI_Game_Start_booster_click");

        string booster_id = boosterItemList[index].boosterId;
        ZTableBooster.Entry entry = ZTableManager.Instance.GetBoosterByID(booster_id);
        bool unlocked = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.IsBoosterUnlocked(booster_id);
        long cnt = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(booster_id);

        // Owned boosters toggle. Unlocked but unowned ones open the buy dialog and become selected
        // after a successful purchase. Locked ones show the unlock level as a tip.
        if (unlocked)
        {
            if (cnt > 0)
            {
                boosterItemList[index].selected = !boosterItemList[index].selected;
                UpdateBoosters();
            }
            else
            {
                ZM3BuyBoosterDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Game_Buy_Booster_Dialog") as ZM3BuyBoosterDialog;
                dialog.Init(booster_id, (bool success, int costGem) => 
                {
                    // this != null uses Unity's destroyed-object check, so a purchase that
                    // completes after the start dialog is gone does not touch its buttons.
                    if (success && this != null)
                    {
                        boosterItemList[index].ani.Play("UI_Game_Start_booster_num");
                        boosterItemList[index].selected = true;
                        UpdateBoosters();
                    }
                });
            }
        }
        else
        {
            string ret = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_UNLOCK_ITEM", entry.UnlockLevel);
            Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(ret));
        }
    }

    public void Record()
    {
        for (int i = 0; i < boosterItemList.Count; ++i)
        {
            // Each booster is stored under "m3.booster." plus its id, with 1 for selected and 0
            // otherwise.
            PlayerPrefs.SetInt("m3.booster." + boosterItemList[i].boosterId, boosterItemList[i].selected ? 1 : 0);
        }
    }

    protected string[] GetUsedBoosters()
    {
        List<string> ret = new List<string>();
        for (int i = 0; i < boosterItemList.Count; ++i)
        {
            long cnt = Singleton<FennoDorRuntime>.Instance.userData.m3UserData.GetBoosterCount(boosterItemList[i].boosterId);
            // Ownership is checked again at send time, so a selected booster whose count has
            // dropped to zero is left out.
            if (boosterItemList[i].selected && cnt > 0)
            {
                ret.Add(boosterItemList[i].boosterId);
            }
        }
        return ret.ToArray();
    }
}
