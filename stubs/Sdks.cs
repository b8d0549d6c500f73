// Plain stand-in for the Chartboost and Xplode ad SDKs and the ProBuilder namespaces, written from the scripts' calls, not the real SDKs: nothing is shown, requests are logged, and Chartboost's are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }

		public static readonly CBLocation MainMenu = new CBLocation("MainMenu");
		public static readonly CBLocation LevelStart = new CBLocation("LevelStart");
		public static readonly CBLocation LevelComplete = new CBLocation("LevelComplete");
		public static readonly CBLocation GameOver = new CBLocation("GameOver");
		public static readonly CBLocation Quit = new CBLocation("Quit");
	}

	public static class CBExternal
	{
		// What was asked, in order: "init", "cache:MainMenu", "show:LevelStart" ...
		public static readonly List<string> Requests = new List<string>();
		public static void Clear() { Requests.Clear(); }

		static void Ask(string request) { Requests.Add(request); Debug.Log("Chartboost: " + request); }
		public static void init() { Ask("init"); }
		public static void cacheInterstitial(CBLocation location) { Ask("cache:" + location); }
		public static void showInterstitial(CBLocation location) { Ask("show:" + location); }
	}
}

namespace Iddiction
{
	public static class Xplode
	{
		// Logs the request; the error callback is never called.
		public static void Initialize(string appKey, Action<string> errorCallback) { Debug.Log("Xplode: initialize " + appKey); }
	}
}

// C# needs one type for a namespace to exist; the scripts only import these two.
namespace ProBuilder2.Common { internal class Placeholder { } }
namespace ProBuilder2.MeshOperations { internal class Placeholder { } }
