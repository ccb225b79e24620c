/*
 * Runs a three-card chest opening dialog. Init builds the chest config from the type and id,
 * resets the cards and subscribes to two events. A ChestRewardPicked event claims one reward and
 * turns the other two cards into waiting cards. A later DoPickAll event claims either all three
 * rewards or the two that are left, depending on whether a single card was picked first. Every
 * claim adds item totals to _pickedRewards and sends a ClaimChest event, while delayed callbacks
 * reveal the cards once the gem-cost fly time has passed. OnClose sends a BI summary and then,
 * unless a claim animation is still running, flies each collected item to the user and pops the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZMainChestOpenDialog : FennoDorDialogBase
{
    /// <summary>
    /// Card widgets in screen order. The code reads indices 0 to 2 directly, so the list needs at
    /// least three entries.
    /// </summary>
    public List<ZChestCardItem> cards = new List<ZChestCardItem>();
    public GameObject goNotClaimed;
    public GameObject goOneClaimed;
    public GameObject goAllClaimed;

    public Text txtClaimAll;
    public Text txtClaimRemaining;

    public GameObject goBtnClose;

    public GameObject onePickBtn;
    public GameObject allPickBtn;

    public GameObject tapToContinueObj;
    public GameObject btnPickAllByGem;
    public GameObject btnPickRemainingByGem;

    public ZUserGemLabel lblUserGem;
    
    public float CARD_INTERVAL = 350f;
    /// <summary>
    /// PickOneReward appends the two cards that were not picked to this list.
    /// </summary>
    private List<ZChestCardItem> _remainingCards = new List<ZChestCardItem>();
    /// <summary>
    /// Maps item id to the total count claimed so far across every pick in this dialog. OnClose
    /// flies each key to the user.
    /// </summary>
    private Dictionary<int, int> _pickedRewards = new Dictionary<int, int>();

    private int _chestId;
    private ZChestType _chestType;
    private ZChestConfig _chestCfg;

    /// <summary>
    /// Decides whether DoPickAll claims everything or only the two cards that are left.
    /// </summary>
    private bool _hasPickedOne = false;
    /// <summary>
    /// The config reward slot of the single pick. It can differ from _onePickCardIdx, which is the
    /// position of the card the player tapped.
    /// </summary>
    private int _onePickRewardIdx = 0;
    private int _onePickCardIdx = 0;
    /// <summary>
    /// Set when a pick-all or pick-remaining starts and cleared by its delayed callback. While it
    /// is set, OnClose returns before flying rewards or popping the dialog.
    /// </summary>
    private bool _isPlayingCardAnimation = false;

    /// <summary>
    /// Seconds to wait before the cards are revealed after a pick-all or pick-remaining.
    /// </summary>
    private const float GEM_COST_FLY_DURATION = 1.2f;

    // 筹备BI

    // 免费领取某卡片
    private bool _biHasPickFreeCard = false;
    // 花费钻石领取全部的钻石数
    private int _biGemCost = 0;
    // 广告领取
    private bool _biWatchRV = false;

    /// <summary>
    /// Holds the reward of the free single pick, keyed by item id, for the BI event.
    /// </summary>
    private Dictionary<int, int> _biFreeReward = new Dictionary<int, int>();
    /// <summary>
    /// The sum of every config slot by item id. It is rebuilt each time the pick-all handler runs.
    /// </summary>
    private Dictionary<int, int> _biTotalReward = new Dictionary<int, int>();
    
    /// <summary>
    /// Set on the first DoPickAll and never reset, so each dialog instance handles only one
    /// pick-all.
    /// </summary>
    private bool _pickedAll = false;

    /// <summary>
    /// Call this once after the dialog is shown. Both listeners and the card state depend on the
    /// config created here.
    /// </summary>
    public void Init(ZChestType chestType, int chestId = 0)
    {
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest"));
        _chestId = chestId;
        _chestType = chestType;

        _chestCfg = ZChestConfig.CreateChestConfig(chestType, chestId);

        onePickBtn.SetActive(false);
        allPickBtn.SetActive(false);
        InitCards();

        goNotClaimed.SetActive(true);
        goOneClaimed.SetActive(false);
        goAllClaimed.SetActive(false);

        tapToContinueObj.SetActive(false);

        // Both labels show the full pick-all gem price. The remaining-cards price uses the same
        // config value.
        txtClaimAll.text = _chestCfg.GetAllNeedGem.ToString();
        txtClaimRemaining.text = _chestCfg.GetAllNeedGem.ToString();

        {
            // 监听事件，直接进入下一步
            var ec = GetEventComp();
            // Records the free pick for BI, then claims it through PickOneReward.
            ec.Listen<GameEvents.ChestRewardPicked>(evt =>
            {
                // 筹备BI
                var id = _chestCfg.GetIdByIndex(evt.rewardIdx);
                var num = _chestCfg.GetNumByIndex(evt.rewardIdx);
                var freeRewardDic = new Dictionary<int, int>
                {
                    {id, num}
                };
                _biHasPickFreeCard = true;
                _biFreeReward[id] = num;

                PickOneReward(evt.rewardIdx, evt.cardIndex);
                tapToContinueObj.SetActive(true);
            });

            ec.Listen<GameEvents.DoPickAll>(evt =>
            {
                if (_pickedAll)
                {
                    // 并发导致的,这里限制只领取一次
                    return;
                }
                _pickedAll = true;
                // 筹备BI
                var gemCost = _chestCfg.GetAllNeedGem;
                _biGemCost = gemCost;
                // A video-paid claim marks the rewarded video and resets the gem cost to 0, so the
                // BI "paid with gems" flag becomes false.
                if (evt.type == "video")
                {
                    _biWatchRV = true;
                    _biGemCost = 0;
                }
                var freeRewardDic = new Dictionary<int, int>();
                _biTotalReward = new Dictionary<int, int>();
                // Sums the counts per item id across the config slots. For example, slots (5,10),
                // (7,3) and (5,2) give {5:12, 7:3}.
                for (int i = 0; i < _chestCfg.IdCount; i++)
                {
                    if (_biTotalReward.ContainsKey(_chestCfg.GetIdByIndex(i)))
                    {
                        _biTotalReward[_chestCfg.GetIdByIndex(i)] += _chestCfg.GetNumByIndex(i);
                    }
                    else
                    {
                        _biTotalReward.Add(_chestCfg.GetIdByIndex(i), _chestCfg.GetNumByIndex(i));
                    }

                    if (freeRewardDic.ContainsKey(_chestCfg.GetIdByIndex(i)))
                    {
                        freeRewardDic[_chestCfg.GetIdByIndex(i)] += _chestCfg.GetNumByIndex(i);
                    }
                    else
                    {
                        freeRewardDic.Add(_chestCfg.GetIdByIndex(i), _chestCfg.GetNumByIndex(i));
                    }
                }

                // After a single pick, only the two unrevealed cards are claimed. Otherwise all
                // three are claimed.
                if (_hasPickedOne)
                {
                    DoPickRemaining();
                }
                else
                {
                    DoPickAll();
                }

                allPickBtn.SetActive(true);
                onePickBtn.SetActive(false);

                tapToContinueObj.SetActive(true);
            });

            foreach (var card in cards)
            {
                card.PlayAnimation("UI_chest_idle", () =>
                {
                });
            }
        }
    }

    /// <summary>
    /// rewardIdx is the config slot and cardIdx is the tapped card. The other two slots go to the
    /// other two cards in ascending order. For example, rewardIdx 2 and cardIdx 0 leave slots {0,1}
    /// and cards {1,2}, so card 1 shows slot 0 and card 2 shows slot 1.
    /// </summary>
    private void PickOneReward(int rewardIdx, int cardIdx)
    {
        _onePickCardIdx = cardIdx;
        _onePickRewardIdx = rewardIdx;
        var rewardItemId = _chestCfg.GetIdByIndex(rewardIdx);
        var rewardItemNum = _chestCfg.GetNumByIndex(rewardIdx);
        if (_pickedRewards.ContainsKey(rewardItemId))
        {
            _pickedRewards[rewardItemId] += rewardItemNum;
        }
        else
        {
            _pickedRewards[rewardItemId] = rewardItemNum;
        }

        _hasPickedOne = true;

        var allIndex = new List<int>() { 0, 1, 2 };
        // List.Remove removes nothing for a value outside 0 to 2, and then only the first two
        // entries are used.
        allIndex.Remove(rewardIdx);
        var maskedAllIndex = new List<int>() { 0, 1, 2 };
        maskedAllIndex.Remove(cardIdx);

        // 将剩余两张卡片设置进去
        GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest_card"));
        for (int i = 0; i < 2; i++)
        {
            int index = allIndex[i];
            int maskedCardIdx = maskedAllIndex[i];
            var iRewardItemId = _chestCfg.GetIdByIndex(index);
            var iRewardItemNum = _chestCfg.GetNumByIndex(index);
            cards[maskedCardIdx].SetClaimed(EClaimedState.WaitClaimed, ZTableManager.Instance.GetItemByID(iRewardItemId), iRewardItemNum);
            _remainingCards.Add(cards[maskedCardIdx]);
        }

        goNotClaimed.SetActive(false);
        goOneClaimed.SetActive(true);
        goAllClaimed.SetActive(false);
        goBtnClose.SetActive(true);

        // This sends the cumulative _pickedRewards, which after one pick holds only that reward.
        GetEventComp().Send(GameEvents.ClaimChest.Create(_chestType, _chestId, _pickedRewards));

        onePickBtn.SetActive(true);
        allPickBtn.SetActive(false);
    }

    // 初始化卡片
    private void InitCards()
    {
        // Assigns each of the first three cards its position index and puts it back into the
        // not-claimed state.
        for (int i = 0; i < 3; ++i)
        {
            ZChestCardItem cardItem = cards[i];
            cardItem.SetNotClaimed();
            cardItem.Init(i);
        }
    }

    /// <summary>
    /// Adds all three config slots to _pickedRewards and reveals card i after 1.2 + 0.1·i seconds,
    /// which gives 1.2, 1.3 and 1.4 s.
    /// </summary>
    private void DoPickAll()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            ZLocalizeLabel.SetText(cards[i].txtClaimStat, "TID_CODE_COLLECTED");
        }
        for (int i = 0; i < 3; ++i)
        {
            var iRewardItemId = _chestCfg.GetIdByIndex(i);
            var iRewardItemNum = _chestCfg.GetNumByIndex(i);
            if (_pickedRewards.ContainsKey(iRewardItemId))
            {
                _pickedRewards[iRewardItemId] += iRewardItemNum;
            }
            else
            {
                _pickedRewards[iRewardItemId] = iRewardItemNum;
            }
            // Copies the loop variable so each delayed lambda keeps its own card index. The shared
            // loop variable would be 3 by the time the lambdas run.
            var index = i;
            MonoBehaviourExt.Delay(this, i * 0.1f + GEM_COST_FLY_DURATION, () =>
            {
                cards[index].SetClaimed(EClaimedState.Claimed, ZTableManager.Instance.GetItemByID(iRewardItemId), iRewardItemNum);
            });
        }

        goNotClaimed.SetActive(false);
        goOneClaimed.SetActive(false);
        goAllClaimed.SetActive(true);

        // At 1.4 s, after the last card is revealed, this plays the button disappear animation,
        // shows the close button when that finishes, and clears the animation flag.
        MonoBehaviourExt.Delay(this, GEM_COST_FLY_DURATION + 0.2f, () =>
        {
            GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest_card"));
            goNotClaimed.GetComponent<ZComponentBase>().PlayAnimation("UI_Cheset_Open_button_disapper", () =>
            {
                goBtnClose.SetActive(true);
            });
            _isPlayingCardAnimation = false;
        });

        // The claim is sent right away, before any card has been revealed.
        GetEventComp().Send(GameEvents.ClaimChest.Create(_chestType, _chestId, _pickedRewards));
        _isPlayingCardAnimation = true;
    }
    public void PickAll()
    {
        GetEventComp().Send(GameEvents.PickAllChestByGem.Create(_chestType, _chestId, btnPickAllByGem.transform.position));
    }

    // 把剩余未领取的领了
    private void DoPickRemaining()
    {
        // Rebuilds the same slot-to-card pairing as PickOneReward, so each card is given the
        // reward it already shows.
        var allIndex = new List<int>() { 0, 1, 2 };
        allIndex.Remove(_onePickRewardIdx);
        var maskedAllIndex = new List<int>() { 0, 1, 2 };
        maskedAllIndex.Remove(_onePickCardIdx);
        // curClaimDic holds only the two rewards claimed now, for the ClaimChest event.
        // _pickedRewards keeps the full total that OnClose will fly.
        Dictionary<int, int> curClaimDic = new Dictionary<int, int>();
        Dictionary<int, int> animDic = new Dictionary<int, int>();
        for (int i = 0; i < 2; ++i)
        {
            int index = allIndex[i];
            int maskedCardIdx = maskedAllIndex[i];
            var iRewardItemId = _chestCfg.GetIdByIndex(index);
            var iRewardItemNum = _chestCfg.GetNumByIndex(index);
            if (_pickedRewards.ContainsKey(iRewardItemId))
            {
                _pickedRewards[iRewardItemId] += iRewardItemNum;
            }
            else
            {
                _pickedRewards[iRewardItemId] = iRewardItemNum;
            }

            if (curClaimDic.ContainsKey(iRewardItemId))
            {
                curClaimDic[iRewardItemId] += iRewardItemNum;
            }
            else
            {
                curClaimDic[iRewardItemId] = iRewardItemNum;
            }

            // The remaining cards open at 1.2 s and 1.3 s.
            MonoBehaviourExt.Delay(this, i * 0.1f + GEM_COST_FLY_DURATION, () =>
            {
                cards[maskedCardIdx].SetClaimed(EClaimedState.OpenClaimed, ZTableManager.Instance.GetItemByID(iRewardItemId), iRewardItemNum);
            });
        }

        // At 1.2 s this marks every card collected and plays the disappear animation. When the
        // animation finishes, it switches to the all-claimed panel and clears the flag.
        MonoBehaviourExt.Delay(this, GEM_COST_FLY_DURATION, () =>
        {
            for (int i = 0; i < cards.Count; i++)
            {
                ZLocalizeLabel.SetText(cards[i].txtClaimStat, "TID_CODE_COLLECTED");
            }
            GetEventComp().Send(GameEvents.PlaySound.Create("ui_lv_chest_card"));
            goOneClaimed.GetComponent<ZComponentBase>().PlayAnimation("UI_Cheset_Open_button_disapper", () =>
            {
                goNotClaimed.SetActive(false);
                goOneClaimed.SetActive(false);
                goAllClaimed.SetActive(true);
            });
            _isPlayingCardAnimation = false;
        });

        GetEventComp().Send(GameEvents.ClaimChest.Create(_chestType, _chestId, curClaimDic));
        _isPlayingCardAnimation = true;
    }
    /// <summary>
    /// Sends the same gem pick-all request as PickAll, but starts the fly from the remaining-cards
    /// button.
    /// </summary>
    public void PickRemaining()
    {
        GetEventComp().Send(GameEvents.PickAllChestByGem.Create(_chestType, _chestId, btnPickRemainingByGem.transform.position));
    }

    /// <summary>
    /// The delay runs on the runtime singleton rather than on this dialog, so the fly still fires
    /// after the dialog has been popped. The index picks the screen offset.
    /// </summary>
    private void FlyReward(int itemId, float delay, int index)
    {
        MonoBehaviourExt.Delay(Singleton<FennoDorRuntime>.Instance, delay, () =>
        {
            Vector3 offset = ZUserDataUtils.GetAddItemPosOffset(index);
            Singleton<ZEventManager>.Instance.Send(GameEvents.UserAddItemWithAnim.Create(itemId, 0, "chest", offset));
        });
    }

    public override void OnClose()
    {
        // BI
        BiOpenLevelChest();

        lblUserGem.enabled = false;

        // BI is sent before this check, so it goes out even when the close is skipped.
        if (_isPlayingCardAnimation)
        {
            return;
        }

        var ec = GetEventComp();
        var index = 0;
        // Staggers the flies 0.15 s apart, so three item types fly at 0, 0.15 and 0.3 s.
        foreach (var pair in _pickedRewards)
        {
            FlyReward(pair.Key, 0.15f * index, index);
            index++;
        }

        // ChestDialogClosed is sent only after the pop completes. ec is captured beforehand for
        // use in that callback.
        Singleton<ZUIManager>.Instance.PopDialog(this, () =>
        {
            ec.Send(GameEvents.ChestDialogClosed.Create(_chestType, _chestId));
        });
    }

    private void BiOpenLevelChest()
    { 
        var userData = Singleton<FennoDorRuntime>.Instance.userData;
        // The gems left count adds the current gems to the delayed gems.
        long gemLeft = userData.GetGems() + userData.GetGemsDelay();

        var biEvent = GameEvents.ZGB_SendLevelChestOpenBi.Create(
            "level",
            _chestId,
            _biHasPickFreeCard,
            _biGemCost > 0,
            _biWatchRV,
            _biGemCost,
            gemLeft,
            _biFreeReward,
            _biTotalReward);
        GetEventComp().Send(biEvent);
    }
}
