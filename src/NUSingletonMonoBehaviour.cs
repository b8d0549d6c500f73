using UnityEngine;

/// <summary>
/// Scene singleton base. Instance returns the live instance, else one found in the scene, else a new
/// object named after T that survives level loads. A destroyed instance is never returned.
/// </summary>
public class NUSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance = null;

	public static T Instance
	{
		get
		{
			// Object's == treats a destroyed instance as null, so it is looked up again.
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
			}
			if (m_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				m_instance = go.AddComponent<T>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Registers this as the instance if none is live. Overrides must call base.Awake() to register.
	/// </summary>
	public virtual void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this as T;
		}
	}
}
