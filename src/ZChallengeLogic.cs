/*
 * Drives the weekly challenge by listening on the event component for login, timer, map, chest and
 * match events. It keeps the shared user challenge record (position, steps left, state and id) in
 * line with the calendar. It exposes availability, steps left and state as properties and
 * re-notifies them after changes. registerEvents must run first, because it creates the random
 * generator and fetches the record; login then starts a one-second check and reconciles state. Map
 * taps and play requests go through TryOpenNode, and match wins and chest openings move the
 * position forward one node through NextPosition.
 */
using UnityEngine;
using System;

public class ZChallengeLogic : ZLogicBase
{
    /// <summary>
    /// While true, IsAvaliable reports false and the login handler returns before scheduling the
    /// per-second check, so the challenge stays inactive; as a public field, Unity serializes it
    /// and it can be set from the inspector.
    /// </summary>
    public bool _disableChallenge = true;

    /// <summary>
    /// Set by the login handler or by a logged_in pop request; IsAvaliable reports false until
    /// then.
    /// </summary>
    private bool _isLoginFinished = false;
    private ZConsistentRandom _random;
	/// <summary>
	/// Handle of the one-second repeating check; the null test in the login handler keeps a
	/// repeated login from scheduling a second timer.
	/// </summary>
	private ElsaDex.LoopedCallback _updatePerSec;
	
	private ZUserChallengeData _challengeData;

	/// <summary>
	/// Set when chest 1 unlocks room 101; while set, TryOpenNode ignores every request, and the
	/// chest-closed handler clears it one second later when it shows the new-room dialog.
	/// </summary>
	private bool _eventRoomOpened = false;

	/// <summary>
	/// PlayerPrefs key written by the ChallengeDebug handler.
	/// </summary>
	private const string CHN_DEBUG_OPEN = "ch.debug.open";

	protected override void registerEvents()
	{
		// Seed 0 is only a starting value; RandomM3Index re-seeds before every draw.
		_random = new ZConsistentRandom(0);
		// Every handler below reads and mutates this same record instance, so it must be fetched
		// before any event arrives.
		_challengeData = Singleton<FennoDorRuntime>.Instance.userData.challengeData;

        FennoDorEventComponent ec = GetEventComp();

		ec.Listen<GameEvents.ChallengeDebug>(evt =>
		{
			var open = PlayerPrefs.GetInt(CHN_DEBUG_OPEN, 0);
			PlayerPrefs.SetInt(CHN_DEBUG_OPEN, open != 0 ? 1 : 1);
		});

        ec.DefineProperty<ChallengeProps.Avaiable>(() =>
        {
            return ChallengeProps.Avaiable.Create(IsAvaliable());
        });

        ec.DefineProperty<ChallengeProps.StepLeft>(() =>
        {
			// Reports 0 while the challenge is still new, and the stored count otherwise.
			int stepLeft = 0;
			if (!_challengeData.isNew)
			{
				stepLeft = _challengeData.stepLeft;
			}
            return ChallengeProps.StepLeft.Create(stepLeft);
        });

        ec.DefineProperty<ChallengeProps.State>(() =>
        {
			// An open challenge reports the time until it closes; any other state reports the time
			// until the next one opens.
			if (_challengeData.state == ZUserChallengeData.State.OPEN)
			{
				return ChallengeProps.State.Create(_challengeData.state, ZChallengeHelper.GetCloseRemainTime());
			}
			else
			{
				return ChallengeProps.State.Create(_challengeData.state, ZChallengeHelper.GetOpenRemainTime());
			}
        });

		ec.Listen<GameEvents.LoginFinished>(evt =>
		{
			// Recorded before the disable check, so the flag is true even when the challenge is
			// off.
			_isLoginFinished = true;

			if (_disableChallenge)
			{
				return;
			}

			if(_updatePerSec == null) {
				_updatePerSec = GameUtils.ScheduleTimedCallback(gameObject, 1f, UpdatePerSec);
			}
			
			// Passing true lets a login after a whole skipped period switch to the new challenge
			// id instead of keeping the old one.
			CheckChallengeState(true);
			
			ec.NotifyProperty<ChallengeProps.Avaiable>();
            ec.NotifyProperty<ChallengeProps.State>();

            // The key is the user id and challenge id joined with no separator, e.g. user "abc"
            // and challenge 5 give "abc5"; a positive stored value is a step cost not yet applied,
            // and sending it through ChallengeCostStep subtracts it and deletes the key.
            var key = string.Concat(
                Singleton<FennoDorRuntime>.Instance.userData.GetUserId(),
                _challengeData.id);
            var step = PlayerPrefs.GetInt(key, 0);
            if (step > 0) {
                GetEventComp()
                    .Send(GameEvents.ChallengeCostStep.Create(step));
            }

            UpdateRedMark();
        });

        ec.Listen<UserDataProps.Level>(evt =>
        {
            ec.NotifyProperty<ChallengeProps.Avaiable>();
        });

        ec.Listen<GameEvents.DebugNormalTimeUpdated>(evt =>
        {
            ec.NotifyProperty<ChallengeProps.State>();
        });

		ec.Listen<GameEvents.ChallengeShowDialog>(evt =>
		{
			// Offline players only get a translated warning tip, and the map is not loaded.
			if (Singleton<FennoDorRuntime>.Instance.isOffline)
			{
				var str = Singleton<ZLocalizationManager>.Instance.Translate("TID_CODE_OFFLINE_WARNING_TEXT");
				ec.Send(GameEvents.PromptShowTip.Create(str));
			}
			else if (ZChallengeHelper.IsResourceReady())
			{
                // showWaiting puts a waiting overlay around the asynchronous prefab load;
                // OpenNewChallenge passes false when it rebuilds an already open map.
                if (evt.showWaiting) {
					ZMainWaitingDialog.ShowWaiting();
                }

				// The dialog is built only in the load callback, once the prefab is available; if
				// resources are not ready, neither branch runs and the request has no effect.
				SingletonNew<ZResourceManagerEx>.Instance.LoadAsset<GameObject>(
                    "Prefabs/challenge/challengemap", false, delegate(GameObject go) {
						if (evt.showWaiting) {
							ZMainWaitingDialog.HideWaiting();
                        }

                        var dialog = Singleton<ZUIManager>.Instance.PushDialogIfNotExist(
                            "Main_Weekly_Challenge_Dialog") as ZMainWeeklyChallengeDialog;

                        var nodeList = ZChallengeHelper.GetNodeList();

						dialog = Singleton<ZUIManager>.Instance.FindDialogByName("Main_Weekly_Challenge_Dialog") as ZMainWeeklyChallengeDialog;
						// Init receives the current node list and the reason, so each rebuild
						// reflects the latest position.
						dialog.Init(nodeList, evt.reason);

						// A challenge not yet started also gets the start dialog on top of the
						// map.
						if (_challengeData.isNew)
						{
							Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Weekly_Challenge_Start_Dialog");
						}

						// Opening the map clears the menu red mark until UpdateRedMark sets it
						// again.
						ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.WEEKLY_CHALLENGE, false);
					});
			}
		});

        ec.Listen<GameEvents.ChallengeCostStep>(evt =>
        {
            var key = string.Concat(
                Singleton<FennoDorRuntime>.Instance.userData.GetUserId(),
                _challengeData.id);
            // Steps left is clamped at zero, e.g. 3 left with a cost of 5 gives -2 and stores 0.
            var stepLeft = _challengeData.stepLeft - evt.step;

            if (stepLeft < 0)
            {
                stepLeft = 0;
            }
            
            _challengeData.stepLeft = stepLeft;

            // Removing the pending-cost key after applying it stops the login replay from
            // subtracting the same steps a second time.
            PlayerPrefs.DeleteKey(key);
            ec.NotifyProperty<ChallengeProps.StepLeft>();
        });

		ec.Listen<GameEvents.ChallengeOpenNode>(evt =>
		{
			TryOpenNode(evt.node);
		});

		ec.Listen<GameEvents.ChallengeM3Success>(evt =>
		{
			var nodeList = ZChallengeHelper.GetNodeList();
			var position = _challengeData.position;
			// Results that arrive once the position is past the last node are ignored, which also
			// keeps the index in range.
			if (position < nodeList.Count)
			{
                var currentNode = nodeList[position];
                if (currentNode.type == ZChallengeNode.NodeType.LEVEL) {
					var node = nodeList[position];
					// Only a win on the stage at the current position advances, so stale or
					// repeated success events change nothing.
					if (node.id == evt.stageId)
					{
						NextPosition();
						GetEventComp().Send(GameEvents.ChallengePositionChanged.Create(ZChallengeChangePositionReason.LEVEL_FINISH));

						// If the new position is a level and no steps are left, the run ends; the
						// finish runs half a second after the position-change event has been sent.
						if (ZChallengeHelper.GetCurrentNode().type ==
                            ZChallengeNode.NodeType.LEVEL && _challengeData.stepLeft <= 0)
                        {
                            this.Delay(0.5f, () =>
                            {
                                OnChallengeFinish(false);
                            });
                        }
                    }
				}
			}
		});

		ec.Listen<GameEvents.ChallengeChestOpened>(evt =>
		{
			var nodeList = ZChallengeHelper.GetNodeList();
			var position = _challengeData.position;
			if (position < nodeList.Count)
			{
                var currentNode = nodeList[position];
                if (currentNode.type == ZChallengeNode.NodeType.GIFT_BOX) {
					var node = nodeList[position];
					if (node.id == evt.chestId)
                    {
                        NextPosition();

						// Chest 1 also grants room 101 when it is not yet unlocked. It sets
						// _eventRoomOpened so the new-room dialog follows when the chest dialog
						// closes.
						if (evt.chestId == 1)
						{
							var room = ZTableManager.Instance.GetRoomByID(101);
							if (!Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.isRoomUnlocked(room))
							{
								_eventRoomOpened = true;
								var house = FennoDorTableTools.FindHouseForRoom(101);
								Singleton<FennoDorRuntime>.Instance.userData.ownedHouses.addHouse(house, 101, true);
							}
						}
					}
				}
			}
		});

        ec.Listen<GameEvents.ChallengeReset>(evt =>
        {
            ResetChallenge();
        });

        ec.Listen<GameEvents.ChallengeSyncStepWithAnim>(evt =>
        {
            ec.Send(GameEvents.FlyUserResourceAnim.Create(
                7, 
                evt.startPos,
                0,
                () =>
                {
                    // Steps left is re-notified only when the fly animation completes, so the
                    // displayed count changes as the animation lands.
                    GetEventComp().NotifyProperty<ChallengeProps.StepLeft>();            
                }));
        });

        ec.Listen<GameEvents.ChallengePlayM3>(evt =>
        {
            // Play requests are dropped when the challenge is unavailable or the player is
            // offline.
            if (!IsAvaliable())
            {
                return;
            }

            if (Singleton<FennoDorRuntime>.Instance.isOffline)
            {
                return;
            }

            // The map opens first, with a waiting overlay, and then a current level node is tried
            // directly; a current chest node is left to the map.
            ec.Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.INIT, true));
            
            var position = _challengeData.position;
            var nodeList = ZChallengeHelper.GetNodeList();
            if (position < nodeList.Count)
            {
                var node = nodeList[position];
                if(node.type == ZChallengeNode.NodeType.LEVEL)
                {
                    TryOpenNode(node);
                }
            }
        });

        ec.Listen<GameEvents.ChestDialogClosed>(evt =>
        {
            if (evt.chestType != ZChestType.CHALLENGE)
            {
                return;
            }

            var chest = ZTableManager.Instance.GetWeeklyChallengeChestByID(evt.chestId);

            // A chest that carries steps adds them to the record and starts the fly animation,
            // which re-notifies steps left when it ends.
            if (chest.StepNumber > 0)
            {
                _challengeData.AddRewardedStep(chest.StepNumber);
                ec.Send(FennoDorEventBase<GameEvents.ChallengeSyncStepWithAnim>.Create());
            }

            // Chest 3 ends the challenge half a second later. Chest 1 shows the new-room dialog
            // after one second, but only if opening it unlocked room 101.
            if (evt.chestId == 3)
            {
                this.Delay(0.5f, () =>
                {
                    OnChallengeFinish(true);
                });
            }
            else if(evt.chestId == 1 && _eventRoomOpened)
            {
                this.Delay(1f, () =>
                {
                    _eventRoomOpened = false;

                    var room = ZTableManager.Instance.GetRoomByID(101);
                    if (room != null)
                    {
                        var dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_New_Room_Dialog", null) as ZMainNewRoomDialog;
				        dialog.initialize(101);
                    }
                });
            }

            // Every closed challenge chest reports a position change, including chests 1 and 3.
            GetEventComp().Send(GameEvents.ChallengePositionChanged.Create(ZChallengeChangePositionReason.GIFT_OPEN));
        });

		ec.Listen<GameEvents.TryPopDialog>(evt =>
		{
			if (evt.eventType != ZPopDialogLogic.PopEvent.weekly_challenge)
			{
				return;
			}

			// A logged_in pop request counts as a finished login.
			if (evt.condition == ZPopDialogLogic.PopCondition.logged_in)
			{
				if (!_isLoginFinished)
				{
					_isLoginFinished = true;
				}
			}

			if (!IsAvaliable())
			{
				return;
			}

			// State is reconciled, including a skipped week, before it is tested, so a boundary
			// crossed while the app was idle takes effect before the pop is decided.
			CheckChallengeState(true);

			if (_challengeData.state != ZUserChallengeData.State.OPEN)
			{
				return;
			}

			if (!_challengeData.isNew)
			{
				return;
			}

			// The detail dialog pops once per challenge id, e.g. id 12 uses key chpop-12; the flag
			// is stored before the dialog is pushed.
			var key = "chpop-" + _challengeData.id;
			var opened = PlayerPrefs.GetInt(key, 0) != 0;
			if (opened)
			{
				return;
			}

			PlayerPrefs.SetInt(key, 1);
			Singleton<ZUIManager>.Instance.PushDialog("Main_Weekly_Challenge_Detail_Dialog", null);
		});
	}

	/// <summary>
	/// Checks, in order, the disable flag, finished login, player level of at least
	/// WeeklyChPlayStartLevel, and resource readiness; the first failure returns false.
	/// </summary>
	private bool IsAvaliable()
	{
		if(_disableChallenge) {
			return false;
		}
		
		if (!_isLoginFinished)
		{
			return false;
		}

		var level = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
		var levelLimit = Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChPlayStartLevel;
		if (level < levelLimit)
		{
			return false;
		}

		if (!ZChallengeHelper.IsResourceReady())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Moves the position forward one node and refreshes the red mark. It returns false with no
	/// change when already past the last node, and true when the new position is at or past the
	/// last index, e.g. with 5 nodes, moving from 3 to 4 returns true.
	/// </summary>
	private bool NextPosition()
	{
		var nodeList = ZChallengeHelper.GetNodeList();
		var position = _challengeData.position;
		if (position >= nodeList.Count)
		{
			return false;
		}
		position++;
		_challengeData.SetPosition(position);
		
		UpdateRedMark();

		return position >= nodeList.Count - 1;
	}

    /// <summary>
    /// Timer tick that reconciles state without the skipped-week check, so ticks only open or close
    /// the challenge.
    /// </summary>
    private bool UpdatePerSec()
    {
        CheckChallengeState();
        return false;
    }

    /// <summary>
    /// A closed challenge opens with the current id once dayToOpen reaches 0 or less, and an open
    /// one closes when dayToOpen becomes positive. With checkSkipWeek, an open challenge whose id
    /// differs from the current id is replaced by a new one.
    /// </summary>
    private void CheckChallengeState(bool checkSkipWeek = false)
	{
		var dayToOpen = ZChallengeHelper.GetDayToOpen();
		if (_challengeData.state == ZUserChallengeData.State.CLOSE)
		{
            if (dayToOpen <= 0)
            {
				var id = ZChallengeHelper.GetChallengeId();
				OpenNewChallenge(id);
			}
		}
		else
		{
			if (dayToOpen > 0)
			{
				_challengeData.CloseChallenge();
				GetEventComp().NotifyProperty<ChallengeProps.State>();
			}
			else
			{
				if (checkSkipWeek)
				{
					var id = ZChallengeHelper.GetChallengeId();
					if (id != _challengeData.id)
					{
						OpenNewChallenge(id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets the record with the configured start moves and re-notifies state and steps; an
	/// already open map is rebuilt through ChallengeShowDialog without the waiting overlay.
	/// </summary>
	private void OpenNewChallenge(int id)
	{
		_challengeData.OpenNewChallenge(id, Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChStartMoves);

		GetEventComp().NotifyProperty<ChallengeProps.State>();
		GetEventComp().NotifyProperty<ChallengeProps.StepLeft>();

		UpdateRedMark();

		if (Singleton<ZUIManager>.Instance.FindDialogByName("Main_Weekly_Challenge_Dialog"))
		{
			GetEventComp().Send(GameEvents.ChallengeShowDialog.Create(ZChallengeChangePositionReason.INIT, false));
		}
	}

	/// <summary>
	/// The menu red mark shows for a new challenge that was never reset, or when the current node
	/// is a chest waiting to be opened.
	/// </summary>
	private void UpdateRedMark()
	{
		var isNewChallenge = _challengeData.isNew && _challengeData.resetTimes == 0;
		if (!isNewChallenge)
		{
			isNewChallenge = ZChallengeHelper.GetCurrentNode().type == ZChallengeNode.NodeType.GIFT_BOX;
		}
		ZMenuButtonManager.Instance.SetNotify(ZMenuButtonManager.MenuButtonId.WEEKLY_CHALLENGE, isNewChallenge);
	}

	/// <summary>
	/// The outcome depends on where node sits against the current position. Ahead of it, the player
	/// gets a tip or a dialog whose Go button retries with the current node; behind it, nothing
	/// happens; at it, a match or a chest dialog starts.
	/// </summary>
	private void TryOpenNode(ZChallengeNode node)
	{
		if (_eventRoomOpened)
		{
			return;
		}

		var challengeData = Singleton<FennoDorRuntime>.Instance.userData.challengeData;
		if (node.position > challengeData.position)
		{
			// With no steps left, tapping a future node shows only the out-of-moves tip.
			if (_challengeData.stepLeft > 0)
			{
				if (node.type == ZChallengeNode.NodeType.LEVEL)
				{
					ZCommonMessageImageDialog.Show()
						.SetTitle("TID_CODE_WEEKLY_CH_LEVEL_TITLE")
						.SetDesc("TID_CODE_WEEKLY_CH_LEVEL_DESC")
						.SetButtonText("TID_UI_GO")
						.SetImage("Icon/common/pic_go_m3")
						.SetDoneAction(() =>
						{
							TryOpenNode(ZChallengeHelper.GetCurrentNode());
						});
				}
				else if (node.type == ZChallengeNode.NodeType.GIFT_BOX)
				{
					ZCommonMessageImageDialog.Show()
						.SetTitle("TID_CODE_WEEKLY_CH_CHEST_TITLE")
						.SetDesc("TID_CODE_WEEKLY_CH_CHEST_DESC")
						.SetButtonText("TID_UI_GO")
						.SetImage("Icon/common/pic_go_m3")
						.SetDoneAction(() =>
						{
							TryOpenNode(ZChallengeHelper.GetCurrentNode());
						});
				}
			}
			else
			{
				Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create("TID_UI_WEEKLY_CHALLENGE_MOVES_LOSE_DESC"));
			}
		}
		else if (node.position < challengeData.position)
		{
		}
		else
		{
			if (node.type == ZChallengeNode.NodeType.LEVEL)
			{
				var stageEntry = ZTableManager.Instance.GetM3StageWeeklyByID(node.id);
				var level = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
				// A level at the current position needs both the stage's main-level requirement
				// and at least one step left before ChallengePrepare is sent with the chosen
				// layout index.
				if(level >= stageEntry.NeedM3MainLevel) {
					if (_challengeData.stepLeft > 0)
					{
						var m3Index = RandomM3Index(challengeData.id, node.id, 0);
						GetEventComp().Send(GameEvents.ChallengePrepare.Create(node.id, m3Index));
					}
					else
					{
						Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create("TID_UI_WEEKLY_CHALLENGE_MOVES_LOSE_DESC"));
					}
				} else {
					var str = Singleton<ZLocalizationManager>.Instance.Translate<int>("TID_CODE_NEED_M3_MAIN_LEVEL", stageEntry.NeedM3MainLevel);
					Singleton<ZEventManager>.Instance.Send(GameEvents.PromptShowTip.Create(str));
				}
			}
			else if (node.type == ZChallengeNode.NodeType.GIFT_BOX)
			{
				ZMainChestOpenDialog dialog = Singleton<ZUIManager>.Instance.PushDialog("Main_Chest_Open_Dialog", null) as ZMainChestOpenDialog;
				dialog.Init(ZChestType.CHALLENGE, node.id);
			}
		}
	}

	private int RandomM3Index(int id, int level, int reset)
	{
		// The seed combines challenge id, node id and reset count, e.g. id 3, node 12 and reset 0
		// give 3000 + 120 + 0 = 3120; re-seeding just before the draw ties the index to these
		// inputs rather than to earlier draws.
		var seed = id * 1000 + level * 10 + reset;

		_random.SetSeed(seed);

		return _random.Range(0, 9);
	}

    private void ResetChallenge()
    {
        // A reset is allowed once per challenge: with resetTimes already above 0 the request is
        // ignored. Otherwise the record is refilled with the start moves, and the map and start
        // dialog are refreshed.
        if(_challengeData.resetTimes > 0)
        {
            return;
        }

        _challengeData.ResetChallenge(Singleton<FennoDorRuntime>.Instance.GameConfig.WeeklyChStartMoves);

        GetEventComp().NotifyProperty<ChallengeProps.StepLeft>();
		GetEventComp().Send(GameEvents.ChallengePositionChanged.Create(ZChallengeChangePositionReason.RESET));
		
        Singleton<ZUIManager>.Instance.PushDialogIfNotExist("Main_Weekly_Challenge_Start_Dialog");
    }

	private void OnChallengeFinish(bool successed)
    {
		// Both finish paths, out of steps and chest 3, send the same share event.
		GetEventComp().Send(FennoDorEventBase<GameEvents.ShowChallengeShare>.Create());
	}
}
