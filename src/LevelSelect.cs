/*
 * Level-select menu. Awake builds four level entries, each with a toggle from Buttons and, except
 * City, its level-select geometry. SetLockedState dims that geometry and shows lock icons unless
 * the levels are bought. Turning a toggle on moves the main camera to the matching waypoint, and
 * swipes cycle through the toggles. OnSelect or a double-click saves the chosen theme to
 * PlayerPrefs, then loads Gameplay after the hide animation. The day toggle is randomised on every
 * enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

	// map name, toggle
	public struct LevelData
	{
		public GameObject			cameraPoint;
		public Toggle				toggle;
		public string				name;
		/// <summary>
		/// Stays null for City, so any code that reads it must check for null.
		/// </summary>
		public List<GameObject>		geo;
	};

	public ToggleGroup	Group;
	public Toggle 		Daytime;
	public Animator 	SkyboxAnim;
	public SwipeAndClick SwipeArea;

	private MainMenu	m_MainMenu;
	private WaypointInterp m_WaypointInterp;

	public List<GameObject> Waypoints = new List<GameObject>();
	private bool m_bCameraZoom = false;

	public float CameraSpeed = 0.5f;

	/// <summary>
	/// Starts true and is cleared on each enable, so Escape triggers one back action per visit.
	/// </summary>
	bool m_bBackPressed = true;
	
	private List<LevelData>				m_Levels;

	void Awake()
	{
		m_Levels = new List<LevelData>();
		m_MainMenu = transform.parent.GetComponent<MainMenu>();

		// Swipes and double-clicks from the shared area drive the same toggle and select logic as
		// the buttons.
		SwipeArea.OnDoubleClick = OnDoubleClick;
		SwipeArea.OnDragLeft = OnDragLeft;
		SwipeArea.OnDragRight = OnDragRight;

		LevelData l;
		l = new LevelData();
		l.name		= "City";
		l.toggle	= transform.Find("Buttons/" + l.name).GetComponent<Toggle>();
		m_Levels.Add(l);

		l = new LevelData();
		l.name		= "Construction";
		l.toggle	= transform.Find("Buttons/" + l.name).GetComponent<Toggle>();
		GeoRef geo = GameObject.Find("WorldGeo/LevelSelectGeo/" + l.name + "/").GetComponent<GeoRef>();
		l.geo		= new List<GameObject>();

		foreach ( GameObject go in geo.geo )
		{
			l.geo.Add(go);
		}

		m_Levels.Add(l);

		l = new LevelData();
		l.name		= "Scrap";
		// This entry is named Scrap, but its toggle and geometry sit under Scrapyard. OnSelect
		// matches on the toggle's object name, so the name it sees is Scrapyard.
		l.toggle	= transform.Find("Buttons/Scrapyard").GetComponent<Toggle>();
		geo = GameObject.Find("WorldGeo/LevelSelectGeo/Scrapyard/").GetComponent<GeoRef>();
		l.geo		= new List<GameObject>();
		foreach ( GameObject go in geo.geo )
		{
			l.geo.Add(go);
		}

		m_Levels.Add(l);

		l = new LevelData();
		l.name		= "Suburb";
		l.toggle	= transform.Find("Buttons/" + l.name).GetComponent<Toggle>();
		geo = GameObject.Find("WorldGeo/LevelSelectGeo/" + l.name + "/").GetComponent<GeoRef>();
		l.geo		= new List<GameObject>();
		foreach ( GameObject go in geo.geo )
		{
			l.geo.Add(go);
		}

		m_Levels.Add(l);

		SetLockedState();
	}

	void OnEnable () 
	{
		m_bBackPressed = false;

		m_WaypointInterp = Camera.main.GetComponent<WaypointInterp>();

		// The listener is taken off before it is added, so each reopen keeps just one callback.
		Daytime.onValueChanged.RemoveListener(OnDaytimeChanged);
		Daytime.onValueChanged.AddListener(OnDaytimeChanged);
		// Random.Range with int bounds excludes the upper bound, so this draws 0 or 1, picking day
		// half the time. Setting isOn raises onValueChanged only when the value changes, so the
		// sky animation plays only on a change.
		if ( Random.Range(0,2) == 1 )
		{
			Daytime.isOn = true;
		}
		else
		{
			Daytime.isOn = false;
		}
		Debug.Log(Daytime.isOn);

		// The camera is sent to the selected level's waypoint as soon as the screen opens.
		SetWaypoint();
		SetLockedState();
	}

	public bool m_bLevelsUnlocked = false;

	public void OnBackPressed()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxBigZoom");
		GetComponent<Animator>().SetTrigger("Hide");
		// GoBack runs 0.2 seconds later, after the Hide animation has started.
		Invoke("GoBack", 0.2f);
	}

	public void GoBack()
	{
		m_MainMenu.SetActiveScreen(MainMenu.eMenuScreens.CHARACTERS);
	}

	/// <summary>
	/// MainMenu.SetActiveScreen leaves a screen with an Animator active unless forced, so this
	/// method is where this screen is switched off.
	/// </summary>
	public void OnFadeOut()
	{
		gameObject.SetActive(false);
	}

	void OnDaytimeChanged(bool value)
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxDaySwitch");
		if ( value )
		{
			// Playing from normalized time 0 restarts the sky transition even if it is already
			// running.
			SkyboxAnim.Play("Sky Night to Day", 0, 0);
		}
		else
		{
			SkyboxAnim.Play("Sky Day to Night", 0, 0);
		}
	}

	public void SetLockedState()
	{
		// Levels count as unlocked if either LEVELS or FULL is bought; OnSelect reuses the stored
		// result.
		m_bLevelsUnlocked = NUSingletonMonoBehaviour<ProductManager>.Instance.IsPurchased(ProductManager.eProducts.LEVELS) || NUSingletonMonoBehaviour<ProductManager>.Instance.IsPurchased(ProductManager.eProducts.FULL);
		foreach ( LevelData l in m_Levels )
		{
			if ( m_bLevelsUnlocked )
			{
				if ( l.geo != null )
				{
					foreach ( GameObject go in l.geo )
					{
						// Unlocked geometry is shown at full white and locked geometry at 0.2
						// grey; a toggle without a Background/lock child is skipped.
						go.GetComponent<Renderer>().material.color = new Color( 1, 1, 1, 1 );
					}
				}
				Transform details = l.toggle.transform.FindChild("Background/lock");
				if ( details )
				{
					details.gameObject.SetActive(false);
				}
			}
			else
			{
				if ( l.geo != null )
				{
					foreach ( GameObject go in l.geo )
					{
						go.GetComponent<Renderer>().material.color = new Color( 0.2f, 0.2f, 0.2f, 1 );
					}
				}
				Transform details = l.toggle.transform.FindChild("Background/lock");
				if ( details )
				{
					details.gameObject.SetActive(true);
				}
			}
		}
	}

	public void SetWaypoint()
	{
		IEnumerable<Toggle> ToggleList = Group.ActiveToggles();
		foreach (Toggle t in ToggleList)
		{
			// Only the first active toggle is used, and its waypoint is the one whose parent
			// object has the same name as the toggle.
			GameObject go = Waypoints.Find(x => x.transform.parent.name == t.name);
			
			m_WaypointInterp.Goto(go, CameraSpeed);
			return;
		}
		// This runs only with no active toggle; index -1 then goes to the first waypoint, City's.
		m_WaypointInterp.Goto(Waypoints[Mathf.Max(0, GetSelectedToggleIndex())], CameraSpeed);
	}

	public void OnLevelSelected(bool value)
	{
		// A toggle group reports both the toggle turning off and the one turning on; the off call
		// is ignored, so the sounds play once per change.
		if ( value == false )
		{
			return;
		}
		SetWaypoint();
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxZoom");
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
	}

	public void OnSelect()
	{
		IEnumerable<Toggle> ToggleList = Group.ActiveToggles();
		// With no active toggle, the loop does not run and the City night theme is saved.
		ThemeManager.eTheme theme = ThemeManager.eTheme.THEME_CITY_NIGHT;
		foreach (Toggle t in ToggleList)
		{
			// Every level but City needs the unlock; when it is missing, the store opens and
			// nothing is saved or loaded.
			if ( t.name != "City" && !m_bLevelsUnlocked )
			{
				NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxDisabled");
				NUSingletonMonoBehaviour<GlobalUI>.Instance.ShowStore();
				return;
			}

			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Characters/Jack_LetsRoll");

			switch ( t.name )
			{
			case "City":
				theme = Daytime.isOn ? ThemeManager.eTheme.THEME_CITY : ThemeManager.eTheme.THEME_CITY_NIGHT;
				break;
			case "Construction":
				theme = Daytime.isOn ? ThemeManager.eTheme.THEME_CONSTRUCTION : ThemeManager.eTheme.THEME_CONSTRUCTION_NIGHT;
				break;
			case "Scrapyard":
				theme = Daytime.isOn ? ThemeManager.eTheme.THEME_SCRAPYARD : ThemeManager.eTheme.THEME_SCRAPYARD_NIGHT;
				break;
			case "Suburb":
				theme = Daytime.isOn ? ThemeManager.eTheme.THEME_SUBURB : ThemeManager.eTheme.THEME_SUBURB_NIGHT;
				break;
			}

			break;
		}
		PlayerPrefs.SetInt("Theme", (int)theme);

		GetComponent<Animator>().SetTrigger("Hide");
		Invoke("StartGame",0.5f);
		// From here, Update pushes the camera forward 2 units per second until the Gameplay load
		// takes over.
		m_bCameraZoom = true;
	}

	public void Update()
	{
		if ( m_bCameraZoom )
		{
			Camera.main.transform.position += Camera.main.transform.forward * Time.deltaTime * 2;
		}

		if ( Input.GetKey(KeyCode.Escape) && !m_bBackPressed )
		{
			m_bBackPressed = true;
			OnBackPressed();
		}		
	}

	public void StartGame()
	{
		NUSingletonMonoBehaviour<LevelLoader>.Instance.LoadLevel("Gameplay");
	}

	public void OnDragRight()
	{
		int currActive = GetSelectedToggleIndex();
		// Mathf.Repeat wraps the index. With four toggles, index 0 goes to 3 on a right drag. With
		// nothing selected (-1), a right drag gives 2 and a left drag gives 0.
		int nextActive = (int)Mathf.Repeat((currActive - 1), Group.transform.childCount);
		
		Transform toggleTransform = Group.transform.GetChild(nextActive);
		Toggle selectedToggle = toggleTransform.GetComponent<Toggle>();
		selectedToggle.isOn = true;
	}
	public void OnDragLeft()
	{
		int currActive = GetSelectedToggleIndex();
		int nextActive = (int)Mathf.Repeat((currActive + 1), Group.transform.childCount);
		
		Transform toggleTransform = Group.transform.GetChild(nextActive);
		Toggle selectedToggle = toggleTransform.GetComponent<Toggle>();
		selectedToggle.isOn = true;
	}

	public void OnDoubleClick()
	{
		OnSelect();
	}

	/// <summary>
	/// Returns the child index of the first toggle that is on, in hierarchy order, or -1 if none is
	/// on; every child of Group must have a Toggle.
	/// </summary>
	int GetSelectedToggleIndex()
	{
		int childCount = Group.transform.childCount;
		
		for ( int i = 0; i < childCount; i++ )
		{
			Transform toggleTransform = Group.transform.GetChild(i);
			Toggle selectedToggle = toggleTransform.GetComponent<Toggle>();
			if ( selectedToggle.isOn )
			{
				return i;
			}
		}
		return -1;
	}
}
