/*
 * Wraps the Android Flurry agent through JNI behind a singleton. Init and Initialize pass Unity's
 * current activity and the app id to the agent's init and session-start calls, and Complete ends
 * the session with the same activity. The two logging methods call the agent's static class
 * directly, without an activity. They send either an event name alone or the name with one string
 * parameter.
 */
using UnityEngine;
using System;

public class Flurry : NUSingleton<Flurry>
{	
	private static void Flurry_Init( string appid )
	{
		AndroidJavaClass flurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			flurryClass.CallStatic ("init", activity, appid);
		}
	}
	
	private static void Flurry_Initialize( string appid )
	{
		AndroidJavaClass flurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			flurryClass.CallStatic ("onStartSession", activity, appid);
		}
	}
	
	private static void Flurry_Complete()
	{
		AndroidJavaClass flurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			flurryClass.CallStatic ("onEndSession", activity);
		}
	}
	
	private static void Flurry_LogEvent( string event_name )
	{
	    AndroidJavaClass flurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");

		// The AndroidJavaObject type argument makes the bridge expect an object return from
		// logEvent; it is not kept.
		flurryClass.CallStatic<AndroidJavaObject>("logEvent", event_name);
	}
	
	private static void Flurry_LogEventWithValue( string event_name, string value )
	{
	    AndroidJavaClass flurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");

		using (AndroidJavaObject hashMap =  new AndroidJavaObject("java.util.HashMap"))
		{
			// Looks up the raw JNI id of HashMap.put with its Object, Object signature so it can
			// be invoked through AndroidJNI.
			IntPtr put = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
			
			object[] args = new object[2];
			
			// The single map entry uses the event name as its key and the given value as its
			// value. For example, LogEventWithValue("level_end", "3") logs event level_end with
			// the parameter level_end = 3.
			using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", event_name))
				using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", value))
				{
						args[0] = k;
						args[1] = v;
						// put runs while both Java strings are still alive; once stored, the map
						// holds its own references to them.
						AndroidJNI.CallObjectMethod(hashMap.GetRawObject (), put, AndroidJNIHelper.CreateJNIArgArray(args));
				}
			
			// Logged inside the hashMap block so the map still exists when Flurry receives it.
			flurryClass.CallStatic<AndroidJavaObject>("logEvent", event_name, hashMap);
		}
	}
	
	public void Init( string appid )
	{
		Flurry_Init(appid);
	}
	
	/// <summary>
	/// Starts a Flurry session, separate from the agent setup that Init performs.
	/// </summary>
	public void Initialize( string appid )
	{
		Flurry_Initialize(appid);
	}
	
	public void LogEvent( string event_name )
	{
		Flurry_LogEvent(event_name);
	}
	
	public void LogEventWithValue( string event_name, string value )
	{
		Flurry_LogEventWithValue(event_name, value);
	}
	
	public void Complete()
	{
		Flurry_Complete();
	}
}
