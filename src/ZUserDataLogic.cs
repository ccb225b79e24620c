/*
 * Runs the player's profile, the ZUserData object held by FennoDorRuntime. registerEvents takes
 * that shared object, defines the UserDataProps properties over it, hooks its change events and
 * listens for game events that grant, spend, load and save. A change outside loading sets a dirty
 * flag. LateUpdate, pausing and quitting then raise the record version and write the profile as
 * JSON under persistentDataPath. While a profile is loading, its own events neither mark it dirty
 * nor notify anyone, and LoadedEvent refreshes every property afterwards. Update checks energy
 * recovery and the end of unlimited energy about once a second.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's data at work: loads and saves the profile, grants and spends items, publishes the
/// UserDataProps properties, passes ZUserData's own events on to the event bus and recovers energy.
/// </summary>
public class ZUserDataLogic : ZLogicBase
{
    private const string LOCAL_FILE_NAME = "userdata";
    private const string DEBUG_FILE_NAME = "userdata_debug";
    private const string NO_COIN_DIALOG = "Main_No_Coin_Dialog";

    /// <summary>
    /// Assigned in registerEvents. Every instance method reads it, so they all rely on
    /// registerEvents having run first.
    /// </summary>
    private ZUserData _userData;
    /// <summary>
    /// Set by DataChangedEvent outside loading and cleared by SaveLocal, so a save made through an
    /// event also clears pending changes.
    /// </summary>
    private bool _dirty;
    /// <summary>
    /// Holds the Time.time of the next energy check. Because it starts at 0, the first Update runs
    /// a check.
    /// </summary>
    private float _nextEnergyCheckTime;
    /// <summary>
    /// Holds the unlimited-energy state seen at the last check, so the change from on to off can be
    /// noticed.
    /// </summary>
    private bool _hadUnlimitedEnergy;

    private static string GetFilePath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName;
    }

    public static void LoadFromLocal(ZUserData userData)
    {
        // A missing, empty, incomplete or unreadable file leaves the profile as it was, and the
        // calls below still run.
        LoadFromFile(userData, LOCAL_FILE_NAME);

        // The saved stable time keeps the clock from running back between launches.
        ZTimeUtils.CheckLocalStableTimeByStorage(userData.GetRecentLocalStableTime());
        // These calls run whether or not the file loaded, so a profile with no saved file also
        // gets them.
        userData.energyData.FixEnergyCd();
        userData.ownedHouses.addFirstHouse();
    }

    private static bool LoadFromFile(ZUserData userData, string fileName)
    {
        string text = ZFileUtil.ReadString(GetFilePath(fileName), ENCODE_TYPE.UTF8);
        if (string.IsNullOrEmpty(text))
        {
            // An empty read counts as no save, and userData is not touched.
            return false;
        }

        try
        {
            JSONObject json = JSONObject.Create(text);
            // Parsed but incomplete JSON is rejected before Load is called.
            if (!ZUserData.IsCompleteJson(json))
            {
                Debug.LogErrorFormat("user data {0} is incomplete", fileName);
                return false;
            }
            userData.Load(json);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // Any exception from parsing or Load is logged, flagged on the runtime and reported as
            // false.
            Singleton<FennoDorRuntime>.Instance.userDataExceptionGot = true;
            return false;
        }
    }

    private void SaveToFile(string fileName)
    {
        // Every save stores the current stable time, so the next LoadFromLocal can check the clock
        // against it.
        _userData.SetRencentLocalStableTime(ZTimeUtils.GetLocalStableTime());
        ZFileUtil.WriteString(GetFilePath(fileName), _userData.ToJson().ToString(), ENCODE_TYPE.UTF8);
    }

    private void SaveLocal()
    {
        // The flag is cleared before the write, so any change made from here on marks the data for
        // the next save.
        _dirty = false;
        SaveToFile(LOCAL_FILE_NAME);
    }

    public void AddUnlimitedEnergyTime(int seconds)
    {
        _userData.energyData.IncreaseUnlimitedTimeStamp(seconds);
    }

    protected override void registerEvents()
    {
        // The same object as the runtime's userData, so changes made here are seen by every other
        // holder of it.
        _userData = Singleton<FennoDorRuntime>.Instance.userData;
        FennoDorEventComponent ec = GetEventComp();

        DefineProperties(ec);
        BridgeUserDataEvents(ec);

        ec.Listen<GameEvents.UserAddItem>(evt =>
        {
            AddItem(evt.itemType, evt.itemId, evt.count, evt.slot, evt.delayed);
        });

        ec.Listen<GameEvents.UserAddItemWithAnim>(evt =>
        {
            AddItemWithAnim(evt.itemType, evt.itemId, evt.count, evt.slot,
                evt.startPos + ZUserDataUtils.GetAddItemPosOffset(evt.offsetIndex));
        });

        ec.Listen<GameEvents.UserCheckAndCostItem>(evt =>
        {
            CheckAndCostItem(evt.itemType, evt.count, evt.callback, evt.slot);
        });

        ec.Listen<GameEvents.ChangeUserLevel>(evt =>
        {
            _userData.ModifyLevel(evt.delta);
        });

        ec.Listen<GameEvents.UserResNotify>(evt =>
        {
            NotifyResource(evt.type);
        });

        ec.Listen<GameEvents.UserSyncCurAvatar>(evt =>
        {
            ec.NotifyProperty<UserDataProps.AvatarUrl>();
        });

        // The totals after a gem to coin exchange become the player's balances.
        ec.Listen<GameEvents.Gem2Coin>(evt =>
        {
            _userData.SetCoins(evt.CurrentCoin);
            // Gems are moved by the difference, for example 120 held and a CurrentGem of 100 gives
            // ModifyGems(-20), leaving 100.
            _userData.ModifyGems(evt.CurrentGem - _userData.GetGems());
        });

        ec.Listen<GameEvents.UserLoadRemote>(evt =>
        {
            ZUserData serverData = Singleton<ZAccountManager>.Instance.userDataServer;
            if (serverData == null)
            {
                // With no server copy, nothing is loaded, merged or saved.
                return;
            }
            if (evt.userChoice == ZUserVersionMap.RecordMergeResult.UseServer)
            {
                // Loading the server JSON replaces the whole profile, so the local user id is kept
                // aside and written back afterwards.
                string userId = _userData.GetUserId();
                _userData.Load(serverData.ToJson());
                _userData.SetUserId(userId);
            }
            // After a conflict the kept profile is put above both version maps.
            if (evt.isConflict)
            {
                _userData.versionMap.ResolveConflict(serverData.versionMap);
            }
            // The local file is rewritten with whichever profile was kept, whether or not it
            // changed.
            SaveLocal();
        });

        ec.Listen<GameEvents.UserProfileChosen>(evt =>
        {
            SaveLocal();
            ec.NotifyProperty<UserDataProps.Id>();
            ec.Send(GameEvents.UserDataStableFromServer.Create(true));
        });

        ec.Listen<GameEvents.SaveLocalUserData>(evt =>
        {
            SaveLocal();
        });

        ec.Listen<GameEvents.LoadLocalUserData>(evt =>
        {
            // The result is not checked, and nothing is saved here, unlike the debug load below.
            LoadFromFile(_userData, LOCAL_FILE_NAME);
        });

        ec.Listen<GameEvents.DebugSaveData>(evt =>
        {
            // SaveToFile does not clear _dirty, so a pending normal save still happens.
            SaveToFile(DEBUG_FILE_NAME);
        });

        ec.Listen<GameEvents.DebugLoadData>(evt =>
        {
            // The debug copy becomes the local profile only when it loaded fully.
            if (LoadFromFile(_userData, DEBUG_FILE_NAME))
            {
                SaveLocal();
            }
        });
    }

    private void DefineProperties(FennoDorEventComponent ec)
    {
        // Each property gets a factory that reads _userData, not a fixed value. Beauty and Energy
        // are created with no data from the profile.
        ec.DefineProperty<UserDataProps.Level>(() => UserDataProps.Level.Create(_userData.GetLevel()));
        ec.DefineProperty<UserDataProps.Coin>(() => UserDataProps.Coin.Create(_userData.GetCoins()));
        ec.DefineProperty<UserDataProps.Gem>(() => UserDataProps.Gem.Create(_userData.GetGems()));
        ec.DefineProperty<UserDataProps.Ticket>(() => UserDataProps.Ticket.Create(_userData.GetTickets()));
        ec.DefineProperty<UserDataProps.Beauty>(() => UserDataProps.Beauty.Create());
        ec.DefineProperty<UserDataProps.Energy>(() => UserDataProps.Energy.Create());
        ec.DefineProperty<UserDataProps.Name>(() => UserDataProps.Name.Create(_userData.GetUserName()));
        ec.DefineProperty<UserDataProps.Id>(() => UserDataProps.Id.Create(_userData.GetUserId()));
        ec.DefineProperty<UserDataProps.AvatarUrl>(() => UserDataProps.AvatarUrl.Create(_userData.GetAvatarUrl()));
    }

    private void NotifyAllProperties()
    {
        FennoDorEventComponent ec = GetEventComp();
        // Lists the same nine properties as DefineProperties. A property added there must be added
        // here too, or it is not refreshed after a load.
        ec.NotifyProperty<UserDataProps.Level>();
        ec.NotifyProperty<UserDataProps.Coin>();
        ec.NotifyProperty<UserDataProps.Gem>();
        ec.NotifyProperty<UserDataProps.Ticket>();
        ec.NotifyProperty<UserDataProps.Beauty>();
        ec.NotifyProperty<UserDataProps.Energy>();
        ec.NotifyProperty<UserDataProps.Name>();
        ec.NotifyProperty<UserDataProps.Id>();
        ec.NotifyProperty<UserDataProps.AvatarUrl>();
    }

    /// <summary>
    /// Nothing is passed on while a profile is being read; LoadedEvent refreshes every property
    /// once it is done.
    /// </summary>
    private void BridgeUserDataEvents(FennoDorEventComponent ec)
    {
        _userData.DataChangedEvent += () =>
        {
            // Changes made by Load itself leave the flag unset, so loading a file does not trigger
            // a rewrite with a raised version.
            if (!_userData.IsInLoading())
            {
                _dirty = true;
            }
        };
        _userData.LoadedEvent += NotifyAllProperties;
        _userData.NameChangedEvent += () => NotifyIfNotLoading<UserDataProps.Name>();
        _userData.AvatarUrlChangedEvent += () => NotifyIfNotLoading<UserDataProps.AvatarUrl>();
        // The delta passed by the coin, gem and ticket events is ignored. Only a property
        // notification goes out.
        _userData.CoinChangedEvent += delta => NotifyIfNotLoading<UserDataProps.Coin>();
        _userData.GemChangedEvent += delta => NotifyIfNotLoading<UserDataProps.Gem>();
        _userData.TicketChangedEvent += delta => NotifyIfNotLoading<UserDataProps.Ticket>();
        _userData.LevelChangedEvent += () => NotifyIfNotLoading<UserDataProps.Level>();
        _userData.EnergyChangedEvent += () => NotifyIfNotLoading<UserDataProps.Energy>();
        _userData.CurRoomBeautyChangedEvent += () => NotifyIfNotLoading<UserDataProps.Beauty>();
        _userData.UnlockAFurnitureGroupEvent += data =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.FurnitureGroupUnlocked.Create(data));
            }
        };
        _userData.NewRoomUnlockedEvent += (room, previousRoom) =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.NewRoomUnlocked.Create(room, previousRoom));
            }
        };
        _userData.NewHouseUnlockedEvent += (house, previousHouse) =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.NewHouseUnlocked.Create(house, previousHouse));
            }
        };
        _userData.ObtainFurnitureGroupEvent += (groupId, isSpecial) =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.ObtainFurnitureGroup.Create(groupId, isSpecial));
                // Getting a piece of furniture or a group also notifies Beauty directly.
                ec.NotifyProperty<UserDataProps.Beauty>();
            }
        };
        _userData.ObtainFurnitureEvent += (furnitureId, isSpecial) =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.ObtainFurniture.Create(furnitureId, isSpecial));
                ec.NotifyProperty<UserDataProps.Beauty>();
            }
        };
        _userData.RoomDecoratedMarkEvent += room =>
        {
            if (!_userData.IsInLoading())
            {
                ec.Send(GameEvents.RoomDecoratedMark.Create(room));
            }
        };
    }

    private void NotifyIfNotLoading<T>() where T : FennoDorEvent
    {
        if (!_userData.IsInLoading())
        {
            GetEventComp().NotifyProperty<T>();
        }
    }

    private void NotifyResource(ZUserData.ItemType type)
    {
        FennoDorEventComponent ec = GetEventComp();
        // Types not listed here, such as BOOSTER or FURNITURE, send nothing.
        switch (type)
        {
            case ZUserData.ItemType.COIN:
                ec.NotifyProperty<UserDataProps.Coin>();
                break;
            case ZUserData.ItemType.GEM:
                ec.NotifyProperty<UserDataProps.Gem>();
                break;
            case ZUserData.ItemType.TICKET:
                ec.NotifyProperty<UserDataProps.Ticket>();
                break;
            case ZUserData.ItemType.ENERGY:
            // Both energy kinds map to the one Energy property.
            case ZUserData.ItemType.UNLIMITED_ENERGY:
                ec.NotifyProperty<UserDataProps.Energy>();
                break;
            case ZUserData.ItemType.BEAUTY:
                ec.NotifyProperty<UserDataProps.Beauty>();
                break;
            case ZUserData.ItemType.CHALLENGE_STEP:
                ec.NotifyProperty<ChallengeProps.StepLeft>();
                break;
        }
    }

    /// <summary>
    /// A typed grant leaves itemId as the pool left it, so the id is read only for untyped grants.
    /// </summary>
    private ZUserData.ItemType ResolveItem(ZUserData.ItemType itemType, int itemId, out ZTableItem.Entry entry)
    {
        entry = null;
        if (itemType != ZUserData.ItemType.INVALID)
        {
            // A typed request returns with entry still null. Only an untyped request gives AddItem
            // the TypeParam that boosters and furniture need.
            return itemType;
        }
        entry = ZTableManager.Instance.GetItemByID(itemId);
        if (entry == null)
        {
            Debug.LogErrorFormat("item {0} not found", itemId);
            return ZUserData.ItemType.INVALID;
        }
        // The entry's sub type decides the branch taken in AddItem and AddItemWithAnim.
        return entry.GetSubType();
    }

    private void AddItem(ZUserData.ItemType itemType, int itemId, int count, string slot, bool delayed)
    {
        ZTableItem.Entry entry;
        // An INVALID type from a missing id falls to the default branch and grants nothing.
        ZUserData.ItemType type = ResolveItem(itemType, itemId, out entry);
        FennoDorEventComponent ec = GetEventComp();
        switch (type)
        {
            case ZUserData.ItemType.COIN:
                _userData.ModifyCoins(count);
                break;
            case ZUserData.ItemType.GEM:
                // The claim event carries the balance from before the grant, because GetGems is
                // read before ModifyGems.
                ec.Send(GameEvents.ZGB_SendClaimGemBi.Create(_userData.GetGems(), count, slot));
                // Delayed gems wait until their fly animation merges them.
                if (delayed)
                {
                    _userData.ModifyGemsDelay(count);
                }
                else
                {
                    _userData.ModifyGems(count);
                }
                break;
            case ZUserData.ItemType.TICKET:
                ec.Send(GameEvents.ZGB_SendClaimTicketBi.Create(_userData.GetTickets(), count, slot));
                _userData.ModifyTickets(count);
                break;
            case ZUserData.ItemType.ENERGY:
                // A negative count takes energy away, for example -3 calls DecreaseEnergy(3).
                if (count >= 0)
                {
                    _userData.energyData.IncreaseEnergy(count, false);
                }
                else
                {
                    _userData.energyData.DecreaseEnergy(-count);
                }
                break;
            case ZUserData.ItemType.UNLIMITED_ENERGY:
                // Counted in seconds.
                _userData.energyData.IncreaseUnlimitedTimeStamp(count);
                break;
            case ZUserData.ItemType.BOOSTER:
                // BOOSTER, FURNITURE and FURNITURE_GROUP need the table entry, so a typed grant of
                // these kinds does nothing.
                if (entry != null)
                {
                    _userData.m3UserData.AddBoosterCount(entry.TypeParam, count);
                }
                break;
            case ZUserData.ItemType.FURNITURE:
                if (entry != null)
                {
                    // TypeParam holds the furniture id, or the group id below. A missing table row
                    // grants nothing.
                    var furniture = ZTableManager.Instance.GetFurnitureByID(Convert.ToInt32(entry.TypeParam));
                    if (furniture != null)
                    {
                        _userData.ownedHouses.obtainFurniture(furniture);
                    }
                }
                break;
            case ZUserData.ItemType.FURNITURE_GROUP:
                if (entry != null)
                {
                    var group = ZTableManager.Instance.GetFurnitureGroupByID(Convert.ToInt32(entry.TypeParam));
                    if (group != null)
                    {
                        _userData.ownedHouses.obtainFurnitureGroup(group);
                    }
                }
                break;
            default:
                // Beauty is the furniture's own value; nothing is stored for it.
                break;
        }
    }

    /// <summary>
    /// A count of 0 only plays the flight of an item granted earlier with its label paused. The
    /// label takes the new value when the icon arrives.
    /// </summary>
    private void AddItemWithAnim(ZUserData.ItemType itemType, int itemId, int count, string slot, Vector3 fromPos)
    {
        ZTableItem.Entry entry;
        ZUserData.ItemType type = ResolveItem(itemType, itemId, out entry);
        if (type == ZUserData.ItemType.INVALID)
        {
            return;
        }
        // An untyped grant flies its own item id. A typed grant flies the item id stored for its
        // type.
        int flyItemId = entry != null ? entry.Id : FennoDorTableTools.GetItemIdOfType(type);

        FennoDorEventComponent ec = GetEventComp();
        // Gems held back by delayed grants count as a pending change, so a gem call with a count
        // of 0 can still pause the label and merge them.
        bool hasDelayedGems = type == ZUserData.ItemType.GEM && _userData.GetGemsDelay() != 0;
        if (count != 0 || hasDelayedGems)
        {
            // The label is paused only when its value is about to change. A zero-count call of any
            // other kind just plays the flight.
            ec.Send(GameEvents.UserResSyncPause.Create(type));
        }
        if (count != 0)
        {
            if (entry != null)
            {
                // The grant goes back through the bus as UserAddItem, so AddItem changes the
                // balance, not this method. It is sent by id when an entry exists, otherwise by
                // type.
                ec.Send(GameEvents.UserAddItem.Create(entry.Id, count, slot));
            }
            else
            {
                ec.Send(GameEvents.UserAddItem.Create(type, count, slot));
            }
        }
        if (hasDelayedGems)
        {
            // The held-back gems are merged after any new grant has been sent.
            _userData.MergeGemsFromDelay();
        }

        ec.Send(GameEvents.FlyUserResourceAnim.Create(flyItemId, fromPos, count, () =>
        {
            // The label is released and animated to its current value only when the flight
            // completes.
            ec.Send(GameEvents.UserResSyncAnim.Create<LabelUpdateAnimCommon>(type, true));
        }));
    }

    private void CheckAndCostItem(ZUserData.ItemType type, int count, Action<bool> callback, string slot)
    {
        // The callback hears the result of the first try before any dialog opens.
        bool success = CostItem(type, count, slot);
        if (callback != null)
        {
            callback(success);
        }
        if (success)
        {
            return;
        }

        if (type == ZUserData.ItemType.COIN)
        {
            // The dialog sends the request again when coins come in; the caller already heard the
            // failure, so only a later success is passed on.
            var dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist(NO_COIN_DIALOG) as ZMainNoCoinDialog;
            if (dialog != null)
            {
                // Closes the dialog and reports success to the first caller. It can only run from
                // a retry, never from the first try.
                Action paid = () =>
                {
                    Singleton<ZUIManager>.Instance.PopDialog(NO_COIN_DIALOG);
                    if (callback != null)
                    {
                        callback(true);
                    }
                };
                // The dialog hears a coin grant before this logic adds it (newer listeners run
                // first), so a refused retry is tried once more a frame later, with the grant in.
                var request = GameEvents.UserCheckAndCostItem.Create(type, count, retried =>
                {
                    if (retried)
                    {
                        paid();
                    }
                    else
                    {
                        // If the delayed try also fails, nothing is reported and the dialog stays
                        // open.
                        dialog.Delay(0f, () =>
                        {
                            if (CostItem(type, count, slot))
                            {
                                paid();
                            }
                        });
                    }
                }, slot);
                // The dialog receives the current balance, the price and the request it will send
                // again.
                dialog.Init(_userData.GetCoins(), count, request);
            }
        }
        else if (type == ZUserData.ItemType.GEM)
        {
            // For gems, the shop only opens with the no-gem slot set. The caller is not told about
            // a later purchase.
            var shop = Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Shop_Dialog") as ZMainShopDialog;
            if (shop != null)
            {
                shop.SetSlot(ZBiLogic.SLOT_NO_GEM);
            }
        }
    }

    private bool CostItem(ZUserData.ItemType type, int count, string slot)
    {
        FennoDorEventComponent ec = GetEventComp();
        switch (type)
        {
            case ZUserData.ItemType.COIN:
                // Only a balance that covers the whole count is spent, for example 50 coins
                // against a price of 80 returns false and changes nothing.
                if (_userData.GetCoins() < count)
                {
                    return false;
                }
                _userData.ModifyCoins(-count);
                // The coin event carries the balance after spending, while the gem and ticket
                // events below carry the balance from before.
                ec.Send(GameEvents.ZGB_SendConsumeCoinBi.Create(_userData.GetCoins(), count, slot));
                AddDailyTaskProgress(ZDailyTaskType.CostNCoins, count);
                return true;
            case ZUserData.ItemType.GEM:
                long gemBefore = _userData.GetGems();
                if (gemBefore < count)
                {
                    return false;
                }
                _userData.ModifyGems(-count);
                ec.Send(GameEvents.ZGB_SendConsumeGemBi.Create(gemBefore, count, slot));
                AddDailyTaskProgress(ZDailyTaskType.CostNDiamonds, count);
                return true;
            case ZUserData.ItemType.TICKET:
                long ticketBefore = _userData.GetTickets();
                if (ticketBefore < count)
                {
                    return false;
                }
                _userData.ModifyTickets(-count);
                ec.Send(GameEvents.ZGB_SendConsumeTicketBi.Create(ticketBefore, count, slot));
                return true;
            default:
                // Only coins, gems and tickets can be spent. Any other type fails and is logged.
                Debug.LogErrorFormat("cannot cost item type {0}", type);
                return false;
        }
    }

    private void AddDailyTaskProgress(ZDailyTaskType taskType, int delta)
    {
        var cfg = FennoDorTableTools.GetDailyTaskCfg(taskType);
        // A zero or negative amount, or a task type with no config, adds no progress.
        if (cfg != null && delta > 0)
        {
            GetEventComp().Send(GameEvents.DailyTaskProgressAdded.Create(cfg.Id, delta));
        }
    }

    /// <summary>
    /// Each due point is added through the recovery clock; EnergyData moves the clock on by the
    /// points gained.
    /// </summary>
    private void RecoverEnergy()
    {
        EnergyData energy = _userData.energyData;
        if (energy.hasFullEnergy)
        {
            return;
        }
        int cd = Singleton<FennoDorRuntime>.Instance.GameConfig.PerEnergyRecoverCd;
        // Nothing is recovered when the configured cooldown is zero or less, which also keeps the
        // division below from dividing by zero.
        if (cd <= 0)
        {
            return;
        }
        energy.FixEnergyCd();
        long passed = ZTimeUtils.GetLocalStableTime() - energy.cdStart;
        if (passed >= cd)
        {
            // For example, a cd of 300 with 750 passed gives (int)(750 / 300) = 2 points.
            energy.IncreaseEnergy((int)(passed / cd), true);
        }
    }

    /// <summary>
    /// Nothing in the data changes when unlimited energy runs out, so its end is announced here.
    /// </summary>
    private void CheckUnlimitedEnergyEnd()
    {
        bool unlimited = _userData.energyData.hasUnlimitedEnergy;
        if (_hadUnlimitedEnergy && !unlimited)
        {
            GetEventComp().NotifyProperty<UserDataProps.Energy>();
        }
        // Stored at every check, so the notice goes out once for each change from on to off.
        _hadUnlimitedEnergy = unlimited;
    }

    private void Update()
    {
        if (Time.time >= _nextEnergyCheckTime)
        {
            // Energy is checked at most once per second of Time.time, not every frame.
            _nextEnergyCheckTime = Time.time + 1f;
            RecoverEnergy();
            CheckUnlimitedEnergyEnd();
        }
    }

    /// <summary>
    /// Changes are written once per frame; each written record raises this device's version.
    /// </summary>
    private void SaveIfDirty()
    {
        if (_dirty)
        {
            // Only this path raises the version. Saves made through SaveLocal from events write
            // without raising it.
            _userData.IncreaseRecordVersion();
            SaveLocal();
        }
    }

    private void LateUpdate()
    {
        SaveIfDirty();
    }

    private void OnApplicationPause(bool pause)
    {
        // Saved when the app pauses, not when it resumes.
        if (pause)
        {
            SaveIfDirty();
        }
    }

    private void OnApplicationQuit()
    {
        // Writes any changes that LateUpdate has not saved yet.
        SaveIfDirty();
    }
}
