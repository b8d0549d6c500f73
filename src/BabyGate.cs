using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Parental gate. It asks for a two-finger swipe in a random direction, reports true or false
/// through m_resultDelegate, and then hides itself.
/// </summary>
public class BabyGate : MenuScreen 
{
	private Transform 	m_text;
	/// <summary>
	/// Number of drags in progress: 0 none, 1 one finger, 2 two fingers.
	/// </summary>
	private int			m_currentTouch;
	private int			m_Touch1Id;
	private Vector2 	mBeginDragPos = Vector2.zero;
	private eDir		m_Touch1Dir   = eDir.NONE;
	private Vector2 	mBeginDragPos2 = Vector2.zero;
	private eDir		m_Touch2Dir   = eDir.NONE;
	private eDir 		m_targetDir   = eDir.NONE;
	
	// enums 
	private enum eDir
	{
		LEFT,
		RIGHT,
		UP,
		DOWN,
		NONE,
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		m_text = transform.Find("Text");
	}
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name="data">Data.</param>
	public override void SetData( screenData data )
	{
		base.SetData( data );
		
		// choose random direction
		int r = Random.Range(0,4);
		
		if (r == 0) {
			m_targetDir = eDir.LEFT;
			m_text.GetComponent<Text>().text = "Swipe LEFT with TWO fingers to proceed.";
		} else if (r == 1) {
			m_targetDir = eDir.RIGHT;
			m_text.GetComponent<Text>().text = "Swipe RIGHT with TWO fingers to proceed.";
		} else if (r == 2) {
			m_targetDir = eDir.UP;
			m_text.GetComponent<Text>().text = "Swipe UP with TWO fingers to proceed.";
		} else if (r == 3) {
			m_targetDir = eDir.DOWN;
			m_text.GetComponent<Text>().text = "Swipe DOWN with TWO fingers to proceed.";
		}
	}
	
	/// <summary>
	/// Raises the drag event.
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnBeginDrag(BaseEventData data)
	{
		Debug.Log("Begin: "+data);
		
		PointerEventData dataP = (PointerEventData)data;
		// The first drag fills slot 1 and any later one fills slot 2. A further finger overwrites
		// slot 2's start.
		if (m_currentTouch == 0) {
			mBeginDragPos = dataP.position;
			m_Touch1Id = dataP.pointerId;
			m_currentTouch = 1;
		} else {
			mBeginDragPos2 = dataP.position;
			m_currentTouch = 2;
		}
	}
	
	/// <summary>
	/// Raises the end drag event.
	/// </summary>
	/// <param name="data">Data.</param>
	public void OnEndDrag(BaseEventData data)
	{
		Debug.Log("End: "+data);
		
		PointerEventData dataP = (PointerEventData)data;
		float xx = 0, yy = 0;
					         
		// The delta is start minus end, measured from the lifting finger's own start, so a
		// positive xx means the finger moved left and a positive yy means it moved down.
		if (dataP.pointerId == m_Touch1Id) {
			xx = mBeginDragPos.x - dataP.position.x;
			yy = mBeginDragPos.y - dataP.position.y;
		} else {
			xx = mBeginDragPos2.x - dataP.position.x;
			yy = mBeginDragPos2.y - dataP.position.y;
		}
		
        // The larger axis wins. A move of 5 pixels or less on it leaves the direction as it was.
        if(Mathf.Abs(xx) > Mathf.Abs(yy)) // swipe horizontal
        {
            if(xx > 5) // left
			{
				if (m_currentTouch == 1) {
					m_Touch1Dir = eDir.LEFT;
				} else {
					m_Touch2Dir = eDir.LEFT;
				}
			}
            else if(xx < -5) // right
			{
				if (m_currentTouch == 1) {
					m_Touch1Dir = eDir.RIGHT;
				} else {
					m_Touch2Dir = eDir.RIGHT;
				}
			}
        }
        else // swipe vertical
        {
            if(yy > 5) // down
			{
				if (m_currentTouch == 1) {
					m_Touch1Dir = eDir.DOWN;
				} else {
					m_Touch2Dir = eDir.DOWN;
				}
			}
            else if(yy < -5) // up
			{
				if (m_currentTouch == 1) {
					m_Touch1Dir = eDir.UP;
				} else {
					m_Touch2Dir = eDir.UP;
				}
			}
        }	
		
		// With two drags active, the first end only drops the count to 1. The second end checks
		// the gesture and resets the count to 0.
		if (m_currentTouch == 2) {
			m_currentTouch = 1;
		} else {
			CheckSuccess();
			m_currentTouch = 0;
		}
	}
	
	
	/// <summary>
	/// Checks the success.
	/// </summary>
	public void CheckSuccess()
	{
		// Both slots must match the target. NONE never matches once SetData has picked a
		// direction, so a one-finger or too-short swipe fails.
		if ( m_Touch1Dir == m_Touch2Dir && m_Touch1Dir == m_targetDir)
		{
			if (m_resultDelegate != null)
			{
				m_resultDelegate(true);
			}
		}
		else
		{
			if (m_resultDelegate != null)
			{
				m_resultDelegate(false);
			}
		}
		
		m_Touch1Dir   = eDir.NONE;
		m_Touch2Dir   = eDir.NONE;
		
		NUSingletonMonoBehaviour<GlobalUI>.Instance.HideBabyGate();
		
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
	}
	
	// raises the click event
	public void OnClick(BaseEventData data)
	{
		// A tap with no drag in progress counts as a failed attempt and closes the gate.
		if (m_currentTouch == 0 ) {
            Debug.Log("OnClick");

            if (m_resultDelegate != null)
            {
                m_resultDelegate(false);
            }
	
		    NUSingletonMonoBehaviour<GlobalUI>.Instance.HideBabyGate();
		
			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
		}
	}
}
