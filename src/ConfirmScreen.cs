/*
 * A yes/no dialog. SetData shows the prompt text, and either button reports its answer through the
 * result delegate kept by the base screen, then asks GlobalUI to hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmScreen : MenuScreen {

	Transform m_text;

	public void Awake()
	{
		//cache transforms
		m_text = transform.Find("Text");
	}

	public void OnEnable()
	{
		// Normalized time 1.0 starts at the clip's end, so the panel appears already open.
		GetComponent<Animator>().Play("ConfirmOpen",0,1.0f);
		SoundManager.Instance.Play("Audio/UI/sfxMenuOpen");
	}

	public void OnDisable()
	{
		SoundManager.Instance.Play("Audio/UI/sfxMenuClose");
	}

	public override void SetData(MenuScreen.screenData data)
	{
		base.SetData(data);

		//set text
		m_text.GetComponent<Text>().text = data.text;
	}

	public void NoButtonPressed()
	{
		if(m_resultDelegate != null)
		{
			m_resultDelegate(false);
		}
		GlobalUI.Instance.HideConfirm();
		SoundManager.Instance.Play("Audio/UI/ButtonClick");
	}

	public void YesButtonPressed()
	{
		if(m_resultDelegate != null)
		{
			m_resultDelegate(true);
		}
		GlobalUI.Instance.HideConfirm();
		SoundManager.Instance.Play("Audio/UI/ButtonClick");
	}
}
