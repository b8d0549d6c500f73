/*
 * Shows up to four health pips, each with a lit image and a disabled backing image. SetMaxHealth
 * shows the background and backings for two, three or four slots. SetHealth plays HealthIn or
 * HealthOut on each pip whose state changes. The m_health flags remember which pips are lit, so
 * repeated calls with the same value play nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour 
{
	private Image m_healthPoint1;
	private Image m_healthPoint2;
	private Image m_healthPoint3;
	private Image m_healthPoint4;
	/// <summary>
	/// Lit state of each pip as of the last SetHealth call; all pips start unlit.
	/// </summary>
	bool	m_health1 = false;
	bool	m_health2 = false;
	bool	m_health3 = false;
	bool	m_health4 = false;
		
	void Awake()
	{
		m_healthPoint1  = transform.Find("Health1").GetComponent<Image>();
		m_healthPoint1.enabled = false;
		transform.Find("Health1_disabled").GetComponent<Image>().enabled = false;
		m_healthPoint2  = transform.Find("Health2").GetComponent<Image>();
		m_healthPoint2.enabled = false;
		transform.Find("Health2_disabled").GetComponent<Image>().enabled = false;
		m_healthPoint3  = transform.Find("Health3").GetComponent<Image>();
		m_healthPoint3.enabled = false;
		transform.Find("Health3_disabled").GetComponent<Image>().enabled = false;
		m_healthPoint4  = transform.Find("Health4").GetComponent<Image>();
		m_healthPoint4.enabled = false;
		transform.Find("Health4_disabled").GetComponent<Image>().enabled = false;
		// With every flag still false, this call plays no animation and leaves all flags false.
		SetHealth(0);
	}

	public void SetMaxHealth(int max)
	{
		// Only 2, 3 and 4 are handled; any other value changes nothing. Each case activates the
		// background for that count and shows the first max disabled backings.
		if ( max == 4 )
		{
			transform.Find("Background4").gameObject.SetActive(true);
			transform.Find("Health1_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health2_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health3_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health4_disabled").GetComponent<Image>().enabled = true;
		}
		else if ( max == 3 )
		{
			transform.Find("Background3").gameObject.SetActive(true);
			transform.Find("Health1_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health2_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health3_disabled").GetComponent<Image>().enabled = true;
		}
		else if ( max == 2 )
		{
			transform.Find("Background2").gameObject.SetActive(true);
			transform.Find("Health1_disabled").GetComponent<Image>().enabled = true;
			transform.Find("Health2_disabled").GetComponent<Image>().enabled = true;
		}		
	}
	
	public void SetHealth(int health)
	{
		// Pip n is lit when health is at least n. Going from 3 to 2 plays HealthOut on pip 3 only;
		// pips 1 and 2 stay lit without replaying HealthIn, and pip 4 is untouched.
		if ( health >= 1 )
		{
			m_healthPoint1.enabled = true;
			if ( !m_health1 )
			{
				m_healthPoint1.gameObject.GetComponent<Animator>().Play("HealthIn");
			}
			m_health1 = true;
		}
		else
		{
			// When a pip is lost, its image stays enabled; only the HealthOut state is played.
			if ( m_health1 )
			{
				m_healthPoint1.gameObject.GetComponent<Animator>().Play("HealthOut");
			}
			m_health1 = false;
		}

		if ( health >= 2 )
		{
			m_healthPoint2.enabled = true;
			if ( !m_health2 )
			{
				m_healthPoint2.gameObject.GetComponent<Animator>().Play("HealthIn");
			}
			m_health2 = true;
		}
		else
		{
			if ( m_health2 )
			{
				m_healthPoint2.gameObject.GetComponent<Animator>().Play("HealthOut");
			}
			m_health2 = false;
		}

		if ( health >= 3 )
		{
			m_healthPoint3.enabled = true;
			if ( !m_health3 )
			{
				m_healthPoint3.gameObject.GetComponent<Animator>().Play("HealthIn");
			}
			m_health3 = true;
		}
		else
		{
			if ( m_health3 )
			{
				m_healthPoint3.gameObject.GetComponent<Animator>().Play("HealthOut");
			}
			m_health3 = false;
		}

		if ( health >= 4 )
		{
			m_healthPoint4.enabled = true;
			if ( !m_health4 )
			{
				m_healthPoint4.gameObject.GetComponent<Animator>().Play("HealthIn");
			}
			m_health4 = true;
		}
		else
		{
			if ( m_health4 )
			{
				m_healthPoint4.gameObject.GetComponent<Animator>().Play("HealthOut");
			}
			m_health4 = false;
		}
	}
}
