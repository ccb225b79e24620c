/*
 * Draws a level node on the weekly challenge path. Init writes the node id into every level label
 * and draws the state for the player position. In that state, positions before the node show
 * disableNode, the node's own position shows currentNode, and later positions show enableNode. For
 * the current node, CheckOpenLv shows a required main level when the player's level is below it.
 * On GIFT_OPEN or LEVEL_FINISH, an arrival or a just-passed position first draws the earlier
 * state, then runs the unlock or clear animation and checks the level again once it ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ZWeeklyLevelNode : ZWeeklyNodeBase
{
	public Text[] levelLabels;
	public GameObject enableNode;
	public GameObject disableNode;
	public GameObject currentNode;

    // 解锁关卡等级显示
    public GameObject levelLimitNode;
    public Text levelLimitLabel;


    public override void Init (int position, ZChallengeNode node)
	{
        base.Init(position, node);

        // 刷新关卡ID显示
		foreach (var label in levelLabels)
		{
			// The labels show the node id, not the position on the path.
			label.text = node.id.ToString();
		}

		UpdateNode (_position);
	}

	private void UpdateNode(int p)
	{
        // 初始化显示
        enableNode.SetActive(false);
        disableNode.SetActive(false);
        currentNode.SetActive(false);
        // Everything is hidden first, including the level limit, so only the branch below decides
        // what is visible.
        levelLimitNode.SetActive(false);

        // 关卡已经过的状态
		if (p < _nodeData.position)
		{
			disableNode.SetActive(true);
		}
        // 关卡正在进行的状态
		else if (p == nodeData.position)
		{
			currentNode.SetActive(true);
            // 检查开启的等级
            CheckOpenLv();

        }
        // 关卡还未开启的状态
        else
		{
			enableNode.SetActive(true);
		}
	}


    private void CheckOpenLv()
    {
        int currLv = Singleton<FennoDorRuntime>.Instance.userData.GetLevel();
        // The required level is NeedM3MainLevel from the weekly stage table for this node id. The
        // label appears only when the player's level is below it.
        int targetLv = ZTableManager.Instance.GetM3StageWeeklyByID(_nodeData.id).NeedM3MainLevel;
        if (currLv < targetLv)
        {
            levelLimitNode.SetActive(true);
            ZLocalizeLabel.SetText(levelLimitLabel, "TID_CODE_LEVEL", targetLv);
        }
        else
        {
            levelLimitNode.SetActive(false);
        }
    }

	public override void UpdatePosition (int position, ZChallengeChangePositionReason reason)
	{
		base.UpdatePosition (position, reason);

		if (reason == ZChallengeChangePositionReason.GIFT_OPEN
			|| reason == ZChallengeChangePositionReason.LEVEL_FINISH)
		{
			if (position == _nodeData.position+1)
			{
				UpdateNode (_nodeData.position);
                this.Delay(ANIM_DELAY, () =>
				{
					PlayAnimation("Main_weekly_challenge_node_clear", () => { CheckOpenLv(); });
				});
			}
			else if (position == _nodeData.position)
			{
				// Drawing position - 1 shows the passed state without the level limit; the limit
				// is checked only after the unlock animation ends.
				UpdateNode(position - 1);
                this.Delay(ANIM_DELAY * 2, () =>
				{
					PlayAnimation("Main_weekly_challenge_node_unlock", () => { CheckOpenLv(); });
				});
			}
			else
			{
				UpdateNode(_position);
			}
		}
		else
		{
			UpdateNode(_position);
		}
	}

	public void OnTapLevel()
	{
		GetEventComp().Send(GameEvents.ChallengeOpenNode.Create(_nodeData));
	}
}
