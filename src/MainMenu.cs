/*
 * Switches between menu screens. Awake collects the title, character and level screens in a list
 * indexed by eMenuScreens, hides them all and shows the title. SetActiveScreen shows the new
 * screen and hides the old one only when it has no Animator or bForce is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour 
{
	public enum eMenuScreens
	{
		TITLE,
		CHARACTERS,
		LEVELS,
		NONE
	};

	public Animator CameraAnim;

	private eMenuScreens				m_ActiveScreen = eMenuScreens.NONE;
	private List<Transform>				m_Screens = new List<Transform>();

	void Awake()
	{
		Globals.MuteMusic(Globals.g_muteMusic);

		// Inserting in enum order makes each index equal its enum value; NONE has no entry, so it
		// cannot be passed to SetActiveScreen.
		m_Screens.Insert( (int)eMenuScreens.TITLE, transform.Find("TitleScreen"));
		m_Screens.Insert( (int)eMenuScreens.CHARACTERS, transform.Find("CharacterSelect"));
		m_Screens.Insert((int)eMenuScreens.LEVELS, transform.Find("LevelSelect"));
		
		for ( int i = 0; i < m_Screens.Count; ++i )
		{
			m_Screens[i].gameObject.SetActive(false);
		}
		SetActiveScreen(eMenuScreens.TITLE);
	}

	public void SetActiveScreen(eMenuScreens screen)
	{
		SetActiveScreen(screen, false);
	}

	public void SetActiveScreen(eMenuScreens screen, bool bForce)
	{
		if ( m_ActiveScreen != eMenuScreens.NONE )
		{
			Animator anim = m_Screens[(int)m_ActiveScreen].GetComponent<Animator>();
			if ( anim == null || bForce )
			{
				m_Screens[(int)m_ActiveScreen].gameObject.SetActive(false);
			}
		}
		m_Screens[(int)screen].gameObject.SetActive(true);
		m_ActiveScreen = screen;
	}
}
