/*
 * Plays the day or night transition from its start whenever the parent's Toggle changes. Start
 * needs that Toggle on the parent.
 */
using UnityEngine;

public class DayTimeToggle : MonoBehaviour {

	UnityEngine.UI.Toggle m_Toggle;
	Animator m_Anim;

	// Use this for initialization
	void Start () {
		m_Toggle = transform.parent.GetComponent<UnityEngine.UI.Toggle>();
		m_Anim = GetComponent<Animator>();

		m_Toggle.onValueChanged.AddListener(OnToggleChanged);
	}
	
	void OnToggleChanged(bool value)
	{
		if(value == true)
		{
			m_Anim.Play("DayNight To Day",0,0);
		}
		else
		{
			m_Anim.Play ("DayNight To Night",0,0);
		}
	}
}
