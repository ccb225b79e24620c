/*
 * Shared state for weekly challenge path nodes: the node data, this node's position and the
 * player's position. Init sets all three, and UpdatePosition replaces the player position, which
 * subclasses compare with _nodeData.position.
 */
using UnityEngine;
using DG.Tweening;

public class ZWeeklyNodeBase : ZComponentBase
{
	protected const float ANIM_DELAY = 0.8f;
	protected const float ANIM_ADDON = 0.8f;
	protected ZChallengeNode _nodeData;

	protected bool _isCurrentNode;

	protected int _position;

	public ZChallengeNode nodeData
	{
		get
		{
			return _nodeData;
		}
	}

	public virtual void Init (int position, ZChallengeNode node)
	{

        _nodeData = node;
        _position = position;

		// Computed only in Init; UpdatePosition does not refresh it.
		_isCurrentNode = position == node.position;
	}

	public virtual void UpdatePosition (int position, ZChallengeChangePositionReason reason)
	{
		_position = position;
	}
}
