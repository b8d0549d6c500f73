using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Swipe area of the select screens. A horizontal drag of more than 5 pixels calls OnDragLeft or
/// OnDragRight; two clicks within DOUBLE_CLICK_TIME real seconds call OnDoubleClick.
/// </summary>
public class SwipeAndClick : MonoBehaviour
{
	public delegate void SwipeEvent();

	public SwipeEvent OnDoubleClick;
	public SwipeEvent OnDragLeft;
	public SwipeEvent OnDragRight;

	const float DOUBLE_CLICK_TIME = 0.4f;

	private Vector2 mBeginDragPos = Vector2.zero;
	/// <summary>
	/// Time of the first click of a pair, or -1 when none is waiting.
	/// </summary>
	private float m_fLastClickTime = -1.0f;

	public void OnBeginDrag(BaseEventData data)
	{
		PointerEventData dataP = (PointerEventData)data;
		mBeginDragPos = dataP.position;
	}

	public void OnEndDrag(BaseEventData data)
	{
		PointerEventData dataP = (PointerEventData)data;

		// Start minus end, so a positive xx means the finger moved left.
		float xx = mBeginDragPos.x - dataP.position.x;
		float yy = mBeginDragPos.y - dataP.position.y;

		if (Mathf.Abs(xx) > Mathf.Abs(yy))
		{
			if (xx > 5)
			{
				if (OnDragLeft != null)
				{
					OnDragLeft();
				}
			}
			else if (xx < -5)
			{
				if (OnDragRight != null)
				{
					OnDragRight();
				}
			}
		}
	}

	public void OnClick(BaseEventData data)
	{
		float now = Time.realtimeSinceStartup;

		if (m_fLastClickTime >= 0.0f && now - m_fLastClickTime <= DOUBLE_CLICK_TIME)
		{
			// A third click starts a new pair.
			m_fLastClickTime = -1.0f;
			if (OnDoubleClick != null)
			{
				OnDoubleClick();
			}
		}
		else
		{
			m_fLastClickTime = now;
		}
	}
}
