/*
 * Info popup whose body text comes from SetData. It plays sounds on enable and disable, and Close
 * asks the parent GlobalUIPrefab to turn the INFO panel off.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreen : MenuScreen
{
	GlobalUIPrefab m_globalUI;
	Transform m_text;
	
	public void Awake()
	{
		// The parent must carry GlobalUIPrefab, and the Text child must hold a Text component for
		// SetData.
		m_globalUI	= transform.parent.GetComponent<GlobalUIPrefab>();
		m_text		= transform.FindChild("Text");
	}


	public void OnEnable()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxMenuOpen");
	}

	public void OnDisable()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxMenuClose");
	}

	public void Close()
	{
		m_globalUI.SetPanelActive(GlobalUIPrefab.eGlobalScreens.INFO, false);
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
	}

	public override void SetData(MenuScreen.screenData data)
	{
		base.SetData(data);
		m_text.GetComponent<Text>().text = data.text;
	}
}
