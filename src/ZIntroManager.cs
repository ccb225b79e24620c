/*
 * Sorts tutorial groups into categories by the numeric range of their Group value: below 1000
 * normal, 1000 to 1999 trigger, 2000 to 4999 level, 5000 and up special. Each group maps to a
 * prefab name and back, and a level number can be read from a level name. IsGroupFinished combines
 * a save-before-finish flag, the build environment, a debug switch and stored user data.
 * SetSaveBeforeFinish raises that flag, and FinishGroup clears it, stores completion and sends an
 * FteEnd event. Two lookup tables link trigger groups to normal groups and checkpoint groups to
 * their co-groups, and CoGroups finds nothing until InitCoGroup has filled the second.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameEvents;
using UnityEngine;


public partial class ZIntroManager : Singleton<ZIntroManager>
{
    public string CurrentStepId { get; set; }
    public bool IsLoadingToMainDialog { get; set; }

    bool _isIntroRunning;

    public bool IsIntroRunning
    {
        get { return _isIntroRunning; }
        set { _isIntroRunning = value; }
    }

    /// <summary>
    /// Raised by SetSaveBeforeFinish and lowered only by FinishGroup; while it is raised,
    /// IsGroupFinished returns false for every group, not just the one that was saved.
    /// </summary>
    bool _currentSaveBeforeFinish;

    /// <summary>
    /// Checks run in order: the flag above wins, then trigger groups (as IsGroupTriggerGroup
    /// defines them) are never finished, then outside production with ZIntroLogic.DebugOpen false
    /// every other group counts as finished; only otherwise does stored user data decide.
    /// </summary>
    public bool IsGroupFinished(Group gp)
    {
        // should NOT plan as "finished" before exiting IW (ClosePanelDelaySave only)
        if (_currentSaveBeforeFinish) return false;
        if (IsGroupTriggerGroup(gp)) return false;
        // Example: with any BuildEnv other than "production" and DebugOpen false, IntroLevel1
        // returns true without reading user data; in production, or with DebugOpen true,
        // IsFTEPassed answers.
        return (FennoDorConfig.BuildEnv != "production" && !ZIntroLogic.DebugOpen)
            || Singleton<FennoDorRuntime>.Instance.userData.IsFTEPassed(gp);
    }

    /// <summary>
    /// Special groups are 5000 and above, so IntroSeventhWeeklyChBegin (5000) and
    /// IntroEighthWeeklyChChangeRoom (5001) qualify.
    /// </summary>
    public bool IsGroupSpecialGroup(Group gp)
    {
        return (int)gp >= 5000;
    }

    /// <summary>
    /// Trigger groups are 1000 to 1999, except the two UnnecessaryDeprecated values (1008, 1009),
    /// which are excluded here and counted as normal by IsGroupNormalGroup instead.
    /// </summary>
    public bool IsGroupTriggerGroup(Group gp)
    {
        if ((gp == Group.IntroFirstSofaSetUnnecessaryDeprecated) || gp == Group.IntroFirstWallSetUnnecessaryDeprecated) return false;
        return (int)gp >= 1000 && (int)gp < 2000;
    }

    /// <summary>
    /// Normal means below 1000, which also takes in None (0), plus the same two values 1008 and
    /// 1009 that IsGroupTriggerGroup turns away.
    /// </summary>
    public bool IsGroupNormalGroup(Group gp)
    {
        if ((gp == Group.IntroFirstSofaSetUnnecessaryDeprecated) || gp == Group.IntroFirstWallSetUnnecessaryDeprecated) return true;
        return (int)gp < 1000;
    }

    // level fte from "intro_level_1" to 1
    public int GetLevelFTELevel(Group gp)
    {
        // Reads the digits after the last underscore of the prefab name: IntroLevel13 gives
        // "intro_level_13", whose last underscore sits at index 11, so Substring(12) is "13" and
        // 13 is returned.
        string name = IntroPrefabByGroup(gp);
        int subStandIndex = name.LastIndexOf("_") + 1;
        if (name.Length < subStandIndex) {
            return 0;
        }
        string subStr = name.Substring(subStandIndex);
        // Nothing checks that the group is a level group: "intro_first_sofa_buy" yields "buy",
        // Convert throws and 0 comes back, while "intro_fifth_furniture_beauty_1" yields 1. A
        // group without a name also ends in 0.
        try
        {
            int output = Convert.ToInt32(subStr);
            return output;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    /// <summary>
    /// The enum value is not the level: IntroLevel13 is 2011, so the level number must come from
    /// GetLevelFTELevel. Only 2000 to 2036 are defined, but the whole 2000 to 4999 range counts.
    /// </summary>
    public bool IsGroupLevelFTE(Group gp)
    {
        return 2000 <= (int)gp && (int)gp < 5000;
    }

    /// <summary>
    /// Stores completion at once but raises _currentSaveBeforeFinish, so IsGroupFinished keeps
    /// answering false until FinishGroup runs.
    /// </summary>
    public void SetSaveBeforeFinish(Group gp)
    {
        _currentSaveBeforeFinish = true;
        Singleton<FennoDorRuntime>.Instance.userData.SetFTEPassed(gp);
    }

    /// <summary>
    /// Resets the running group to 0, the value of Group.None, and clears the save-before-finish
    /// flag before storing completion and sending FteEnd with the group's prefab name, so handlers
    /// of that event that call IsGroupFinished are no longer blocked by the flag.
    /// </summary>
    public void FinishGroup(Group gp)
    {
        CurrentRunningGroupValue = 0;
        _currentSaveBeforeFinish = false;
        Singleton<FennoDorRuntime>.Instance.userData.SetFTEPassed(gp);
        GetEventComp().Send(FteEnd.Create(Singleton<ZIntroManager>.Instance.IntroPrefabByGroup(gp)));
    }

    /// <summary>
    /// Three switches return the prefab name: level groups first, then special, then normal and
    /// trigger. A group that matches no case gets string.Empty. PfbNameToType inverts this mapping
    /// and GetLevelFTELevel parses its suffix, so level names must end in an underscore and a
    /// number.
    /// </summary>
    public string IntroPrefabByGroup(Group gp)
    {
        // level fte
        switch (gp)
        {
            case Group.IntroLevel1:
                return "intro_level_1";
            case Group.IntroLevel2:
                return "intro_level_2";
            case Group.IntroLevel3:
                return "intro_level_3";
            case Group.IntroLevel4:
                return "intro_level_4";
            case Group.IntroLevel5:
                return "intro_level_5";
            case Group.IntroLevel6:
                return "intro_level_6";
            case Group.IntroLevel7:
                return "intro_level_7";
            case Group.IntroLevel8:
                return "intro_level_8";
            case Group.IntroLevel9:
                return "intro_level_9";
            case Group.IntroLevel10:
                return "intro_level_10";
            case Group.IntroLevel11:
                return "intro_level_11";
            case Group.IntroLevel13:
                return "intro_level_13";
            case Group.IntroLevel14:
                return "intro_level_14";
            case Group.IntroLevel16:
                return "intro_level_16";
            case Group.IntroLevel18:
                return "intro_level_18";
            case Group.IntroLevel21:
                return "intro_level_21";
            case Group.IntroLevel23:
                return "intro_level_23";
            case Group.IntroLevel25:
                return "intro_level_25";
            case Group.IntroLevel27:
                return "intro_level_27";
            case Group.IntroLevel29:
                return "intro_level_29";
            case Group.IntroLevel35:
                return "intro_level_35";
            case Group.IntroLevel45:
                return "intro_level_45";
            case Group.IntroLevel55:
                return "intro_level_55";
            case Group.IntroLevel66:
                return "intro_level_66";
            case Group.IntroLevel78:
                return "intro_level_78";
            case Group.IntroLevel91:
                return "intro_level_91";
            case Group.IntroLevel106:
                return "intro_level_106";
            case Group.IntroLevel121:
                return "intro_level_121";
            case Group.IntroLevel137:
                return "intro_level_137";
            case Group.IntroLevel154:
                return "intro_level_154";
            case Group.IntroLevel171:
                return "intro_level_171";
            case Group.IntroLevel188:
                return "intro_level_188";
            case Group.IntroLevel208:
                return "intro_level_208";
            case Group.IntroLevel236:
                return "intro_level_236";
            case Group.IntroLevel272:
                return "intro_level_272";
            case Group.IntroLevel312:
                return "intro_level_312";
            case Group.IntroLevel357:
                return "intro_level_357";
            default:
                break;
        }

        // special group
        switch (gp)
        {
            case Group.IntroSeventhWeeklyChBegin:
                return "intro_seventh_weekly_ch_begin";
            case Group.IntroEighthWeeklyChChangeRoom:
                return "intro_eighth_weekly_ch_change_room";
            default:
                break;
        }

        // normal group
        switch (gp)
        {
            case Group.IntroFirstSofaBuy:
                return "intro_first_sofa_buy";
            case Group.IntroFirstSofaSet:
                return "intro_first_sofa_set";
            case Group.IntroFirstWallBuy:
                return "intro_first_wall_buy";
            case Group.IntroFirstWallSet:
                return "intro_first_wall_set";
            case Group.IntroFourthRematch:
                return "intro_fourth_rematch";
            case Group.IntroSecondFloor:
                return "intro_second_floor";
            case Group.IntroThirdGotoMatchDeprecated:
                return "intro_third_goto_match";
            case Group.IntroTakePhotoNextUnnecessary:
                return "intro_take_photo_next_unnecessary";
            case Group.IntroTakePhotoBeforeFifth:
                return "intro_take_photo_before_fifth";
            case Group.IntroSixthChangeRoom:
                return "intro_sixth_change_room";
            case Group.IntroSixthChangeRoomBefore:
                return "intro_sixth_change_room_before";
            case Group.IntroSecondFloorTrigger:
                return "intro_second_floor_trigger";
            case Group.IntroThirdGotoMatchTriggerDeprecated:
                return "intro_third_goto_match_trigger";
            case Group.IntroFirstSofaSetTrigger:
                return "intro_first_sofa_set_trigger";
            case Group.IntroFirstWallSetTrigger:
                return "intro_first_wall_set_trigger";
            case Group.IntroFirstSofaBuyTrigger:
                return "intro_first_sofa_buy_trigger";
            case Group.IntroFirstWallBuyTrigger:
                return "intro_first_wall_buy_trigger";
            case Group.IntroFirstSofaSetPreTrigger:
                return "intro_first_sofa_set_pre_trigger";
            case Group.IntroFirstWallSetPreTrigger:
                return "intro_first_wall_set_pre_trigger";
            case Group.IntroFirstSofaSetUnnecessary:
                return "intro_first_sofa_set_unnecessary";
            case Group.IntroFirstWallSetUnnecessary:
                return "intro_first_wall_set_unnecessary";
            case Group.IntroTakePhotoNextTrigger:
                return "intro_take_photo_next_trigger";
            case Group.IntroTakePhotoBreakTrigger:
                return "intro_take_photo_break_trigger";
            case Group.IntroFifthFurnitureBeauty1:
                return "intro_fifth_furniture_beauty_1";
            case Group.IntroFifthFurnitureBeauty2:
                return "intro_fifth_furniture_beauty_2";
            case Group.IntroFifthFurnitureBeauty3:
                return "intro_fifth_furniture_beauty_3";
            case Group.IntroFifthFurnitureBeauty1Trigger:
                return "intro_fifth_furniture_beauty_1_trigger";
            case Group.IntroFifthFurnitureBeauty2Trigger:
                return "intro_fifth_furniture_beauty_2_trigger";
            case Group.IntroFifthFurnitureBeauty3Trigger:
                return "intro_fifth_furniture_beauty_3_trigger";
            default:
                break;
        }

        // Reached by None and by IntroFirstSofaSetUnnecessaryDeprecated and
        // IntroFirstWallSetUnnecessaryDeprecated, which have no case above.
        return string.Empty;
    }

    // (buy?)first->set->match->second->(purchase?)purchase rematch->break??(photo->rematch again?)->(furniture beauty->rematch 3?)(change room->go to home->[u/g furniture]->[select furniture]->go to new room->decorate)

    public List<Group> SortedGroups()
    {
        // Builds a new list on every call that holds each Group value except None exactly once:
        // normal groups first (including the Deprecated values 1008 and 1009), then triggers, then
        // levels in ascending level order, then special groups.
        var list = new List<Group>();
        list.Add(Group.IntroFirstSofaBuy);
        list.Add(Group.IntroFirstWallBuy);
        list.Add(Group.IntroFirstSofaSet);
        list.Add(Group.IntroFirstWallSet);
        list.Add(Group.IntroFirstSofaSetUnnecessary);
        list.Add(Group.IntroFirstWallSetUnnecessary);
        list.Add(Group.IntroFirstSofaSetUnnecessaryDeprecated);
        list.Add(Group.IntroFirstWallSetUnnecessaryDeprecated);
        list.Add(Group.IntroSecondFloor);
        list.Add(Group.IntroThirdGotoMatchDeprecated);
        list.Add(Group.IntroFourthRematch);
        list.Add(Group.IntroTakePhotoBeforeFifth);
        list.Add(Group.IntroTakePhotoNextUnnecessary);
        list.Add(Group.IntroFifthFurnitureBeauty1);
        list.Add(Group.IntroFifthFurnitureBeauty2);
        list.Add(Group.IntroFifthFurnitureBeauty3);

        list.Add(Group.IntroSixthChangeRoom);
        list.Add(Group.IntroSixthChangeRoomBefore);

        // Trigger groups from 1000 to 1014 other than 1008 and 1009, which were already added
        // above.
        list.Add(Group.IntroFirstSofaBuyTrigger);
        list.Add(Group.IntroFirstWallBuyTrigger);
        list.Add(Group.IntroFirstSofaSetTrigger);
        list.Add(Group.IntroFirstWallSetTrigger);
        list.Add(Group.IntroFirstSofaSetPreTrigger);
        list.Add(Group.IntroFirstWallSetPreTrigger);
        list.Add(Group.IntroSecondFloorTrigger);
        list.Add(Group.IntroThirdGotoMatchTriggerDeprecated);
        list.Add(Group.IntroTakePhotoNextTrigger);
        list.Add(Group.IntroTakePhotoBreakTrigger);
        list.Add(Group.IntroFifthFurnitureBeauty1Trigger);
        list.Add(Group.IntroFifthFurnitureBeauty2Trigger);
        list.Add(Group.IntroFifthFurnitureBeauty3Trigger);

        // level fte
        list.Add(Group.IntroLevel1);
        list.Add(Group.IntroLevel2);
        list.Add(Group.IntroLevel3);
        list.Add(Group.IntroLevel4);
        list.Add(Group.IntroLevel5);
        list.Add(Group.IntroLevel6);
        list.Add(Group.IntroLevel7);
        list.Add(Group.IntroLevel8);
        list.Add(Group.IntroLevel9);
        list.Add(Group.IntroLevel10);
        list.Add(Group.IntroLevel11);
        list.Add(Group.IntroLevel13);
        list.Add(Group.IntroLevel14);
        list.Add(Group.IntroLevel16);
        list.Add(Group.IntroLevel18);
        list.Add(Group.IntroLevel21);
        list.Add(Group.IntroLevel23);
        list.Add(Group.IntroLevel25);
        list.Add(Group.IntroLevel27);
        list.Add(Group.IntroLevel29);
        list.Add(Group.IntroLevel35);
        list.Add(Group.IntroLevel45);
        list.Add(Group.IntroLevel55);
        list.Add(Group.IntroLevel66);
        list.Add(Group.IntroLevel78);
        list.Add(Group.IntroLevel91);
        list.Add(Group.IntroLevel106);
        list.Add(Group.IntroLevel121);
        list.Add(Group.IntroLevel137);
        list.Add(Group.IntroLevel154);
        list.Add(Group.IntroLevel171);
        list.Add(Group.IntroLevel188);
        list.Add(Group.IntroLevel208);
        list.Add(Group.IntroLevel236);
        list.Add(Group.IntroLevel272);
        list.Add(Group.IntroLevel312);
        list.Add(Group.IntroLevel357);

        // Special groups come last, after every level group.
        list.Add(Group.IntroSeventhWeeklyChBegin);
        list.Add(Group.IntroEighthWeeklyChChangeRoom);

        return list;
    }

    /// <summary>
    /// Scans Enum.GetValues, which lists the values in ascending order, comparing each name from
    /// IntroPrefabByGroup, and returns the first match. An unknown name logs an error and yields
    /// None.
    /// </summary>
    public Group PfbNameToType(string pfbName)
    {
        foreach (Group gp in Enum.GetValues(typeof(Group)))
        {
            if (IntroPrefabByGroup(gp) == pfbName) {
                return gp;
            }
        }
        Debug.LogError("PfbNameToType cannot resolve, " + pfbName);
        return Group.None;
    }

    /// <summary>
    /// Categories are decided only by numeric range in the Is methods, so a new value must sit in
    /// the right range. It also needs a case in IntroPrefabByGroup before PfbNameToType or
    /// GetLevelFTELevel can handle it.
    /// </summary>
    public enum Group
    {
        None = 0,
        IntroFirstSofaBuy = 1,
        IntroFirstSofaSet = 2,
        IntroFirstWallBuy = 3,
        IntroFirstWallSet = 4,
        IntroFourthRematch = 5,
        IntroSecondFloor = 6,
        IntroThirdGotoMatchDeprecated = 7,
        IntroTakePhotoNextUnnecessary = 8,
        IntroTakePhotoBeforeFifth = 9,
        IntroSixthChangeRoom = 10,
        IntroFifthFurnitureBeauty1 = 11,
        IntroFifthFurnitureBeauty2 = 12,
        IntroFifthFurnitureBeauty3 = 13,
        IntroSixthChangeRoomBefore = 14,
        IntroFirstSofaSetUnnecessary = 15,
        IntroFirstWallSetUnnecessary = 16,

        /// <summary>
        /// The trigger range starts here; 1008 and 1009 below are still treated as normal groups.
        /// </summary>
        IntroSecondFloorTrigger = 1000,
        IntroThirdGotoMatchTriggerDeprecated = 1001,
        IntroFirstSofaSetTrigger = 1002,
        IntroFirstWallSetTrigger = 1003,
        IntroFirstSofaBuyTrigger = 1004,
        IntroFirstWallBuyTrigger = 1005,
        IntroFirstSofaSetPreTrigger = 1006,
        IntroFirstWallSetPreTrigger = 1007,
        IntroFirstSofaSetUnnecessaryDeprecated = 1008,
        IntroFirstWallSetUnnecessaryDeprecated = 1009,
        IntroTakePhotoNextTrigger = 1010,
        IntroTakePhotoBreakTrigger = 1011,
        IntroFifthFurnitureBeauty1Trigger = 1012,
        IntroFifthFurnitureBeauty2Trigger = 1013,
        IntroFifthFurnitureBeauty3Trigger = 1014,


        // level fte
        IntroLevel1 = 2000,
        IntroLevel2 = 2001,
        IntroLevel3 = 2002,
        IntroLevel4 = 2003,
        IntroLevel5 = 2004,
        IntroLevel6 = 2005,
        IntroLevel7 = 2006,
        IntroLevel8 = 2007,
        IntroLevel9 = 2008,
        IntroLevel10 = 2009,
        IntroLevel11 = 2010,
        IntroLevel13 = 2011,
        IntroLevel14 = 2012,
        IntroLevel16 = 2013,
        IntroLevel18 = 2014,
        IntroLevel21 = 2015,
        IntroLevel23 = 2016,
        IntroLevel25 = 2017,
        IntroLevel27 = 2018,
        IntroLevel29 = 2019,
        IntroLevel35 = 2020,
        IntroLevel45 = 2021,
        IntroLevel55 = 2022,
        IntroLevel66 = 2023,
        IntroLevel78 = 2024,
        IntroLevel91 = 2025,
        IntroLevel106 = 2026,
        IntroLevel121 = 2027,
        IntroLevel137 = 2028,
        IntroLevel154 = 2029,
        IntroLevel171 = 2030,
        IntroLevel188 = 2031,
        IntroLevel208 = 2032,
        IntroLevel236 = 2033,
        IntroLevel272 = 2034,
        IntroLevel312 = 2035,
        IntroLevel357 = 2036,

        // special group
        IntroSeventhWeeklyChBegin = 5000,
        IntroEighthWeeklyChChangeRoom = 5001,
    }

    /// <summary>
    /// Members have implicit values counting up from 0 in declaration order, so inserting one
    /// renumbers all that follow it.
    /// </summary>
    public enum Trigger
    {
        None,
        StepFinished,
        DialogPush,
        DialogPopFinish,
        RoomLoaded,
        MainDecorationSelectOpened,
        BridgeTriggered,
        GamePageEntered,
        PhotoButtonShown,
        BoosterItemExpanded,
        HomeAnimDone,
        FurnitureUpdated,
        BeautyValueAchieved,
        GroupFinished,
    }

    /// <summary>
    /// Held as an int, not a Group; FinishGroup sets it to 0, the value of Group.None.
    /// </summary>
    public int CurrentRunningGroupValue { get; set; }

    /// <summary>
    /// Keyed by normal group, with each value listing the trigger groups linked to it; filled only
    /// through LinkTriggerStepWithNormalStep.
    /// </summary>
    Dictionary<Group, List<Group>> _triggerNormalGroupMap = new Dictionary<Group, List<Group>>();

    /// <summary>
    /// Creates the normal group's list on first use and skips a trigger already present, so each
    /// trigger appears once per normal group; one trigger can still be linked to several normal
    /// groups.
    /// </summary>
    public void LinkTriggerStepWithNormalStep(Group triggerStep, Group normalStep)
    {
        if (!_triggerNormalGroupMap.ContainsKey(normalStep)) {
            _triggerNormalGroupMap.Add(normalStep, new List<Group>());
        }
        List<Group> tl = _triggerNormalGroupMap[normalStep];
        if (!tl.Contains(triggerStep)) {
            tl.Add(triggerStep);
        }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that adds to it changes the map; an unlinked
    /// group gets a fresh empty list that is not stored.
    /// </summary>
    public List<Group> GetTriggerGroups(Group normalTrigger)
    {
        if (_triggerNormalGroupMap.ContainsKey(normalTrigger)) {
            return _triggerNormalGroupMap[normalTrigger];
        }
        return new List<Group>();
    }

    /// <summary>
    /// Keyed by index 0 to 7 once InitCoGroup has run: the groups that identify each checkpoint.
    /// </summary>
    Dictionary<int, List<Group>> _coGroupCheckPointList = new Dictionary<int, List<Group>>();

    /// <summary>
    /// Uses the same indexes as _coGroupCheckPointList and holds the groups CoGroups returns for
    /// that checkpoint.
    /// </summary>
    Dictionary<int, List<Group>> _coGroupSaveGroupList = new Dictionary<int, List<Group>>();

    /// <summary>
    /// Clears both tables and refills them, so repeated calls give the same content; until it has
    /// run, CoGroups returns an empty list for every group.
    /// </summary>
    public void InitCoGroup()
    {
        _coGroupCheckPointList.Clear();
        _coGroupSaveGroupList.Clear();

        // must be in this order 1<-2<-3
        var cg = _coGroupCheckPointList;
        var sg = _coGroupSaveGroupList;

        // Example: IntroFirstSofaBuy or IntroFirstWallBuy matches checkpoint 0, which returns both
        // of them plus their two buy triggers.
        cg.Add(0, new List<Group> { Group.IntroFirstSofaBuy, Group.IntroFirstWallBuy });
        sg.Add(0, new List<Group> { Group.IntroFirstSofaBuy, Group.IntroFirstWallBuy, Group.IntroFirstSofaBuyTrigger, Group.IntroFirstWallBuyTrigger });

        // The checkpoint list here holds the Unnecessary groups, including the Deprecated 1008 and
        // 1009. The returned list holds the Set groups, their triggers and pre-triggers, and the
        // non-Deprecated Unnecessary ones.
        cg.Add(1, new List<Group> { Group.IntroFirstSofaSetUnnecessary, Group.IntroFirstWallSetUnnecessary, Group.IntroFirstSofaSetUnnecessaryDeprecated, Group.IntroFirstWallSetUnnecessaryDeprecated });
        sg.Add(1, new List<Group> { Group.IntroFirstSofaSet, Group.IntroFirstWallSet, Group.IntroFirstSofaSetTrigger, Group.IntroFirstWallSetTrigger, Group.IntroFirstSofaSetPreTrigger, Group.IntroFirstWallSetPreTrigger , Group.IntroFirstSofaSetUnnecessary , Group.IntroFirstWallSetUnnecessary });
        cg.Add(2, new List<Group> { Group.IntroSecondFloor });
        sg.Add(2, new List<Group> { Group.IntroSecondFloor, Group.IntroSecondFloorTrigger });
        cg.Add(3, new List<Group> { Group.IntroThirdGotoMatchDeprecated  });
        sg.Add(3, new List<Group> { Group.IntroThirdGotoMatchDeprecated, Group.IntroThirdGotoMatchTriggerDeprecated });
        cg.Add(4, new List<Group> { Group.IntroFourthRematch  });
        sg.Add(4, new List<Group> { Group.IntroFourthRematch });
        // Only IntroTakePhotoNextUnnecessary matches this checkpoint, yet the returned list adds
        // IntroTakePhotoBeforeFifth and both photo trigger groups.
        cg.Add(5, new List<Group> { Group.IntroTakePhotoNextUnnecessary  });
        sg.Add(5, new List<Group> { Group.IntroTakePhotoBeforeFifth , Group.IntroTakePhotoBreakTrigger , Group.IntroTakePhotoNextTrigger , Group.IntroTakePhotoNextUnnecessary });
        cg.Add(6, new List<Group> { Group.IntroFifthFurnitureBeauty1 , Group.IntroFifthFurnitureBeauty2 , Group.IntroFifthFurnitureBeauty3 });
        sg.Add(6, new List<Group> { Group.IntroFifthFurnitureBeauty1 , Group.IntroFifthFurnitureBeauty2 , Group.IntroFifthFurnitureBeauty3 , Group.IntroFifthFurnitureBeauty1Trigger , Group.IntroFifthFurnitureBeauty2Trigger , Group.IntroFifthFurnitureBeauty3Trigger });
        cg.Add(7, new List<Group> { Group.IntroSixthChangeRoom  });
        sg.Add(7, new List<Group> { Group.IntroSixthChangeRoom , Group.IntroSixthChangeRoomBefore });
    }

    /// <summary>
    /// Returns the stored save list, not a copy, for the checkpoint list that contains gp; each
    /// group sits in at most one checkpoint list, so enumeration order does not matter. Example:
    /// IntroFifthFurnitureBeauty2 gives the three beauty groups and their triggers, while
    /// IntroFirstSofaSet, present only in a save list, gives an empty list.
    /// </summary>
    public List<Group> CoGroups(Group gp)
    {
        foreach (var ek in _coGroupCheckPointList)
        {
            if (ek.Value.Contains(gp)) {
                return _coGroupSaveGroupList[ek.Key];
            }
        }
        return new List<Group>();
    }

}
