/*
 * Turns game events into named funnel tracking events sent through ZTrackingManager.LogFreshEvent.
 * Three static methods log the launch and loading steps directly, with no instance needed.
 * registerEvents subscribes to dialog, story, FTE and level events. The name-change dialog, story
 * ids and levels up to 30 map straight to event names. FTE ids are matched by handleFteStart and
 * handleFteEnd against fixed id lists and the intro_level_ prefix. Guide-level ids pass through
 * getNewGuideLevelId, which only accepts numbers in NEW_GUIDE_LEVELS.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZFunnelLogic : ZLogicBase
{
    private const string KEY_APP_LAUNCH = "app_launch";
    private const string KEY_START_LOAD = "start_loading";
    private const string KEY_COMPLETE_LOADING = "complete_loading";
    private const string KEY_START_GET_NAME = "start_get_name";
    private const string KEY_END_GET_NAME = "end_get_name";
    
    /// <summary>
    /// Names have the shape start_&lt;id&gt; and end_&lt;id&gt;. The story handlers fill in the
    /// story id string, and handleStartGame and handleEndGame fill in the level number.
    /// </summary>
    private const string FORMAT_START_STORY = "start_{0}";
    private const string FORMAT_END_STORY = "end_{0}";
    
    /// <summary>
    /// Key under which story events attach the story id as extra data, built by getStoryEventData.
    /// </summary>
    private const string EVENT_DATA_KEY_STORY_ID = "storyid";
    
    private const string KEY_START_DECORATION = "start_decoration";
    private const string KEY_END_DECORATION = "end_decoration";
    
    private const string KEY_START_LEVEL_FORMAT = "start_{0}";
    private const string KEY_END_LEVEL_FORMAT = "end_{0}";
    
    /// <summary>
    /// FTE ids beginning with this prefix are guide steps, and the rest of the id must be the level
    /// number, e.g. intro_level_7.
    /// </summary>
    private const string NEW_GUIDE_PREFAB_PREFIX = "intro_level_"; 
    /// <summary>
    /// Guide events are named by level, e.g. level 7 gives start_new_guide_7 and end_new_guide_7.
    /// </summary>
    private const string FORMAT_START_NEW_GUIDE = "start_new_guide_{0}";
    private const string FORMAT_END_NEW_GUIDE = "end_new_guide_{0}";

    private const string KEY_START_BEAUTY = "start_beauty";
    private const string KEY_END_BEAUTY = "end_beauty";

    private const string KEY_START_UNLOCK_ROOM = "start_unlock_room";
    private const string KEY_END_UNLOCK_ROOM = "end_unlock_room";
    
    private const string KEY_START_UNLOCK_HOUSE = "start_unlock_house";
    private const string KEY_END_UNLOCK_HOUSE = "end_unlock_house";

    private const string DIALOG_NAME_OF_NAME_CHANGE = "Main_Name_Change_Dialog";
    
    // intro_first_sofa_buy & intro_first_wall_buy counts as one
    // intro_first_sofa_set & intro_first_wall_set counts as one
    private static readonly List<string> DECORATION_START_FTE_IDS = new List<string>{
        "intro_first_sofa_buy",
        "intro_first_wall_buy"
    };
    
    private static readonly List<string> DECORATION_END_FTE_IDS = new List<string>{
        "intro_first_sofa_set",
        "intro_first_wall_set",
    };

    private static readonly List<string> BEAUTY_START_FTE_IDS = new List<string>
    {
        "intro_fifth_furniture_beauty_1",
        "intro_fifth_furniture_beauty_2",
        "intro_fifth_furniture_beauty_3",
    };
    
    private static readonly List<string> BEAUTY_END_FTE_IDS = new List<string>
    {
        "intro_fifth_furniture_beauty_set_1",
        "intro_fifth_furniture_beauty_set_2",
        "intro_fifth_furniture_beauty_set_3",
    };

    private static readonly List<string> UNLOCK_ROOM_START_FTE_IDS = new List<string>
    {
        "intro_sixth_change_room"
    };
    
    /// <summary>
    /// The same id appears in both unlock-room lists, so its FteStart logs start_unlock_room and
    /// its FteEnd logs end_unlock_room.
    /// </summary>
    private static readonly List<string> UNLOCK_ROOM_END_FTE_IDS = new List<string>
    {
        "intro_sixth_change_room"
    };

    private static readonly List<string> UNLOCK_HOUSE_START_FTE_IDS = new List<string>
    {
        String.Empty
    };
    
    private static readonly List<string> UNLOCK_HOUSE_END_FTE_IDS = new List<string>
    {
        String.Empty
    };

    /// <summary>
    /// Returned by getNewGuideLevelId when an id cannot be used. It is not in NEW_GUIDE_LEVELS, so
    /// it never passes that membership check.
    /// </summary>
    private const int INVALID_LEVEL_ID = -1;
    
    /// <summary>
    /// Levels above this get no start or end event. The check is inclusive, so level 30 is logged
    /// and 31 is not.
    /// </summary>
    private const int MAX_START_END_LEVEL = 30;
    
    /// <summary>
    /// Guide levels for which start_new_guide_ and end_new_guide_ events are logged. The list skips
    /// numbers such as 12, 15 and 31, and ids naming those levels are dropped.
    /// </summary>
    private static readonly List<int> NEW_GUIDE_LEVELS = new List<int>(new int[]
    {
        1, 2, 3, 4, 5,
        6, 7, 8, 9, 10,
        11, 13, 14, 16, 18,
        21, 23, 25, 27, 29,
        35, 45, 55, 66, 78, 
        91, 106, 121, 137, 154, 
        171, 188
    });

    
    /// <summary>
    /// Static, so these launch and loading steps can be logged through the tracking singleton
    /// without a ZFunnelLogic instance.
    /// </summary>
    public static void appLaunch()
    {
        Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_APP_LAUNCH);
    }
    
    public static void startLoad()
    {
        Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_LOAD);
    }
    
    public static void completeLoading()
    {
        Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_COMPLETE_LOADING);
    }
    
    
    /// <summary>
    /// Hooks every funnel source to the event component from GetEventComp. Each handler logs at
    /// most one tracking event per incoming event.
    /// </summary>
    protected override void registerEvents()
    {
        var eventComp = GetEventComp();

        // Name capture is bracketed by the name-change dialog: its push logs the start and its
        // finished pop logs the end. Other dialog names are ignored.
        eventComp.Listen<ZUIEvents.DialogPush>(e =>
        {
            if (e.dialogName == DIALOG_NAME_OF_NAME_CHANGE)
            {
                Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_GET_NAME);
            }
        });
        
        eventComp.Listen<ZUIEvents.DialogPopFinish>(e =>
        {
            if (e.dialogName == DIALOG_NAME_OF_NAME_CHANGE)
            {
                Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_END_GET_NAME);
            }
        });

        // Story events log a name built from the id plus a dictionary holding that id, e.g.
        // storyId "s1" gives start_s1 with storyid = s1.
        eventComp.Listen<GameEvents.StoryStart>(e =>
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(
                string.Format(FORMAT_START_STORY, e.storyId), 
                getStoryEventData(e.storyId)
            );
        });
        
        eventComp.Listen<GameEvents.StoryEnd>(e =>
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(
                string.Format(FORMAT_END_STORY, e.storyId), 
                getStoryEventData(e.storyId)
            );
        });
        
        eventComp.Listen<GameEvents.FteStart>(e =>
        {
            handleFteStart(e.fteId);
        });
        
        eventComp.Listen<GameEvents.FteEnd>(e =>
        {
            handleFteEnd(e.fteId);
        });
        
        eventComp.Listen<GameEvents.EraseStartGame>(e =>
        {
            handleStartGame(e.levelId);
        });
        
        eventComp.Listen<GameEvents.ZGF_EndLevel>(e =>
        {
            handleEndGame(e.level);
        });
    }

    /// <summary>
    /// Builds a new dictionary on each call, so each logged story event gets its own data object.
    /// </summary>
    private Dictionary<string, object> getStoryEventData(string storyId)
    {
        var result = new Dictionary<string, object>();
        result.Add(EVENT_DATA_KEY_STORY_ID, storyId);
        return result;
    }

    /// <summary>
    /// Checks the lists in a fixed order and logs at most one event, so an id found in two places
    /// only counts for the earlier check. fteId must not be null, because StartsWith is called on
    /// it once the decoration list does not match.
    /// </summary>
    private void handleFteStart(string fteId)
    {
        if (DECORATION_START_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_DECORATION);
        }
        else if (fteId.StartsWith(NEW_GUIDE_PREFAB_PREFIX))
        {
            // A prefixed id whose level is unusable or unlisted logs nothing, and no fallback
            // event is sent.
            int levelId = getNewGuideLevelId(fteId);
            if (levelId != INVALID_LEVEL_ID)
            {
                Singleton<ZTrackingManager>.Instance.LogFreshEvent(
                    string.Format(FORMAT_START_NEW_GUIDE, levelId)
                );
            }
        }
        else if (BEAUTY_START_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_BEAUTY);
        }
        else if (UNLOCK_ROOM_START_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_UNLOCK_ROOM);
        }
        else if (UNLOCK_HOUSE_START_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_START_UNLOCK_HOUSE);
        }
    }

    /// <summary>
    /// Mirrors handleFteStart with the end lists and end event names, in the same order of checks.
    /// </summary>
    private void handleFteEnd(string fteId)
    {
        if (DECORATION_END_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_END_DECORATION);
        }
        else if (fteId.StartsWith(NEW_GUIDE_PREFAB_PREFIX))
        {
            int levelId = getNewGuideLevelId(fteId);
            if (levelId != INVALID_LEVEL_ID)
            {
                string data = string.Format(FORMAT_END_NEW_GUIDE, levelId);
                Singleton<ZTrackingManager>.Instance.LogFreshEvent(data);
            }
        }
        else if (BEAUTY_END_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_END_BEAUTY);
        }
        else if (UNLOCK_ROOM_END_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_END_UNLOCK_ROOM);
        }
        else if (UNLOCK_HOUSE_END_FTE_IDS.Contains(fteId))
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(KEY_END_UNLOCK_HOUSE);
        }
    }

    /// <summary>
    /// Logs start_&lt;level&gt; for levels up to MAX_START_END_LEVEL, e.g. level 12 gives start_12,
    /// the same name shape as a story start.
    /// </summary>
    private void handleStartGame(int levelId)
    {
        if (levelId <= MAX_START_END_LEVEL)
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(
                string.Format(FORMAT_START_STORY, levelId)
            );
        }
    }
    
    /// <summary>
    /// Uses the same limit as handleStartGame: level 30 logs end_30 and level 31 logs nothing.
    /// </summary>
    private void handleEndGame(int levelId)
    {
        if (levelId <= MAX_START_END_LEVEL)
        {
            Singleton<ZTrackingManager>.Instance.LogFreshEvent(
                string.Format(FORMAT_END_STORY, levelId)
            );
        }
    }

    /// <summary>
    /// Strips the prefix and parses the rest, and Replace removes every occurrence of the prefix,
    /// not just the leading one. intro_level_7 gives 7. intro_level_12 parses to 12, but 12 is not
    /// listed, so the result is -1. intro_level_x fails to parse, its exception message is logged,
    /// and -1 comes back.
    /// </summary>
    private int getNewGuideLevelId(string fteId)
    {
        string idStr = fteId.Replace(NEW_GUIDE_PREFAB_PREFIX, string.Empty);
        int id = INVALID_LEVEL_ID;
        try
        {
            // int.Parse throws on empty, non-numeric or out-of-range text, and the catch leaves id
            // at INVALID_LEVEL_ID.
            id = int.Parse(idStr);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // This membership check also catches the failed-parse value, since -1 is not in the list.
        if (!NEW_GUIDE_LEVELS.Contains(id))
        {
            id = INVALID_LEVEL_ID;
        }
        return id;
    }
}
