/*
 * Fetches the manager singletons in Awake, before Start runs. In Start it initializes the global
 * UI and then tells the level loader the level has loaded.
 */
using UnityEngine;

public class Bootstrap : MonoBehaviour 
{
	private GameManager     m_game;
	private LevelLoader   m_loader;
	private DebugManager  m_debug;
	private TrackManager  m_tracks;
	private ProductManager m_products;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () 
	{
		m_game   = NUSingletonMonoBehaviour<GameManager>.Instance;
		m_loader = NUSingletonMonoBehaviour<LevelLoader>.Instance;
		m_debug  = NUSingletonMonoBehaviour<DebugManager>.Instance;
		m_tracks = NUSingletonMonoBehaviour<TrackManager>.Instance;
		m_products = NUSingletonMonoBehaviour<ProductManager>.Instance;
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{	
		// The UI is initialized before the loader is notified, so whatever LevelLoaded triggers
		// finds it ready.
		NUSingletonMonoBehaviour<GlobalUI>.Instance.Init();
				
		m_loader.LevelLoaded();

	}
}
