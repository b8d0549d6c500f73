// Plain stand-in for the Unity engine's core (objects, life cycle, frames, scenes, assets, input, prefs), written from
// the scripts' calls so that they run under .NET; it is not the real engine. The host builds the scenes and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}
	public enum KeyCode { None, Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, B, C, D, L, R, S }
	public struct Touch { public int fingerId { get; set; } public Vector2 position { get; set; } }
	public class YieldInstruction {}
	public class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction {}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner; internal IEnumerator m_routine;
		internal object m_wait; internal float m_resumeAt; internal int m_frame; internal bool m_done;
	}

	public class Object
	{
		string m_name;
		internal bool m_destroyed;
		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object x ? this == x : (o == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			// Any argument that is not a GameObject makes this cast throw. Unity's Instantiate
			// also clones a component passed to it and returns the matching component on the copy.
			return Engine.Clone((GameObject)original);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = ((GameObject)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// When the queue is drained at the end of the frame, only GameObjects are acted on, so a
		/// component passed here stays attached and keeps running. Unity's Destroy removes just
		/// that component.
		/// </summary>
		public static void Destroy(Object o) { if (o) Engine.s_destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if (go) go.transform.root.gameObject.m_keep = true;
		}
		public static T FindObjectOfType<T>() where T : class { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_asset, m_keep;
		Transform m_transform;
		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when a script sets a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_asset = Engine.s_assetMode > 0;
			if (!m_asset) Engine.s_objects.Add(this);
			if (Engine.s_suspend > 0 && !m_asset) Engine.s_pending.Add(this);
			m_transform = (Transform)Attach(new Transform());
		}
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_asset && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (value == m_activeSelf) return;
			bool wasActive = activeInHierarchy;
			if (!value) Engine.SetLive(this, false);
			m_activeSelf = value;
			if (value && !wasActive && activeInHierarchy)
			{
				if (Engine.s_suspend > 0) Engine.s_pending.Add(this);
				else Engine.WakeTree(this);
			}
		}

		Component Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}
		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (Engine.s_suspend > 0) { if (!m_asset) Engine.s_pending.Add(this); }
			else if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { foreach (Component c in m_components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in m_components) if (c is T t) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() { T[] all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
		public T[] GetComponentsInChildren<T>()
		{
			List<T> l = new List<T>();
			Collect(this, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> l)
		{
			if (!go.m_activeSelf) return;
			foreach (Component c in go.m_components) if (c is T t) l.Add(t);
			foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.gameObject, l);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
				if (!c.m_destroyed) Engine.Call(c, methodName, value, -1);
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in Engine.s_objects.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (parts.Length > 1 && go.m_transform.parent != null)) continue;
				Transform t = rest.Length == 0 ? go.m_transform : go.m_transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_started, m_live;
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && m_gameObject.activeInHierarchy) Engine.SetLive(this, value);
			}
		}
		internal override bool IsEnabled { get { return m_enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.s_invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value, -1));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = this, m_routine = routine };
			Engine.s_coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine co in Engine.s_coroutines) if (co.m_owner == this) co.m_done = true; }
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public void SetParent(Transform value) { SetParent(value, true); }
		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
			// Only world position and rotation are restored after reparenting, and localScale is
			// left unchanged. Unity with worldPositionStays also adjusts the local scale to keep
			// the world size as far as it can.
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.m_children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((m_parent == null ? p : m_parent.InverseTransformPoint(p)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			Vector3 dir = target - position;
			if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}

	public static class Time
	{
		internal static float s_delta, s_unscaled;
		internal static bool s_inFixed;
		/// <summary>
		/// Every frame here has the same length, FrameTime times timeScale, for example 0.02 at a
		/// scale of 1 or 0.01 at 0.5, instead of the measured frame time Unity reports. Inside
		/// FixedUpdate this gives fixedDeltaTime, as Unity does.
		/// </summary>
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaled; } }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, writable fields here. In Unity they are read-only and follow the actual
		/// window or device resolution.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input
	{
		static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_prev = new HashSet<KeyCode>();
		static bool s_mouse;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_prev.Contains(key) && !s_keys.Contains(key); }
		/// <summary>
		/// Only button 0 can ever read as down, and any other button number gives false. Unity also
		/// reports the secondary and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_mouse; }
		// Set by the host, as the device would: key and button state, and touches.
		public static void SetKey(KeyCode key, bool down) { if (down) s_keys.Add(key); else s_keys.Remove(key); }
		public static void SetMouseButton(bool down) { s_mouse = down; }
		internal static void EndFrame() { s_prev = new HashSet<KeyCode>(s_keys); }
		internal static void Reset() { s_keys.Clear(); s_prev.Clear(); s_mouse = false; touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.s_loads.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Engine.s_loads.Add(new KeyValuePair<string, bool>(name, true)); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		public static Object Load(string path)
		{
			if (s_cache.TryGetValue(path, out Object found)) return found;
			Engine.s_assetMode++;
			Engine.s_suspend++;
			try { found = Engine.AssetLoader == null ? null : Engine.AssetLoader(path); }
			finally { Engine.s_assetMode--; Engine.EndSuspend(); }
			s_cache[path] = found;
			return found;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this in-memory dictionary, so nothing reaches disk and Engine.Reset
		/// wipes them. Unity keeps player prefs between runs of the application.
		/// </summary>
		static Dictionary<string, object> s_prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T fallback) { return s_prefs.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_prefs[key] = value; }
		public static void SetFloat(string key, float value) { s_prefs[key] = value; }
		public static void SetString(string key, string value) { s_prefs[key] = value; }
		public static bool HasKey(string key) { return s_prefs.ContainsKey(key); }
		public static void DeleteAll() { s_prefs.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		/// <summary>
		/// Besides printing, the message is appended to Engine.Errors, which Unity's LogError does
		/// not do; tests can read that list to spot logged errors.
		/// </summary>
		public static void LogError(object message) { Engine.Errors.Add(message + ""); Console.WriteLine("Error: " + message); }
		/// <summary>
		/// The body is empty, so nothing is drawn. Unity draws the ray as a line in the Scene view
		/// for the given duration.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {}
	}

	// The frame loop the engine runs; the host and the tests step it and set the scene and asset hooks.
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static Action<string> SceneBuilder;
		public static Func<string, Object> AssetLoader;
		public static readonly List<string> Errors = new List<string>();

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
		internal static List<GameObject> s_objects = new List<GameObject>(), s_pending = new List<GameObject>();
		internal static List<Object> s_destroyQueue = new List<Object>();
		internal static List<KeyValuePair<string, bool>> s_loads = new List<KeyValuePair<string, bool>>();
		internal static List<Invocation> s_invokes = new List<Invocation>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static int s_suspend, s_assetMode;
		static float s_fixedTime;
		static bool s_endOfFrame;
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray()) Kill(go, false);
			s_objects.Clear(); s_pending.Clear(); s_destroyQueue.Clear(); s_loads.Clear(); s_invokes.Clear(); s_coroutines.Clear();
			s_suspend = s_assetMode = 0;
			s_fixedTime = 0;
			Resources.s_cache.Clear();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Physics.ResetState();
			AndroidBridge.Clear();
			ChartboostSDK.CBExternal.Clear();
			Errors.Clear();
			Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.loadedLevelName = null;
		}

		public static void LoadScene(string name) { Application.LoadLevel(name); ProcessLoads(); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
		public static bool StepUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (done()) return true; Frame(); }
			return done();
		}

		static void Frame()
		{
			Time.frameCount++;
			Time.s_unscaled = FrameTime;
			Time.s_delta = FrameTime * Time.timeScale;
			Time.realtimeSinceStartup += FrameTime;
			Time.time += Time.s_delta;
			RunStarts();
			s_fixedTime += Time.s_delta;
			while (s_fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				s_fixedTime -= Time.fixedDeltaTime;
				Time.s_inFixed = true;
				Broadcast("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.s_inFixed = false;
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines(false);
			RunInvokes();
			s_endOfFrame = true;
			RunCoroutines(true);
			s_endOfFrame = false;
			RunDestroys();
			ProcessLoads();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			foreach (Component c in LiveComponents())
				if (!c.m_started && c.m_awoken) { c.m_started = true; Call(c, "Start", null, 0); }
		}

		static List<Component> LiveComponents()
		{
			List<Component> l = new List<Component>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c.IsEnabled && !c.m_destroyed) l.Add(c);
			return l;
		}

		static void Broadcast(string message)
		{
			foreach (Component c in LiveComponents())
				if (!c.m_destroyed && c.IsEnabled && c.m_gameObject.activeInHierarchy) Call(c, message, null, 0);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (!i.owner) { s_invokes.Remove(i); continue; }
				if (Time.time < i.at - 1e-5f || !s_invokes.Contains(i)) continue;
				if (i.rate > 0) i.at += i.rate; else s_invokes.Remove(i);
				Call(i.owner, i.method, null, 0);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || !co.m_owner || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; s_coroutines.Remove(co); continue; }
				bool ready;
				if (co.m_wait is WaitForEndOfFrame) ready = endOfFrame && co.m_frame <= Time.frameCount;
				else if (endOfFrame) ready = false;
				else if (co.m_wait is WaitForSeconds) ready = Time.time >= co.m_resumeAt - 1e-5f;
				else if (co.m_wait is Coroutine inner) ready = inner.m_done;
				else ready = co.m_frame <= Time.frameCount;
				if (ready) Resume(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void Resume(Coroutine co)
		{
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { co.m_done = true; return; }
			co.m_wait = co.m_routine.Current;
			co.m_frame = Time.frameCount + (co.m_wait is WaitForEndOfFrame && !s_endOfFrame ? 0 : 1);
			if (co.m_wait is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_seconds;
		}

		static void RunDestroys()
		{
			Object[] queue = s_destroyQueue.ToArray();
			s_destroyQueue.Clear();
			foreach (Object d in queue) if (d is GameObject go) Kill(go, true);
		}

		static void Kill(GameObject go, bool notify)
		{
			if (go.m_destroyed) return;
			if (notify) SetLive(go, false);
			foreach (Transform child in go.transform.m_children.ToArray()) Kill(child.gameObject, false);
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			go.transform.m_parent = null;
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void ProcessLoads()
		{
			while (s_loads.Count > 0)
			{
				KeyValuePair<string, bool> load = s_loads[0];
				s_loads.RemoveAt(0);
				if (!load.Value)
					foreach (GameObject go in s_objects.ToArray())
						if (go.transform.parent == null && !go.m_keep) Kill(go, true);
				Application.loadedLevelName = load.Key;
				s_suspend++;
				try { SceneBuilder?.Invoke(load.Key); }
				finally { EndSuspend(); }
			}
		}

		internal static void EndSuspend()
		{
			if (--s_suspend > 0) return;
			List<GameObject> pending = new List<GameObject>(s_pending);
			s_pending.Clear();
			foreach (GameObject go in pending)
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray()) Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (!c.m_awoken && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
			{
				c.m_awoken = true;
				Call(c, "Awake", null, 0);
			}
			if (c.m_awoken && !c.m_live && c.IsEnabled && !c.m_destroyed && c.m_gameObject.activeInHierarchy)
			{
				c.m_live = true;
				Call(c, "OnEnable", null, 0);
			}
		}

		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.m_children.ToArray()) WakeTree(child.gameObject);
		}

		internal static void SetLive(Component c, bool live)
		{
			if (live) { Wake(c); return; }
			if (!c.m_live) return;
			c.m_live = false;
			Call(c, "OnDisable", null, 0);
		}

		internal static void SetLive(GameObject go, bool live)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray()) SetLive(c, live);
			foreach (Transform child in go.transform.m_children.ToArray()) SetLive(child.gameObject, live);
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			int asset = s_assetMode;
			s_assetMode = 0;
			s_suspend++;
			GameObject copy;
			try
			{
				copy = CloneTree(original, null, map, sources);
				foreach (Component src in sources)
				{
					Component dst = (Component)map[src];
					for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
			finally { s_assetMode = asset; EndSuspend(); }
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(parent == null ? src.name + "(Clone)" : src.name);
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.m_children) CloneTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return v;
		}

		// Calls a message method by name, found on the most derived class, private or public. args: 0 none, 1 one, -1 either.
		internal static object Call(Component c, string name, object arg, int args)
		{
			string key = c.GetType().FullName + "." + name + args;
			if (!s_methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = c.GetType(); m == null && t != null && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && (args < 0 ? mi.GetParameters().Length <= 1 : mi.GetParameters().Length == args)) { m = mi; break; }
				s_methods[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		static void Report(Exception e)
		{
			Errors.Add(e.ToString());
			Console.WriteLine("Exception: " + e);
		}
	}
}
