// Plain stand-in for Unity's Android bridge, a device: nothing runs, every Java call is recorded in AndroidBridge.Calls; written from the scripts' calls, not the real JNI bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidBridge
	{
		public class Call
		{
			public string ClassName, Method;
			public object[] Args;
		}

		public static readonly List<Call> Calls = new List<Call>();
		static AndroidJavaObject s_Activity;
		// The one activity UnityPlayer.currentActivity hands out until the next Clear.
		public static AndroidJavaObject CurrentActivity { get { return s_Activity ?? (s_Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity")); } }

		static readonly Dictionary<IntPtr, object> s_Objects = new Dictionary<IntPtr, object>();
		static readonly Dictionary<object, IntPtr> s_Handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
		static long s_NextHandle = 1;

		public static void Clear() { Calls.Clear(); s_Objects.Clear(); s_Handles.Clear(); s_Activity = null; }

		internal static IntPtr HandleOf(object o)
		{
			if (o == null) return IntPtr.Zero;
			IntPtr h;
			if (!s_Handles.TryGetValue(o, out h)) { h = new IntPtr(s_NextHandle++); s_Handles[o] = h; s_Objects[h] = o; }
			return h;
		}

		internal static object Resolve(IntPtr h)
		{
			object o;
			return s_Objects.TryGetValue(h, out o) ? o : null;
		}

		internal static void Record(AndroidJavaObject target, string method, object[] args)
		{
			args = args ?? new object[0];
			Calls.Add(new Call { ClassName = target?.ClassName, Method = method, Args = args });
			if (target != null && target.ClassName == "java.util.HashMap" && method == "put" && args.Length == 2)
				target.Entries[AsString(args[0])] = AsString(args[1]);
		}

		// A java.lang.String object counts as the string it was made from.
		internal static string AsString(object o)
		{
			AndroidJavaObject j = o as AndroidJavaObject;
			if (j != null && j.ClassName == "java.lang.String" && j.ConstructorArgs.Length > 0) return j.ConstructorArgs[0]?.ToString();
			return o?.ToString();
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		public readonly string ClassName;
		public readonly object[] ConstructorArgs;
		// What a java.util.HashMap was given through put.
		public readonly Dictionary<string, string> Entries = new Dictionary<string, string>();
		AndroidJavaClass m_Class;

		public AndroidJavaObject(string className, params object[] args) { ClassName = className; ConstructorArgs = args ?? new object[0]; }

		public void CallStatic(string methodName, params object[] args) { AndroidBridge.Record(this, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { AndroidBridge.Record(this, methodName, args); return Result<T>(methodName); }
		public T GetStatic<T>(string fieldName) { AndroidBridge.Record(this, fieldName, null); return Result<T>(fieldName); }

		public IntPtr GetRawObject() { return AndroidBridge.HandleOf(this); }
		public IntPtr GetRawClass() { return AndroidBridge.HandleOf(this is AndroidJavaClass ? this : m_Class ?? (m_Class = new AndroidJavaClass(ClassName))); }
		/// <summary>
		/// Dispose releases nothing here, whereas Unity's AndroidJavaObject.Dispose frees the Java
		/// reference it holds.
		/// </summary>
		public void Dispose() { }

		// Object results are fresh plain objects (the activity excepted); anything else is its default (false, 0, null).
		static T Result<T>(string name)
		{
			if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
			return (T)(object)(name == "currentActivity" ? AndroidBridge.CurrentActivity : new AndroidJavaObject("java.lang.Object"));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Every argument, primitive or not, travels as a handle in l.
	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNIHelper
	{
		class MethodRef { public string Name; }

		/// <summary>
		/// This stub ignores the class handle and the signature and hands out a new ID for any
		/// name. Unity looks the method up in that Java class by name and signature.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return AndroidBridge.HandleOf(new MethodRef { Name = methodName });
		}

		internal static string MethodName(IntPtr methodID) { return (AndroidBridge.Resolve(methodID) as MethodRef)?.Name; }

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			jvalue[] r = new jvalue[args.Length];
			for (int i = 0; i < args.Length; i++) r[i].l = AndroidBridge.HandleOf(args[i]);
			return r;
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// No Java method runs here and the result is always zero. Unity invokes the method and
		/// returns a reference to its result.
		/// </summary>
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object[] a = new object[args.Length];
			for (int i = 0; i < args.Length; i++) a[i] = AndroidBridge.Resolve(args[i].l);
			AndroidBridge.Record(AndroidBridge.Resolve(obj) as AndroidJavaObject, AndroidJNIHelper.MethodName(methodID), a);
			return IntPtr.Zero;
		}
	}
}
