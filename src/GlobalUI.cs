/*
 * Forwards show and hide requests for the store, pause, settings, busy, confirm and baby-gate
 * panels to the GlobalUIPrefab that Init finds. Until Init has found one, every call returns
 * without effect. Each parameterless overload shows its panel.
 */
using UnityEngine;

public class GlobalUI : NUSingletonMonoBehaviour <GlobalUI>
{
	GlobalUIPrefab m_globalUIPrefab = null;

	public void Init()
	{
		m_globalUIPrefab = FindObjectOfType<GlobalUIPrefab>();
	}    

	public void ShowStore()
	{
		ShowStore(true);
	}

	public void ShowStore(bool on)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.STORE, on);
	}

	public void ShowPause()
	{
		ShowPause(true);
	}

	/// <summary>
	/// Sets the time scale and mutes looping sounds through Globals before the panel changes, so
	/// closing the pause panel also resumes the game.
	/// </summary>
	public void ShowPause(bool on)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		//only pause when actual pause screen enabled
		Globals.Pause(on);
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.PAUSE, on);
	}

	public void ShowSettings()
	{
		ShowSettings(true);
	}

	public void ShowSettings(bool on)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.SETTINGS, on);
	}

	public void ShowBusy()
	{
		ShowBusy(true);
	}

	public void ShowBusy(bool on)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.BUSY, on);
	}

	/// <summary>
	/// The prompt text is written into the given screenData before it goes to the panel.
	/// </summary>
	public void ShowConfirm(string text, MenuScreen.screenData notify)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		notify.text = text;
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.CONFIRM, true, notify);
	}

	public void HideConfirm()
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.CONFIRM, false);
	}

	public void ShowBabyGate(string text, MenuScreen.screenData notify)
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.BABYGATE, true, notify);
	}

	public void HideBabyGate()
	{
		if (!m_globalUIPrefab)
		{
			return;
		}
		m_globalUIPrefab.SetPanelActive(GlobalUIPrefab.eGlobalScreens.BABYGATE, false);
	}
}
