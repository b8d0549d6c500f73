using UnityEngine;

/// <summary>
/// Fades the sprite's alpha up to full or down to zero. Callbacks fire once the fade to full is
/// done, or when the fade to zero ends and the object is disabled.
/// </summary>
public class FadeUI : MonoBehaviour {

	public delegate void FadedOutDelegate();

	public float fadeOutSpeed = 5.0f;
	public float fadeInSpeed = 0.5f;

	public FadedOutDelegate callback;

	UI2DSprite fade;
	enum ScreenState
	{
		Normal,
		FadingOutMenu,
		FadedOutMenu,
		FadingInMenu,
	}
	ScreenState state = ScreenState.Normal;
	Color fadeColor = Color.white;


	public bool IsFading
	{
		get
		{
			if(state == ScreenState.FadingOutMenu || state == ScreenState.FadingInMenu)
			{
				return true;
			}
			return false;
		}

	}

	public void StartFade(bool fadeToBlack, FadedOutDelegate newCallback)
	{
		// The sprite and its starting color are looked up on the first call, which may come before
		// Start runs.
		if(fade == null)
		{
			fade = GetComponent<UI2DSprite>();
			fadeColor = fade.color;	
		}

		// Callbacks are added with +=, so ones from earlier calls still waiting fire together with
		// this one.
		callback += newCallback;
		if(fadeToBlack)
		{
			state = ScreenState.FadingOutMenu;
		}
		else
		{
			// A fade to clear always starts from full alpha.
			fadeColor.a = 1.0f;
			fade.color = fadeColor;
			state = ScreenState.FadingInMenu;
		}
	}

	void Update()
	{
		switch(state)
		{
			case ScreenState.FadingOutMenu:
				// At speed 5 a fade to full takes about 0.2 seconds from zero alpha.
				fadeColor.a += Time.deltaTime * fadeOutSpeed;
				if(fadeColor.a >= 1.0f)
				{
					fadeColor.a = 1.0f;
					state = ScreenState.FadedOutMenu;
				}
				fade.color = fadeColor;
				break;
			case ScreenState.FadingInMenu:

				fadeColor.a -= Time.deltaTime * fadeInSpeed;
				if(fadeColor.a <= 0.0f)
				{
					fadeColor.a = 0.0f;
					state = ScreenState.Normal;
					if(callback != null)
					{
						FadedOutDelegate done = callback;
						callback = null;
						done();
					}

					//we're done, so disable fader
					gameObject.SetActive(false);
				}
				fade.color = fadeColor;
				break;
			// Stays fully faded, firing the callback on the next frame after the fade ends. A
			// callback added later fires on the frame after it is added. The field is cleared before
			// the call, so a fade the callback starts keeps its own callback.
			case ScreenState.FadedOutMenu:
				if(callback != null)
				{
					FadedOutDelegate done = callback;
					callback = null;
					done();
				}
				break;
			default:
				break;
		}
	}
}
