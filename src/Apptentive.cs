/*
 * Starts the Apptentive Android SDK and sends engagement events to it over JNI. Both bridge
 * methods look up Unity's current activity, because each SDK call takes it, and the public static
 * methods only delegate to them.
 */
using UnityEngine;

public class Apptentive : NUSingletonMonoBehaviour<Apptentive>
{	
	private static void Apptentive_Initialize( string app_api_key )
	{
		AndroidJavaClass apptentiveClass = new AndroidJavaClass("com.apptentive.android.sdk.Apptentive");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			apptentiveClass.CallStatic ("onStart", activity);
		}
	}
	
	private static void Apptentive_Engage( string event_name )
	{
		AndroidJavaClass apptentiveClass = new AndroidJavaClass("com.apptentive.android.sdk.Apptentive");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			// The bool type argument makes the bridge expect a Java boolean return, which is not
			// used here.
			apptentiveClass.CallStatic<bool>("engage", activity, event_name);
		}
	}
	
	public static void Initialize( string appid )
	{
		Apptentive_Initialize(appid);
	}
	
	public static void Engage( string event_name )
	{
		Apptentive_Engage(event_name);
	}
}
