/*
 * Draws a gift box node on the weekly challenge path. UpdateNode compares a player position with
 * this node's position: before the node it shows the closed box, at the node the normal box, and
 * past it the opened box. The move bonus labels appear only up to the node and only when the
 * chest's StepNumber is positive. After GIFT_OPEN or LEVEL_FINISH, a move onto or just past this
 * node first draws the earlier state and then plays the unlock or clear animation after a delay.
 */
using UnityEngine;
using DG.Tweening;

public class ZWeeklyGiftBoxNode : ZWeeklyNodeBase
{
	public GameObject closeNode;
	public GameObject normalNode;
	public GameObject opened;
	public UnityEngine.UI.Text[] moveLabels;
	public GameObject[] moveNodes;

	public override void Init (int position, ZChallengeNode node)
	{
		base.Init (position, node);
		UpdateNode(position);
	}

	public override void UpdatePosition (int position, ZChallengeChangePositionReason reason)
	{
		base.UpdatePosition (position, reason);
		if (reason == ZChallengeChangePositionReason.GIFT_OPEN
		    || reason == ZChallengeChangePositionReason.LEVEL_FINISH)
		{
			// The player has just moved past this node, say from 5 to 6. The node is drawn in its
			// current state, then the clear animation plays after ANIM_DELAY.
			if (position == _nodeData.position+1)
			{
				UpdateNode (_nodeData.position);
                this.Delay(ANIM_DELAY, () =>
				{
					PlayAnimation("Main_weekly_challenge_node_clear", null);
				});
			}
			else if (position == _nodeData.position)
			{
				// The player has just arrived here. The node is drawn in the closed state of the
				// previous position, then the unlock animation plays after twice ANIM_DELAY.
				UpdateNode(position - 1);
                this.Delay(ANIM_DELAY * 2, () =>
				{
					PlayAnimation("Main_weekly_challenge_node_unlock", null);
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

	private void UpdateMoveNodes(bool show, int move)
	{
		foreach (var node in moveNodes)
		{
			node.SetActive(show);
		}

		foreach (var label in moveLabels)
		{
			label.text = move.ToString();
		}
	}

	private void UpdateNode(int p)
	{
		// All three states are hidden first so that exactly one is active afterwards.
		closeNode.SetActive(false);
		normalNode.SetActive(false);
		opened.SetActive(false);

		if (p < _nodeData.position)
		{
			closeNode.SetActive(true);
		}
		else if (p == nodeData.position)
		{
			normalNode.SetActive(true);
		}
		else
		{
			opened.SetActive(true);

		}


		if (p <= _nodeData.position)
		{
			// StepNumber comes from the weekly chest table, looked up by this node's id.
			var entry = ZTableManager.Instance.GetWeeklyChallengeChestByID(_nodeData.id);
			if (entry.StepNumber > 0)
			{
				UpdateMoveNodes(true, entry.StepNumber);
			}
			else
			{
				UpdateMoveNodes(false, 0);
			}
		}
		else
		{
			UpdateMoveNodes(false, 0);
		}
	}

	public void OnTapGiftBox()
	{
		GetEventComp().Send(GameEvents.ChallengeOpenNode.Create(_nodeData));
	}
}
