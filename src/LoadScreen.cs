using UnityEngine;

// The loading screen is it's own object because it load at runtime, and must be permanent 
// for the duration that it is onscreen.
public class LoadScreen : MonoBehaviour
{
	// Callback function definitions
	public delegate void LoadingScreenDestroyed();
	public delegate void LoadingScreenDisplayed();

	void Awake()
	{
		mAnim = GetComponent<Animator>();
	}

	// Start fade-out animation
	public void DestroyAndFadeOut()
	{
		mAnim.SetTrigger("Hide");
	}

	// Returns 1.0 If it's fully visible, or 0.1f if not.
	// This is very cheap way of doing it. Usually use hooks from the animcontroller to do
	// precise syncronisation
	public float GetVisibility()
	{
		// Without an animator the screen counts as fully visible, so callers never wait forever.
		if (mAnim == null)
			return 1.0f;

		return mAnim.GetCurrentAnimatorStateInfo(0).IsName("Loading Loop") ? 1.0f : 0.1f;

	}

	// Destroy thyself
	public void OnFadeOut()
	{
		// The whole object is removed, so any caller must drop its reference afterwards.
		Destroy(this.gameObject);
	}

	Animator mAnim;
	LoadingScreenDestroyed destroyCallback;
	LoadingScreenDisplayed displayCallback;
}
