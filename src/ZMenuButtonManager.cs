/*
 * Single shared store of per-button state (visible, notify, new feature) for the main menu
 * buttons. State set before a button exists is kept and applied when the button registers. Each
 * setter changes the entry and forwards the change to the registered button, only when the value
 * actually changes. menuNotify and menuNewFeature drive the menu's red point and new-feature
 * marker, and SaveMenuNotify applies them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZMenuButtonManager
{

    public class ButtonState
    {
        public bool visible;
        public bool notify;
        public bool newFeature;
        public ZMainDialogNotifyButton button;
    }

    public enum MenuButtonId
    {
        MONTHLY,
        SEVEN_DAYS,
        MAIL,
        DAILYTASK,
        WEEKLY_CHALLENGE,
    }

    public bool menuNotify;
    public bool menuNewFeature;
    public GameObject mainMenuRedPoint;
    public GameObject newFeatureObj;

    private static ZMenuButtonManager _instance;

    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static ZMenuButtonManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new ZMenuButtonManager();
            return _instance;
        }
    }

    /// <summary>
    /// Entries are created on demand by GetState and never removed.
    /// </summary>
    private Dictionary<MenuButtonId, ButtonState> _menuStateMap = new Dictionary<MenuButtonId, ButtonState>();


    private ZMenuButtonManager()
    {
        menuNotify = false;
        menuNewFeature = false;
    }

    /// <summary>
    /// Never returns null. An unknown id gets a new entry with every flag false.
    /// </summary>
    public ButtonState GetState(MenuButtonId id)
    {
        ButtonState ret = null;
        if(!_menuStateMap.TryGetValue(id, out ret))
        {
            ret = new ButtonState();
            _menuStateMap[id] = ret;
        }
        return ret;
    }

    public ButtonState SetVisible(MenuButtonId id, bool v)
    {
        ButtonState state = GetState(id);
        // Does nothing when the value is unchanged, so repeated calls leave the button untouched.
        if(state.visible != v)
        {
            state.visible = v;
            if(state.button != null)
            {
                state.button.SetVisible(v);
            }
        }
        return state;
    }

    public ButtonState SetNewFeature(MenuButtonId id, bool v)
    {
        ButtonState state = GetState(id);
        if (state.newFeature != v)
        {
            state.newFeature = v;
            if (state.button != null)
            {
                state.button.SetNewFeature(v, newFeatureObj);
            }
            // Only MAIL switching on raises the menu-level flag. Switching off never lowers it
            // here; ClearMenuState does.
            if (v && id == MenuButtonId.MAIL)
            {
                menuNewFeature = true;
                SaveMenuNotify();
            }
        }
        return state;
    }

    public ButtonState SetNotify(MenuButtonId id, bool v)
    {
        ButtonState state = GetState(id);
        if (state.notify != v)
        {
            state.notify = v;
            if (state.button != null)
            {
                state.button.SetNotify(v);
            }
            if (v)
            {
                // Only MAIL raises menuNotify, while clearing any button can lower it.
                if (id == MenuButtonId.MAIL)
                {
                    menuNotify = true;
                    SaveMenuNotify();
                }
            }
            else
            {
                // menuNotify drops only when no entry still notifies. For example, if MAIL and
                // DAILYTASK both notify, clearing MAIL keeps it true.
                ButtonState hasNotify = GetOneNotifyItem();
                if (hasNotify == null)
                {
                    menuNotify = false;
                    SaveMenuNotify();
                }
            }
        }
        return state;
    }

    /// <summary>
    /// Returns the first entry found with notify set, in dictionary order, or null when there is
    /// none.
    /// </summary>
    public ButtonState GetOneNotifyItem()
    {
        foreach (KeyValuePair<MenuButtonId, ButtonState> kv in _menuStateMap)
        {
            if (kv.Value.notify)
            {
                return kv.Value;
            }
        }
        return null;
    }

    public ButtonState RegisterButton(MenuButtonId id, ZMainDialogNotifyButton button)
    {
        ButtonState state = GetState(id);
        // Replaces any earlier button for this id, then pushes the stored flags onto the new one.
        state.button = button;
        button.SetNotify(state.notify);
        button.SetVisible(state.visible);
        button.SetNewFeature(state.newFeature, newFeatureObj);
        return state;
    }

    public ButtonState UnregisterButton(MenuButtonId id, ZMainDialogNotifyButton button)
    {
        ButtonState state = GetState(id);
        // Clears the entry only if this exact button is registered, so an old button cannot remove
        // a newer registration.
        if(state.button == button)
        {
            state.button = null;
        }
        return state;
    }

    public void ClearMenuState()
    {
        menuNotify = false;
        menuNewFeature = false;
        SaveMenuNotify();
    }

    /// <summary>
    /// Shows the current flags on the two objects. Nothing is stored elsewhere.
    /// </summary>
    public void SaveMenuNotify()
    {
        
        if(mainMenuRedPoint != null)
        {
            mainMenuRedPoint.SetActive(menuNotify);
        }
        if(newFeatureObj != null)
        {
            newFeatureObj.SetActive(menuNewFeature);
        }
    }

    public void SetNewFeatureObj(GameObject obj)
    {
        newFeatureObj = obj;
        // A null object only clears the reference.
        if(obj == null)
        {
            return;
        }
        obj.SetActive(menuNewFeature);
        // Each registered button with new feature set gets the new marker object.
        foreach(KeyValuePair<MenuButtonId, ButtonState> kv in _menuStateMap)
        {
            ButtonState state = kv.Value;
            if (state.button != null && state.newFeature)
            {
                state.button.SetNewFeature(true, obj);
            }
        }
    }

   
}
