/*
 * Weekly challenge map dialog. Init builds one UI node per challenge node along the path.
 * UpdateMapNode then syncs every node with the player's position, shows the current level number
 * and scrolls to it. Start subscribes to state events, which drive the countdown labels, and to
 * position events, which refresh the nodes. Init must run before any position event, because
 * UpdateMapNode reads _mapNodeList. _state and the countdown fields are shared between the event
 * handlers and the one-second timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElsaDex;

public class ZMainWeeklyChallengeDialog : FennoDorDialogBase
{
    public GameObject levelProto;
    public GameObject giftBoxProto;
    public ScrollRect scrollRect;
    public Transform challengeMapRoot;
    public RectTransform mapRoot;
    public ZMapPath path;
    public GameObject resetNode;
    public Button resetButton;
    public GameObject challengeNode;
    public GameObject historyNode;
    public GameObject roomListNormal;
    public GameObject roomListGrey;
    public Text challengeLevelLabel;
    public GameObject[] itemNeedToHideWhenLocked;
    public Text countdownOpen;
    public Text countdownLock;
    public GameObject challengeLockNode;
    /// <summary>
    /// One entry per challenge node, in path order, so a position value indexes it directly.
    /// </summary>
    private List<ZWeeklyNodeBase> _mapNodeList;
    private ZUserChallengeData.State _state = ZUserChallengeData.State.CLOSE;

    private int countdownRemain;
    private int countdownStart;
    private LoopedCallback _updatePerSec;
    private ZChallengeMap _challengeMap;

    private float _mapWidth;
    private float _viewWidth;
    // Use this for initialization
    private void Awake()
    {
        // Hidden here so the prototypes act only as templates for Instantiate.
        levelProto.SetActive(false);
        giftBoxProto.SetActive(false);
        // Copies the material so that later _grayScale changes grey out only this button and not
        // others sharing the material.
        resetButton.targetGraphic.material = UnityEngine.Object.Instantiate(resetButton.targetGraphic.material);
        // Both widths are captured once and used by FocusToCurrentPosition to turn a node x into a
        // scroll ratio.
        _mapWidth = mapRoot.rect.width;
        _viewWidth = GetComponent<RectTransform>().rect.width;
    }

    void Start()
    {
        FennoDorEventComponent evtComp = GetEventComp();

        evtComp.Listen<ChallengeProps.State>((evt) =>
        {
            UpdateChallengeState(evt.state, evt.remainTime);
            // The per-second timer is created only on the first state event. Later events only
            // reset the countdown base through UpdateChallengeState.
            if(_updatePerSec == null)
            {
                _updatePerSec = GameUtils.ScheduleTimedCallback(gameObject, 1.0f, CountDown);
            }
        });
        evtComp.Listen<GameEvents.ChallengePositionChanged>((evt) =>
        {
            ZUserChallengeData data = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
            int position = data.position;
            UpdateMapNode(position, evt.reason);
            // The reset button changes only on a RESET, because a reset is what moves resetTimes
            // and stepLeft.
            if(evt.reason == ZChallengeChangePositionReason.RESET)
            {
                UpdateResetButton();
            }
            CheckIconVisible();
        });
    }

    public void Init(List<ZChallengeNode> nodeList, ZChallengeChangePositionReason reason)
    {
        // The background map prefab is instantiated only once. If loading returns null,
        // _challengeMap stays null and every map ratio update is skipped.
        if (_challengeMap == null)
        {
            GameObject prefab = Singleton<ZResourceManager>.Instance.CreateSync<GameObject>("Prefabs/challenge/challengemap", false);
            if(prefab != null)
            {
                GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, challengeMapRoot);
                _challengeMap = go.GetComponent<ZChallengeMap>() as ZChallengeMap;
            }
        }
        ZUserChallengeData data = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
        int position = data.position;
        InitMapNodes(nodeList, position, reason);
        // Each call to Init adds this listener to the scroll rect.
        scrollRect.onValueChanged.AddListener(OnScrollPositionChanged);
        UpdateResetButton();
    }

    /// <summary>
    /// pos.x is the horizontal normalized scroll value from 0 to 1, passed on so the background map
    /// follows the scroll.
    /// </summary>
    private void OnScrollPositionChanged(Vector2 pos)
    {
        if(_challengeMap != null)
        {
            _challengeMap.SetRatio(pos.x);
        }
    }
    private void InitMapNodes(List<ZChallengeNode> nodeList, int position, ZChallengeChangePositionReason reason)
    {
        //create map nodes
        List<Vector3> positionList = path.GetNodePositions(nodeList.Count, levelProto.transform.parent);
        _mapNodeList = new List<ZWeeklyNodeBase>();
        for (int i = 0; i < nodeList.Count; i++)
        {
            ZChallengeNode node = nodeList[i];
            GameObject obj = null;
            // LEVEL nodes use the level prototype, and every other node type uses the gift box
            // prototype.
            if (node.type == ZChallengeNode.NodeType.LEVEL)
            {
                obj = UnityEngine.Object.Instantiate(levelProto, mapRoot);
            }
            else
            {
                obj = UnityEngine.Object.Instantiate(giftBoxProto, mapRoot);
            }
            obj.SetActive(true);
            Vector3 pos = positionList[i];
            // z is zeroed so the nodes sit flat in the UI plane whatever depth the path returns.
            pos.z = 0;
            obj.transform.localPosition = pos;
            ZWeeklyNodeBase uiNode = obj.GetComponent<ZWeeklyNodeBase>();
            // Each node gets the current position and its data so it can draw its own passed,
            // current or future look.
            uiNode.Init(position, node);
            _mapNodeList.Add(uiNode);
        }
        UpdateMapNode(position, reason);
    }


    private void UpdateMapNode(int position, ZChallengeChangePositionReason reason = ZChallengeChangePositionReason.NONE)
    {
        for (int i = 0; i < _mapNodeList.Count; i++)
        {
            _mapNodeList[i].UpdatePosition(position, reason);
        }
        // A position at or past the node count means every node is passed. For example, with 10
        // nodes a position of 10 hides the challenge panel.
        if(position >= _mapNodeList.Count)
        {
            challengeNode.SetActive(false);
        }
        else
        {
            ZChallengeNode node = _mapNodeList[position].nodeData;
            // The panel with the level number shows only when the current node is a level. A gift
            // box hides it.
            if (node.type == ZChallengeNode.NodeType.LEVEL)
            {
                challengeNode.SetActive(true);
                challengeLevelLabel.text = node.id.ToString();
            }
            else
            {
                challengeNode.SetActive(false);
            }
        }
        // Opening a gift skips refocusing, so the view does not jump.
        if(reason != ZChallengeChangePositionReason.GIFT_OPEN)
        {
            FocusToCurrentPosition();
        }
        UpdateRoomList();
    }

    private void UpdateResetButton()
    {
        ZUserChallengeData data = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
        int startMoves = Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChStartMoves;
        // resetTimes above 0 shows the button greyed out. At 0 it is hidden until progress exists:
        // full starting moves at position 0 counts as untouched, anything else shows it in full
        // colour.
        if (data.resetTimes <= 0)
        {
            if (data.stepLeft >= startMoves && data.position == 0)
            {
                resetNode.SetActive(false);
            }
            else
            {
                resetNode.SetActive(true);
                resetButton.targetGraphic.material.SetFloat("_grayScale", 0.0f);
            }
        }
        else
        {
            resetNode.SetActive(true);
            resetButton.targetGraphic.material.SetFloat("_grayScale", 1.0f);
        }
    }

    private void UpdateRoomList()
    {
        // Room 101's lock state picks which of the two room list buttons is visible. OnRoomList
        // uses the same check.
        ZTableRoom.Entry roomInfo = ZTableManager.Instance.GetRoomByID(101);
        bool unlocked = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.isRoomUnlocked(roomInfo);
        roomListNormal.SetActive(unlocked);
        roomListGrey.SetActive(!unlocked);
    }

    private void FocusToCurrentPosition()
    {
        ZUserChallengeData data = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
        // The index is clamped so a position past the end focuses the last node.
        int curIndex = Math.Min(_mapNodeList.Count-1, data.position);
        ZWeeklyNodeBase node = _mapNodeList[curIndex];
        // Centres the node in the view. For example, with map 3000, view 1000 and node x 1500:
        // (1500-500)/(3000-1000) = 0.5. Clamp01 stops the scroll at either edge for nodes near the
        // ends.
        float ratio = (node.transform.localPosition.x - _viewWidth * 0.5f) / (_mapWidth - _viewWidth);
        ratio = Mathf.Clamp01(ratio);
        scrollRect.horizontalNormalizedPosition = ratio;
        if(_challengeMap != null)
        {
            _challengeMap.SetRatio(ratio);
        }
    }

    private void UpdateChallengeState(ZUserChallengeData.State state, int remainTime)
    {
        _state = state;
        // The server time is recorded when the event arrives so that CountDown can subtract the
        // time elapsed since then.
        countdownStart = ZTimeUtils.StableServerTime;
        countdownRemain = remainTime;
        CheckIconVisible();
        CountDown();
    }

    private void CheckIconVisible()
    {
        foreach(GameObject itemObj in itemNeedToHideWhenLocked)
        {
            // These items show only while OPEN. The lock node below is their opposite.
            itemObj.SetActive(_state == ZUserChallengeData.State.OPEN);
        }
        if (_state == ZUserChallengeData.State.OPEN)
        {
            challengeLockNode.SetActive(false);
        }
        else
        {
            challengeLockNode.SetActive(true);
        }
        // History is offered once the player has moved past the first node.
        historyNode.SetActive(Singleton<FennoDorRuntime>.Instance.userData.challengeData.position > 0);
    }

    private bool CountDown()
    {
        // Remaining time minus the time elapsed, floored at 0. For example, 3600 received at
        // server time 1000 and read at 1060 gives 3540.
        int diff = countdownRemain - (ZTimeUtils.StableServerTime - countdownStart);
        diff = Math.Max(0, diff);
        if(_state == ZUserChallengeData.State.OPEN)
        {
            // OPEN state writes the value into a localized sentence. Any other state writes the
            // bare duration to the lock label.
            countdownOpen.text = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_WEEKLY_CH_LEFT_TIME_DESC", GameUtils.DurationToHMSWithDay(diff));
        }
        else
        {
            countdownLock.text = GameUtils.DurationToHMSWithDay(diff);
        }
        return false;
    }

    public void OnReset()
    {
        ZUserChallengeData data = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
        // Only one reset is allowed. Once resetTimes is above 0, pressing the button shows a tip
        // instead of the restart dialog.
        if (data.resetTimes > 0)
        {
            Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create("TID_CODE_WEEKLY_CH_RESET_ONCE"));
        }
        else
        {
            Singleton<ZUIManager>.Instance.PushDialog("Main_Weekly_Challenge_Restart_Dialog", null);
        }
    }

    public void OnPlay()
    {
        ZChallengeNode node = ZChallengeHelper.GetCurrentNode();
        // Only a level node opens. When the current node is a gift box, nothing happens here.
        if (node.type == ZChallengeNode.NodeType.LEVEL)
        {
            GetEventComp().Send(GameEvents.ChallengeOpenNode.Create(node));
        }
    }

    public void OnHelp()
    {
        Singleton<ZUIManager>.Instance.PushDialog("Main_Weekly_Challenge_Help_Dialog", null);
    }

    public void OnGem()
    {
        ZMainShopDialog shopDialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Shop_Dialog", null) as ZMainShopDialog;
        // Opens the shop on the "iap_shop" slot.
        shopDialog.SetSlot("iap_shop");
    }

    public void OnRoomList()
    {
        ZTableRoom.Entry roomInfo = ZTableManager.Instance.GetRoomByID(101);
        bool unlocked = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.isRoomUnlocked(roomInfo);
        if (unlocked)
        {
            // -1 is replaced only if a listener runs the callback while Send is executing.
            // Otherwise -1 is passed on below.
            int roomId = -1;
            GetEventComp().Send(GameEvents.ZGH_CheckNewRoomHint.Create(new Action<FennoDorHomeLogic.NewRoomHint>(newRoomHint =>
            {
                // If a new room hint is due in either dialog, the dialog jumps to that new room.
                // Otherwise it opens the player's current room.
                if (newRoomHint.shouldShowHintInMainDialog() || newRoomHint.shouldShowHintInRoomListDialog())
                {
                    roomId = newRoomHint.getNewRoomIdInRoomListDialog();
                }
                else
                {
                    roomId = Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.currentHouse.currentRoom.id;
                }
            })));
            GetEventComp().Send(GameEvents.ZGH_EnterMainRoomChapterDialog.Create(roomId, true));
        }
        else
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create("TID_CODE_CHALLENGE_ROOMLIST_LOCKED"));
        }
    }
    public override void OnClose()
    {
        base.OnClose();
        FennoDorDialogBase dialog = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Dialog");
        // When no Main_Dialog is found after closing, a GameToHome event is sent.
        if (!dialog)
        {
            GetEventComp().Send(FennoDorEventBase<GameEvents.GameToHome>.Create());
        }
    }

    public void OnHistory()
    {
        GetEventComp().Send(FennoDorEventBase<GameEvents.ShowChallengeShare>.Create());
    }
}
