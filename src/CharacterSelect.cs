/*
 * Runs the character-select screen. It keeps four characters' stats, camera waypoints and model
 * parts, and shows the chosen one by flying the main camera to its waypoint and lighting stat
 * toggles in proportion to its stats. Icon toggles, swipes, double clicks and the Escape key all
 * lead back into this class. Swipes cycle through the icons, and selection writes the picked name
 * to PlayerPrefs before switching to the level screen. Locked characters are shown dark with a
 * lock icon until a purchase check passes, except Jack, who can always be picked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterSelect : MonoBehaviour {
	/// <summary>
	/// Per-character record. geo holds the model parts that SetLockedState tints, and it stays
	/// empty for Jack, so his model is never tinted.
	/// </summary>
	public struct CharacterData
	{
		public GameObject cameraPoint;
        public Toggle     toggle;
        public string     name;
        public int        health;
        public int        speed;
        public int        power;
        public List<GameObject> geo;

	}

	/// <summary>
	/// The first four values double as indexes into m_Characters and into the children of
	/// CharacterIcons, so their order must match both. NONE is last, and the swipe handlers skip it
	/// when cycling.
	/// </summary>
	enum eCharacterOptions
	{
		JACK,
		MAX,
		DAN,
		BIGRIG,
		NONE,
	};

	public SwipeAndClick SwipeArea;
	public ToggleGroup CharacterIcons;
	public List<Toggle> HealthStats;
	public List<Toggle> PowerStats;
	public List<Toggle> SpeedStats;
	public Text			NameLabel;

	private MainMenu m_MainMenu;
	private List<CharacterData> m_Characters;
	private eCharacterOptions m_currentCharacter;
	/// <summary>
	/// Cached result of the last purchase check. SelectButtonPressed reads it instead of asking the
	/// ProductManager again.
	/// </summary>
	private bool m_bCharactersUnlocked = false;
	/// <summary>
	/// Set on the first frame Escape is held and cleared in OnEnable, so holding the key starts
	/// only one exit each time the screen is shown.
	/// </summary>
	private bool m_bBackPressed = false;

	void Awake() 
	{
		// The parent object must carry the MainMenu that all screen changes go through.
		m_MainMenu = transform.parent.GetComponent<MainMenu>();
 		m_Characters = new List<CharacterData>();
 
 		// Starting from NONE makes the first SetCurrentCharacter(JACK) below see a change, so it
 		// fills in the name and stats.
 		m_currentCharacter = eCharacterOptions.NONE;
 
  		//JACK CHARACTER DATA
  		CharacterData cd  = new CharacterData();
  		cd.name 		  = "Jack";
  		cd.toggle         = transform.Find("HeroCharacters/ToggleJack").GetComponent<Toggle>();
  		cd.cameraPoint    = GameObject.Find("WorldGeo/CharacterSelectGeo/Jack/Waypoint");
  		cd.health         = 3;
  		cd.speed          = 3;
  		cd.power          = 3;
  		cd.geo			  = new List<GameObject>();
  		m_Characters.Add(cd);
 
  		//MAX CHARACTER DATA
  		CharacterData cd1 = new CharacterData();
  		cd1.toggle        = transform.Find("HeroCharacters/ToggleMax").GetComponent<Toggle>();
  		cd1.cameraPoint   = GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Waypoint");
  		cd1.name          = "Max";
  		cd1.health        = 2;
  		cd1.speed         = 4;
  		cd1.power         = 2;
  		cd1.geo			  = new List<GameObject>();
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/cab1"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/hood"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/baxle"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/faxle"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/joints/r_bn_bwheel01/rb_tire"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/joints/r_bn_fwheel01/rf_tire"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/joints/l_bn_bwheel01/lb_tire"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/joints/l_bn_fwheel01/lf_tire"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/tongue"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/r_geo_bshockShape/polySurface419"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/r_geo_bshockShape/polySurface420"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/left_shocks_fix:l_geo_bshock"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/left_shocks_fix:l_geo_fshock"));
  		cd1.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Max/Max/r_geo_fshock"));

  		m_Characters.Add(cd1);
 	
 		//DAN CHARACTER DATA
 		CharacterData cd2 = new CharacterData();
 		cd2.toggle        = transform.Find("HeroCharacters/ToggleDan").GetComponent<Toggle>();
 		cd2.cameraPoint   = GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Waypoint");
 		cd2.name          = "Dan";
 		cd2.health        = 4;
 		cd2.speed         = 2;
 		cd2.power         = 3;
 		cd2.geo			  = new List<GameObject>();
  		cd2.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Dan/dan_body"));
  		cd2.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Dan/joints/bn_bl_axle01/rf_tire"));
  		cd2.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Dan/joints/bn_br_axle01/lf_tire"));
  		cd2.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Dan/joints/bn_fl_axle01/rb_tire"));
  		cd2.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/Dan/Dan/joints/bn_fr_axle01/lb_tire"));
 		m_Characters.Add(cd2);
 
 		//BIGRIG CHARACTER DATA
 		CharacterData cd3 = new CharacterData();
 		cd3.toggle        = transform.Find("HeroCharacters/ToggleBigRig").GetComponent<Toggle>();
 		cd3.cameraPoint   = GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/Waypoint");
 		cd3.name          = "BigRig";
 		cd3.health        = 4;
 		cd3.speed         = 1;
 		cd3.power         = 4;
 		cd3.geo			  = new List<GameObject>();
  		cd3.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/BigRig/body"));
  		cd3.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/BigRig/joints/l_bn_wheel01/l_bn_wheel01b/fl_wheel"));
  		cd3.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/BigRig/joints/r_bn_wheel01/bn_fr_wheel01b/fr_wheel"));
  		cd3.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/BigRig/joints/r_bn_wheel02/bl_wheel03"));
  		cd3.geo.Add(GameObject.Find("WorldGeo/CharacterSelectGeo/BigRig/BigRig/joints/r_bn_wheel03/br_wheel02"));
 		m_Characters.Add(cd3);

		SetLockedState();
		// Moves the camera over one second and fills the labels for Jack, before the swipe
		// handlers are registered.
		SetCurrentCharacter(eCharacterOptions.JACK, 1.0f);

		//Register for swipe events
		SwipeArea.OnDoubleClick = OnDoubleClick;
		SwipeArea.OnDragLeft    = OnDragLeft;
		SwipeArea.OnDragRight   = OnDragRight;
	}

	public void SetLockedState()
	{
		// Either purchase unlocks all four characters.
		m_bCharactersUnlocked = 
			NUSingletonMonoBehaviour<ProductManager>.Instance.IsPurchased(ProductManager.eProducts.CHARACTERS) ||
				NUSingletonMonoBehaviour<ProductManager>.Instance.IsPurchased(ProductManager.eProducts.FULL);

		foreach(CharacterData data in m_Characters)
		{
			if (m_bCharactersUnlocked) 
			{
				foreach (GameObject geo in data.geo) 
				{
					geo.GetComponent<Renderer> ().material.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
				}

				// The lock icon is looked up by child path on each toggle, and a toggle without
				// one is simply skipped.
				Transform t = data.toggle.transform.FindChild ("Background/lock");
				if (t) 
				{
					t.gameObject.SetActive (false);
				}
			} 
			else 
			{
				foreach (GameObject geo in data.geo) 
				{
					geo.GetComponent<Renderer> ().material.color = new Color (0.2f, 0.2f, 0.2f, 1.0f);
				}

				Transform t = data.toggle.transform.FindChild ("Background/lock");
				if (t) 
				{
					t.gameObject.SetActive (true);
				}
			}
		}
		
		m_Characters[(int)eCharacterOptions.JACK].toggle.interactable = true;  // JACK is always enabled
	}


	public void OnEnable()
	{
		m_bBackPressed = false;
		SoundManager.Instance.Play("Audio/UI/sfxPartsMoving");
		// The character is unchanged here, so this only flies the camera back to its waypoint over
		// 0.8 seconds. On the first enable it follows the call made in Awake.
		SetCurrentCharacter(m_currentCharacter, 0.8f);
		// Rechecks purchases, so a purchase made while the screen was hidden shows when it
		// returns.
		SetLockedState();
	}

	void Update()
	{
		if(Input.GetKey(KeyCode.Escape) && !m_bBackPressed)
		{
			m_bBackPressed = true;
			BackButtonPressed();
		}
	}

	void SetCurrentCharacter(eCharacterOptions character, float time)
	{
		if(character == eCharacterOptions.NONE) return;

		// The camera moves even when the character is unchanged; only the name and stats are
		// skipped in that case.
		Camera.main.GetComponent<WaypointInterp>().Goto(m_Characters[(int)character].cameraPoint,time);
		if(m_currentCharacter != character)
		{
			m_currentCharacter = character;
			
			NameLabel.text = m_Characters[(int)character].name;
			// Each stat lights its first N toggles. With health 3 and four toggles, counters 0, 1
			// and 2 are below 3 and turn on, and the fourth stays off. A stat list shorter than
			// the stat value shows every toggle lit.
			int ctr = 0;
			foreach(Toggle t in HealthStats)
			{
				t.isOn = false;
				if(m_Characters[(int)character].health > ctr)
				{
					t.isOn = true;
				}
				ctr ++;
			}
			ctr = 0;
			foreach(Toggle t in PowerStats)
			{
				t.isOn = false;
				if(m_Characters[(int)character].power > ctr)
				{
					t.isOn = true;
				}
				ctr ++;
			}
			ctr = 0;
			foreach(Toggle t in SpeedStats)
			{
				t.isOn = false;
				if(m_Characters[(int)character].speed > ctr)
				{
					t.isOn = true;
				}
				ctr ++;
			}
		}
	}

	public void CharacterTogglePressed(int index)
	{
		// The index is cast straight to the enum. NONE (4) is ignored by SetCurrentCharacter,
		// though the sounds still play.
		SetCurrentCharacter((eCharacterOptions)index,0.5f);
		SoundManager.Instance.Play("Audio/UI/sfxZoom");
		SoundManager.Instance.Play("Audio/UI/ButtonClick");
	}
	
	public void OnDragRight()
	{
		int index = (int)m_currentCharacter;
		// numElements is 5, because NONE is counted.
		int numElements = System.Enum.GetNames(typeof(eCharacterOptions)).Length;
		// Mathf.Repeat wraps below zero. From JACK (0), -1 becomes 4, which is NONE, so the skip
		// below lands on BIGRIG (3).
		int newIndex = (int)Mathf.Repeat(index - 1, numElements);
		if(newIndex == (int)eCharacterOptions.NONE)
		{
			newIndex = (int)Mathf.Repeat(newIndex - 1, numElements);
		}

		// Only the icon Toggle is switched on here; m_currentCharacter and the camera are not
		// changed directly.
		SelectIcon(newIndex);
	}

	public void OnDragLeft()
	{
		int index = (int)m_currentCharacter;
		int numElements = System.Enum.GetNames(typeof(eCharacterOptions)).Length;
		// From BIGRIG (3) this gives 4, which is NONE, and the skip below wraps 5 to 0, JACK.
		int newIndex = (int)Mathf.Repeat(index + 1, numElements);
		if(newIndex == (int)eCharacterOptions.NONE)
		{
			newIndex = (int)Mathf.Repeat(newIndex + 1, numElements);
		}

		SelectIcon(newIndex);
	}

	void SelectIcon(int index)
	{
		// The child at this index must be the icon for the character with the same enum value.
		Transform tf = CharacterIcons.transform.GetChild(index);
		Toggle t = tf.GetComponent<Toggle>();
		t.isOn = true;
	}

	public void SelectButtonPressed()
	{
		// Jack passes even when nothing is purchased. Any other locked pick plays the disabled
		// sound and opens the store instead.
		if(m_bCharactersUnlocked || m_currentCharacter == eCharacterOptions.JACK) 
		{
			// ActiveToggles lists the group's toggles that are switched on. The break below
			// handles only the first one, and with none on, nothing happens.
			IEnumerable<Toggle> toggles = CharacterIcons.ActiveToggles ();
			foreach (Toggle toggle in toggles) 
			{
				// Drops the first six characters, so a toggle named ToggleMax stores Max. The same
				// string is then used to find the scene object whose Animator gets Selected.
				string buttonName = toggle.name.Substring (6);
				PlayerPrefs.SetString ("Player", buttonName);	

				SoundManager.Instance.Play("Audio/Vehicle/sfxCrash1");
				SoundManager.Instance.Play("Audio/UI/ButtonClick");
				SoundManager.Instance.Play("Audio/UI/sfxBigZoom");
				SoundManager.Instance.Play("Audio/UI/sfxStatsClose");
				
				transform.Find("Stats").GetComponent<Animator>().Play("MainMenu Stats Out");
				GetComponent<Animator>().SetTrigger("Hide");

				Animator anim = GameObject.Find (buttonName).GetComponentInChildren<Animator>();
				if(anim != null)
				{
					anim.SetBool("Selected", true);
				}

				// Switches to the level screen 0.65 seconds later, while the hide and stats-out
				// animations run.
				Invoke("GoToLevelSelect",0.65f);
				break;
			}
		}
		else
		{
			SoundManager.Instance.Play("Audio/UI/sfxDisabled");
		
			GlobalUI.Instance.ShowStore();
		}
	}

	public void GoBack()
	{
		Camera.main.GetComponent<Animator> ().enabled = true;

		m_MainMenu.SetActiveScreen (MainMenu.eMenuScreens.TITLE);
	}

	public void GoToLevelSelect()
	{
		m_MainMenu.SetActiveScreen (MainMenu.eMenuScreens.LEVELS);
	}

	public void OnDoubleClick()
	{
		SelectButtonPressed();
	}

	public void BackButtonPressed()
	{
		SoundManager.Instance.Play("Audio/UI/ButtonClick");

		transform.Find("Stats").GetComponent<Animator>().Play("MainMenu Stats Out");
		GetComponent<Animator>().SetTrigger("Hide");

		SoundManager.Instance.Play("Audio/UI/sfxStatsClose");

		// GoBack runs 0.25 seconds later, after the stats-out and Hide animations have been
		// started.
		Invoke("GoBack",0.25f);
	}

	public void OnFadeOut()
	{
		gameObject.SetActive(false);
	}
}
