/*
 * Decides which dialogs to pop for a trigger condition. registerEvents groups the pop-dialog table
 * by condition, sorted by Order, and listens for login, room-unlock and explicit condition events.
 * PopDialogs walks one condition's entries by index. It sends PopQueryPrevent to let listeners
 * block, then sends TryPopDialog. It moves to the next entry either at once or when the shown
 * dialog closes, depending on the entry's Eat mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameEvents;

public class ZPopDialogLogic : ZLogicBase
{
    public enum PopCondition : int
    {
        NULL = 0,
        enter_home,
        m3_retry_no_energy,
        logged_in,
        m3_pass,
        unlock_home,
        m3_fail,
    }

    public enum PopEvent : int
    {
        NULL = 0,
        beginner_pack,
        energy_dialog,
        seven_days,
        fb_guide,
        fb_bind_reward,
        monthly_signin,
        remove_ads,
        new_feature,
        rate_us,
        m3_clear,
        weekly_challenge,
        unimplement,
    }

    /// <summary>
    /// Eat ends the chain once its dialog shows; BeEaten is skipped if an earlier dialog in the
    /// chain showed; NoEat continues after its dialog closes.
    /// </summary>
    private static class EatType
    {
        public const int NoEat = 0;
        public const int Eat = 1;
        public const int BeEaten = 2;
    }

    private Dictionary<PopCondition, List<ZTablePopDialog.Entry>> _popEvents;

    protected override void registerEvents()
    {
        // Setup the PopEvent cache
        {
            var popEvents = new Dictionary<PopCondition, List<ZTablePopDialog.Entry>>();
            // Every declared condition gets a list first, so indexing _popEvents by it in
            // PopDialogs never misses a key.
            foreach(var v in Enum.GetValues(typeof(PopCondition)))
            {
                popEvents.Add((PopCondition)v, new List<ZTablePopDialog.Entry>());
            }
            foreach(ZTablePopDialog.Entry e in ZTableManager.Instance.GetPopDialog().entries)
            {
                popEvents[e.Condition].Add(e);
            }


            _popEvents = new Dictionary<PopCondition, List<ZTablePopDialog.Entry>>();
            foreach(var kvp in popEvents)
            {
                _popEvents.Add(kvp.Key, kvp.Value.OrderBy(e => e.Order).ToList());
            }
        }


        // register events
        {
            var eventComp = GetEventComp();

            eventComp.Listen<GameEvents.LoginFinished>(evt =>
            {
                // Login pops nothing while an erase controller exists.
                if(Singleton<TaldaVel.ZEraseManager>.Instance.eraseController == null)
                {
                    PopDialogs(PopCondition.logged_in, 0);
                }
            });

            eventComp.Listen<NewRoomUnlocked>(evt =>
            {
                PopDialogs(PopCondition.unlock_home, 0);
            });

            eventComp.Listen<GameEvents.PopCondition>(evt =>
            {
                PopDialogs(evt.condition, 0);
            });
        }
    }

    private void PopDialogs(PopCondition condition, int index, bool hasPopped = false)
    {
        // If intro is running, then don't pop any dialog. Since there is no way
        // to pause/Resume listeners, we can only depend on conditions.
        if(Singleton<ZIntroManager>.Instance.IsIntroRunning)
        {
            return;
        }

        var storyLogic = Singleton<FennoDorRuntime>.Instance.GetLogic<ZStoryLogic>();
        if(storyLogic.HasStoryRunning)
        {
            return;
        }

        // Past the last entry the chain ends, which stops the recursion.
        if(index >= _popEvents[condition].Count)
        {
            return;
        }

        var pop = _popEvents[condition][index];

        bool hasHandler = false;

        // A BeEaten entry after an earlier pop is skipped; hasHandler stays false, so the fallback
        // at the bottom advances.
        if(hasPopped && pop.Eat == EatType.BeEaten)
        {
        }
        else
        {
            bool prevented = false;
            System.Action preventer = () =>
            {
                prevented = true;
            };

            // prevented is read right after Send, so only a listener calling preventer during Send
            // blocks the pop.
            GetEventComp().Send(PopQueryPrevent.Create(preventer));

            if(!prevented)
            {
                Debug.LogFormat("pop dialog {0} {1}, {2}", condition, pop.Event, index);

                GetEventComp().Send(TryPopDialog.Create(condition, pop.Event, index, dlg =>
                {
                    // Marks the request as answered so the fallback advance is skipped; this
                    // counts only if the trigger runs during Send.
                    hasHandler = true;

                    if(null != dlg)
                    {
                        if(pop.Eat == EatType.Eat)
                        {
                            // don't need register
                            return;
                        }

                        // The next entry waits until this dialog closes and is marked as following
                        // a shown dialog.
                        dlg.ClosedEvent += () =>
                        {
                            PopDialogs(condition, index + 1, hasPopped: true);
                        };
                    }
                    else
                    {
                        // No dialog was shown, so the chain continues at once with hasPopped
                        // unchanged.
                        PopDialogs(condition, index + 1, hasPopped);
                    }
                }));
            }
            else
            {
                Debug.Log("pop dialog prevented");
            }
        }

        // Reached when the entry was skipped or prevented, or when no listener invoked the trigger
        // during Send.
        if(!hasHandler)
        {
            PopDialogs(condition, index + 1, hasPopped);
        }
    }
}
