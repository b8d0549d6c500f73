/*
 * Bridges comScore analytics on Android through JNI. Awake passes the app context and the customer
 * and publisher values set on the component to the SDK. Each later pause or resume of the
 * application reports leaving or entering the foreground.
 */
using UnityEngine;

public class ComScore : MonoBehaviour
{
	/// <summary>
	/// Set on the component and read once, in Awake.
	/// </summary>
	public string customerC2, publisherSecret;
	
	// Awake is called only once during the lifetime of an application
	void Awake()
	{		
		Initialize(customerC2, publisherSecret);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// pauseStatus is true when the app is being paused and false when it resumes.
		if(pauseStatus)
		{
			ExitForeground();
		}
		else
		{	
			EnterForeground();
		}
	}
	
	/// <summary>
	/// Static, so callers need no component instance; each call makes a new Java class handle and
	/// fetches the current activity.
	/// </summary>
	public static void Initialize( string customerC2, string publisherSecret)
	{
		Debug.Log("Initializing ComScore Android Plugin");
	    AndroidJavaClass comscoreClass = new AndroidJavaClass("com.comscore.analytics.comScore");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The context is passed to the SDK first, then the two values from the component.
			comscoreClass.CallStatic ("setAppContext", activity);
			comscoreClass.CallStatic ("setCustomerC2", customerC2);
			comscoreClass.CallStatic ("setPublisherSecret", publisherSecret);
		}
	}
	
	public static void EnterForeground()
	{
	    AndroidJavaClass comscoreClass = new AndroidJavaClass("com.comscore.analytics.comScore");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			comscoreClass.CallStatic ("onEnterForeground");
		}
	}
	
	public static void ExitForeground()
	{
	    AndroidJavaClass comscoreClass = new AndroidJavaClass("com.comscore.analytics.comScore");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			comscoreClass.CallStatic ("onExitForeground");
		}
	}
}
