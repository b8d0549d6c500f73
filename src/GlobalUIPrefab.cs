/*
 * Owns the panels shared across scenes. Awake sets up GlobalUI, keeps this object through scene
 * loads, finds each panel by child name and hides them all. SetPanelActive records which panels
 * are open in m_activeScreens and acts only on a real change, so opening a panel that is already
 * open does not pass it new data. EnablePanel then maps the enum to its panel, switches it, and
 * hands the screen data to its MenuScreen only when turning it on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalUIPrefab : MonoBehaviour {

	public enum eGlobalScreens
	{
		SETTINGS,
		PAUSE,
		STORE,
		INFO,
		CONFIRM,
		BUSY,
		BABYGATE,
		NONE,
	}

	/// <summary>
	/// Panels currently open, in the order they were opened; a panel appears at most once.
	/// </summary>
	List<eGlobalScreens> m_activeScreens;

	Transform m_SettingsPanel;
	Transform m_PausePanel;
	Transform m_StorePanel;
	Transform m_ConfirmPanel;
	Transform m_InfoPanel;
	Transform m_BusyPanel;
	Transform m_BabyGate;

	public void Awake()
	{
		//hook into prefab
	
		GlobalUI.Instance.Init();
		DontDestroyOnLoad(gameObject);

		m_activeScreens = new List<eGlobalScreens>();
		//cache vars
		m_PausePanel = transform.Find ("PausePanel");
		m_SettingsPanel = transform.Find ("SettingsPanel");
		m_StorePanel = transform.Find ("StorePanel");
		m_ConfirmPanel = transform.Find ("ConfirmPanel");
		m_InfoPanel = transform.Find ("InfoPanel");
		m_BusyPanel = transform.Find ("BusyPanel");
		m_BabyGate = transform.Find ("BabyGate");

		// Every cached child must exist, since this dereferences each one.
		DisableAllScreens();
	}

	public void SetPanelActive(eGlobalScreens panel, bool active)
	{
		 // Callers with nothing to pass get an empty screenData.
		 SetPanelActive( panel,  active,  new MenuScreen.screenData());
	}

	public void SetPanelActive(eGlobalScreens panel, bool active, MenuScreen.screenData notify)
	{

		// Opening a panel that is already open, or closing one that is already closed, does
		// nothing, not even SetData.
		if(active == true && m_activeScreens.Contains(panel) == false)
		{
			m_activeScreens.Add(panel);
			EnablePanel(panel,notify);
		}
		else if(active == false && m_activeScreens.Contains(panel) == true)
		{
			m_activeScreens.Remove(panel);
			// The data is not used when turning a panel off.
			EnablePanel(panel,new MenuScreen.screenData(),false);
		}
	}

	private void EnablePanel(eGlobalScreens panel)
	{
		EnablePanel(panel, new MenuScreen.screenData());
	}

	private void EnablePanel(eGlobalScreens panel, MenuScreen.screenData del)
	{
		EnablePanel(panel, del, true);
	}

	private void EnablePanel(eGlobalScreens panel, MenuScreen.screenData del, bool on)
	{
		// NONE has no case here, so it switches no panel.
		switch(panel)
		{
		case eGlobalScreens.SETTINGS:
			m_SettingsPanel.gameObject.SetActive(on);
			if (on)
			{
				// Each panel must carry a MenuScreen component, or this throws.
				m_SettingsPanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.PAUSE:
			m_PausePanel.gameObject.SetActive(on);
			if (on)
			{
				m_PausePanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.STORE:
			m_StorePanel.gameObject.SetActive(on);
			if (on)
			{
				m_StorePanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.CONFIRM:
			m_ConfirmPanel.gameObject.SetActive(on);
			if (on)
			{
				m_ConfirmPanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.INFO:
			m_InfoPanel.gameObject.SetActive(on);
			if(on)
			{
				m_InfoPanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.BUSY:
			m_BusyPanel.gameObject.SetActive(on);
			if(on)
			{
				m_BusyPanel.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		case eGlobalScreens.BABYGATE:
			m_BabyGate.gameObject.SetActive(on);
			if(on)
			{
				m_BabyGate.gameObject.GetComponent<MenuScreen>().SetData(del);
			}
			break;
		}
	}

	private void DisableAllScreens()
	{
		m_SettingsPanel.gameObject.SetActive(false);
		m_PausePanel.gameObject.SetActive(false);
		m_StorePanel.gameObject.SetActive(false);
		m_ConfirmPanel.gameObject.SetActive(false);
		m_InfoPanel.gameObject.SetActive(false);
		m_BusyPanel.gameObject.SetActive(false);
		m_BabyGate.gameObject.SetActive(false);
	}
}
