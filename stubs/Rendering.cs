// Plain stand-in for Unity's rendering, animation and sound, written from the scripts' calls (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>
		/// The ray starts at the camera position; Unity starts it on the near clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x / Screen.width * 2f - 1f) * TanHalf * Aspect;
			float y = (position.y / Screen.height * 2f - 1f) * TanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f).normalized);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Mathf.Abs(p.z) < 1e-6f) p.z = 1e-6f;
			float x = (p.x / (p.z * TanHalf * Aspect) + 1f) * 0.5f * Screen.width;
			float y = (p.y / (p.z * TanHalf) + 1f) * 0.5f * Screen.height;
			return new Vector3(x, y, p.z);
		}
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		internal Renderer owner;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material m_Material;


		// The first get gives this renderer its own copy of the shared material (also after Instantiate).
		public Material material
		{
			get
			{
				if (m_Material == null || !ReferenceEquals(m_Material.owner, this))
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material();
					m_Material.owner = this;
				}
				return m_Material;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		public Vector3[] vertices { get { return m_Vertices; } set { m_Vertices = value ?? new Vector3[0]; RecalculateBounds(); } }
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public struct AnimatorStateInfo
	{
		string m_Name;
		public AnimatorStateInfo(string name) { m_Name = name; }
		public bool IsName(string name) { return m_Name == name; }
	}

	public class Animator : Behaviour
	{
		class Clip { public float length; public string next, endMessage; }

		public float speed { get; set; } = 1f;
		string m_State = "";
		float m_Time;
		bool m_Ended;
		// Controller data (asset data, shared by Instantiate copies).
		Dictionary<string, Clip> m_Clips = new Dictionary<string, Clip>();
		Dictionary<string, string> m_Triggers = new Dictionary<string, string>();

		/// <summary>
		/// Not part of Unity's Animator, whose states come from a controller asset; here clips and
		/// triggers are registered by hand.
		/// </summary>
		public void AddClip(string state, float length, string nextState, string endMessage)
		{
			m_Clips[state] = new Clip { length = length, next = nextState, endMessage = endMessage };
		}

		public void AddTrigger(string trigger, string state) { m_Triggers[trigger] = state; }

		public void Play(string state, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (state == m_State) return;
				normalizedTime = 0f;
			}
			m_State = state;
			m_Ended = false;
			m_Time = m_Clips.TryGetValue(state, out Clip c) ? normalizedTime * c.length : 0f;
		}

		/// <summary>
		/// The layer index is ignored and the one tracked state is returned; Unity reads the given
		/// layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_State);
		}

		/// <summary>
		/// Jumps straight to the mapped state; Unity only sets a parameter that the controller's
		/// transitions consume.
		/// </summary>
		public void SetTrigger(string name)
		{
			if (m_Triggers.TryGetValue(name, out string state)) Play(state, 0, 0f);
		}

		// No controller here reads a bool.
		public void SetBool(string name, bool value) {}


		void Update()
		{
			if (m_Ended || !m_Clips.TryGetValue(m_State, out Clip c)) return;
			m_Time += Time.deltaTime * speed;
			if (m_Time < c.length) return;
			if (c.next != null) Play(c.next, 0, 0f);
			else m_Ended = true;
			if (c.endMessage != null) gameObject.SendMessage(c.endMessage);
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				System.Array.Sort(m_Keys, (x, y) => x.time.CompareTo(y.time));
			}
		}

		/// <summary>
		/// Interpolates linearly between keys; Unity evaluates each segment as a Hermite curve
		/// using the keys' tangents.
		/// </summary>
		public float Evaluate(float t)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (t <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < n; i++)
			{
				if (t > m_Keys[i].time) continue;
				Keyframe a = m_Keys[i - 1], b = m_Keys[i];
				return b.time > a.time ? a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time) : b.value;
			}
			return m_Keys[n - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		bool m_Playing;
		float m_Time;

		public bool isPlaying { get { return m_Playing; } }

		public void Play() { m_Time = 0f; m_Playing = clip != null; }
		public void Stop() { m_Playing = false; }

		void Update()
		{
			if (!m_Playing) return;
			if (clip == null) { m_Playing = false; return; }
			m_Time += Time.unscaledDeltaTime * pitch;
			if (m_Time < clip.length) return;
			if (loop && clip.length > 0f) m_Time %= clip.length;
			else if (!loop) m_Playing = false;
		}

		// Unity stops a source when it is disabled or its object deactivated.
		void OnDisable() { m_Playing = false; }
	}
}
