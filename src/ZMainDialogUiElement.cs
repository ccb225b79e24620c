/*
 * Slides a main-screen UI element out of view and back along one screen edge. Awake picks a helper
 * for the configured edge; the helper records the element's local position at that moment as its
 * resting place and computes an off-screen target 500 units away. Visual moves try the named
 * animation first and fall back to a half-second tween when the name is missing or the animation
 * does not play, while immediate moves set the position directly; both paths record whether the
 * element is out.
 */
using DG.Tweening;
using UnityEngine;

public class ZMainDialogUiElement : ZComponentBase
{
	public enum Position
	{
		top,
		bottom,
		left,
		right
	}

	/// <summary>
	/// Holds the resting position and the element itself; subclasses only supply the off-screen
	/// target.
	/// </summary>
	private abstract class PositionHelperBase
	{
		public const float DURATION = 0.5f;

		protected const float POSITION_DELTA = 500f;

		protected readonly Vector3 m_originalLocalPosition;

		protected readonly Transform m_transform;

		protected readonly ZMainDialogUiElement m_uiElement;

		protected abstract Vector3 targetLocalPosition { get; }

		protected string visibleAnimationName => m_uiElement.visibleAnimationName;

		protected string invisibleAnimationName => m_uiElement.invisibleAnimationName;

		protected PositionHelperBase(Transform transform)
		{
			// Captured once here, so the resting place is wherever the transform sits when Awake
			// runs, and later position changes are not picked up.
			m_originalLocalPosition = transform.localPosition;
			m_transform = transform;
			m_uiElement = transform.GetComponent<ZMainDialogUiElement>();
		}

		public void goOutImmediately()
		{
			m_transform.localPosition = targetLocalPosition;
		}

		public void comeInImmediately()
		{
			m_transform.localPosition = m_originalLocalPosition;
		}

		public void goOutWithTween()
		{
			// Killing tweens on the transform first stops a previous move from fighting this one.
			DOTween.Kill(m_transform);
			// InCubic starts slow and speeds up while leaving; the way back uses OutCubic to slow
			// down into place.
			m_transform.DOLocalMove(targetLocalPosition, 0.5f).SetEase(Ease.InCubic);
		}

		public void comeInWithTween()
		{
			DOTween.Kill(m_transform);
			m_transform.DOLocalMove(m_originalLocalPosition, 0.5f).SetEase(Ease.OutCubic);
		}

		public bool goOutWithAnimation()
		{
			// Returning false makes the caller tween instead, as does a false return from
			// PlayObjectAnimation.
			if (invisibleAnimationName == null)
			{
				return false;
			}
			return m_uiElement.PlayObjectAnimation(m_transform.gameObject, invisibleAnimationName, null);
		}

		public bool comeInWithAnimation()
		{
			if (visibleAnimationName == null)
			{
				return false;
			}
			return m_uiElement.PlayObjectAnimation(m_transform.gameObject, visibleAnimationName, null);
		}
	}

	private class TopHelper : PositionHelperBase
	{
		protected override Vector3 targetLocalPosition
		{
			get
			{
				// E.g. a top element resting at y 200 moves to y 700.
				return new Vector3(m_originalLocalPosition.x, m_originalLocalPosition.y + POSITION_DELTA, m_originalLocalPosition.z);
			}
		}

		public TopHelper(Transform transform)
			: base(transform)
		{
		}
	}

	private class BottomHelper : PositionHelperBase
	{
		protected override Vector3 targetLocalPosition
		{
			get
			{
				return new Vector3(m_originalLocalPosition.x, m_originalLocalPosition.y - POSITION_DELTA, m_originalLocalPosition.z);
			}
		}

		public BottomHelper(Transform transform)
			: base(transform)
		{
		}
	}

	private class LeftHelper : PositionHelperBase
	{
		protected override Vector3 targetLocalPosition
		{
			get
			{
				return new Vector3(m_originalLocalPosition.x - POSITION_DELTA, m_originalLocalPosition.y, m_originalLocalPosition.z);
			}
		}

		public LeftHelper(Transform transform)
			: base(transform)
		{
		}
	}

	private class RightHelper : PositionHelperBase
	{
		protected override Vector3 targetLocalPosition
		{
			get
			{
				return new Vector3(m_originalLocalPosition.x + POSITION_DELTA, m_originalLocalPosition.y, m_originalLocalPosition.z);
			}
		}

		public RightHelper(Transform transform)
			: base(transform)
		{
		}
	}

	public Position uiPosition;

	public string visibleAnimationName;

	public string invisibleAnimationName;

	private PositionHelperBase m_positionHelper;

	private bool m_moved;

	public bool moved => m_moved;

	/// <summary>
	/// Equals the helpers' tween length of 0.5 seconds.
	/// </summary>
	public float duration => 0.5f;

	private void Awake()
	{
		switch (uiPosition)
		{
		case Position.top:
			m_positionHelper = new TopHelper(base.transform);
			break;
		case Position.bottom:
			m_positionHelper = new BottomHelper(base.transform);
			break;
		case Position.left:
			m_positionHelper = new LeftHelper(base.transform);
			break;
		case Position.right:
			m_positionHelper = new RightHelper(base.transform);
			break;
		// Any value outside the four edges leaves no helper, so the act methods only update moved.
		default:
			m_positionHelper = null;
			break;
		}
	}

	private void OnDestroy()
	{
		DOTween.Kill(base.transform);
	}

	public void actImmediately(bool visible)
	{
		if (visible)
		{
			comeInImmediately();
		}
		else
		{
			goOutImmediately();
		}
		// Set even when no helper exists, so moved reflects the request rather than the actual
		// position.
		m_moved = !visible;
	}

	public void actVisually(bool visible)
	{
		if (visible)
		{
			comeInVisually();
		}
		else
		{
			goOutVisually();
		}
		m_moved = !visible;
	}

	private void goOutImmediately()
	{
		if (m_positionHelper != null)
		{
			m_positionHelper.goOutImmediately();
		}
	}

	private void comeInImmediately()
	{
		if (m_positionHelper != null)
		{
			m_positionHelper.comeInImmediately();
		}
	}

	private void goOutVisually()
	{
		if (m_positionHelper != null && !m_positionHelper.goOutWithAnimation())
		{
			m_positionHelper.goOutWithTween();
		}
	}

	private void comeInVisually()
	{
		if (m_positionHelper != null && !m_positionHelper.comeInWithAnimation())
		{
			m_positionHelper.comeInWithTween();
		}
	}
}
