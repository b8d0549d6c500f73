/*
 * Drives the in-game HUD: Awake looks up its child widgets by path, and the other methods pass
 * score, distance, health, power and mud updates on to them. Point and message popups are spawned
 * from the m_points prefab under the score text. Messages are queued and released one at a time by
 * Update, one every 0.3 seconds. SetGameOver swaps the play widgets for the game-over screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HUDPrefab : MonoBehaviour 
{
	public GameObject	m_points;

	private Text		m_ScoreText;
	private Text		m_Score;
	private Text		m_DistanceText;
	private Text		m_Distance;
	private Button		m_PauseButton;
	private HealthBar	m_HealthBar;
	private PowerMeter	m_PowerMeter;
	private GameOverScreen m_GameOver;
	public Odometer		m_odometer;
	private Image		m_ScoreBoard;

	private RawImage	m_OdometerImage;
	private Animator	m_MudAnimator;

	public void HudOpen()
	{
		gameObject.GetComponent<Animator>().Play("HudOpen");
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxHudOpen");
	}
	void Awake()
	{
		// The HUD singleton is initialised before any child lookup. Every path below must exist in
		// the prefab, because transform.Find returns null for a missing child.
		NUSingletonMonoBehaviour<HUD>.Instance.Init();

		// ScoreBoard Stuff
		m_Score			= transform.Find("ScoreBoard/ScoreValue").GetComponent<Text>();
		m_ScoreText		= transform.Find("ScoreText").GetComponent<Text>();
		m_Distance		= transform.Find("DistanceValue").GetComponent<Text>();
		m_DistanceText	= transform.Find("DistanceText").GetComponent<Text>();	
		m_PauseButton	= transform.Find("PauseButton").GetComponent<Button>();	
		m_HealthBar		= transform.Find( "HealthBar" ).GetComponent<HealthBar>();
		m_MudAnimator	= transform.Find ( "Mud" ).GetComponent<Animator>();
		m_MudSplats.Add( transform.Find("Mud/Left").GetComponent<Image>() );
		m_MudSplats.Add(transform.Find("Mud/Right").GetComponent<Image>());
		m_PowerMeter	= transform.Find("PowerMeter").GetComponent<PowerMeter>();	
		m_ScoreBoard	= transform.Find("ScoreBoard").GetComponent<Image>();	
		m_OdometerImage = transform.Find("OdometerImage").GetComponent<RawImage>();
		m_GameOver		= transform.Find("GameOver").GetComponent<GameOverScreen>();
		// The game-over screen starts hidden and is only shown by SetGameOver.
		m_GameOver.gameObject.SetActive(false);

		// The queue is created here, so ShowMessage relies on Awake having run first.
		m_messages = new List<Message>();
	}

	public float GetPowerMeterPercentage()
	{
		return m_PowerMeter.GetFillPercentage();
	}

	public void PauseButtonPressed()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/ButtonClick");
		NUSingletonMonoBehaviour<GlobalUI>.Instance.ShowPause();
	}

	float m_fBackPressed = 0.0f;
	public void Update()
	{
		if ( m_fBackPressed > 0 )
		{
			m_fBackPressed -= Time.deltaTime;
		}

		// While Escape is held, the pause is triggered again each time the 0.2 second cool-down
		// runs out.
		if ( Input.GetKey(KeyCode.Escape) && m_fBackPressed <= 0.0f )
		{
			m_fBackPressed = 0.2f;
			PauseButtonPressed();
		}

		if ( m_fMessageDelay > 0 )
		{
			m_fMessageDelay -= Time.deltaTime;
		}

		// Messages appear in the order they were added, one per 0.3 seconds, so five queued
		// messages take about 1.2 seconds to all appear.
		if ( m_fMessageDelay <= 0 && m_messages.Count > 0 )
		{
			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Obstacles/sfxPop");

			GameObject go = (GameObject)Instantiate(m_points,m_messages[0].pos, this.transform.rotation);	
			go.name = "message";
			go.transform.parent = m_Score.gameObject.transform;
			go.GetComponentInChildren<HUDPoints>().SetPoints(m_messages[0].msg, m_messages[0].color, 0.5f, 2);
			m_fMessageDelay = 0.3f;
			m_messages.RemoveAt(0);
		}
	}


	public void SetScore(int value, Vector3 pos)
	{
		// The gain is found by parsing the shown score back from the label: a label of "120" and a
		// value of 150 give a popup reading "30".
		int count = int.Parse (m_Score.text);

		// A zero position means no popup, but the label is still updated.
		if (pos != new Vector3 (0, 0, 0))
		{
			GameObject go = (GameObject)Instantiate(m_points,pos, this.transform.rotation);	
			go.name = "points";
			go.transform.parent = m_Score.gameObject.transform;
			go.GetComponentInChildren<HUDPoints>().SetPoints((value - count).ToString(), new Color(1, 1, 0, 1), 1f, 1f);
		}
		m_Score.text = value.ToString();
	}

	private struct Message
	{
		public string	msg;
		public Vector3	pos;
		public Color	color;
	};

	private List<Message> m_messages;
	private float	m_fMessageDelay;

	public void ShowMessage(string msg, Vector3 pos, Color c)
	{
		// A message at the zero position is dropped, not queued.
		if (pos != new Vector3 (0, 0, 0))
		{
			Message message;
			message.msg		= msg;
			message.pos		= pos;
			message.color	= c;

			m_messages.Add(message);
		}
	}

	public void SetMaxHealth(int max)
	{
		m_HealthBar.SetMaxHealth(max);
	}

	public void SetHealth(int health)
	{
		m_HealthBar.SetHealth(health);
	}
	/// <summary>
	/// Filled in Awake with the left and right splat images; the field initializer runs before
	/// Awake, so the list exists when Add is called.
	/// </summary>
	List<Image>	m_MudSplats = new List<Image>();

	public void ShowMud(Color color)
	{
		m_MudAnimator.SetTrigger("Mud");
		for ( int iSplats = 0; iSplats < m_MudSplats.Count; ++iSplats )
		{
			m_MudSplats[iSplats].color = color;
		}
	}

	public void SetPowerGradient(int grad)
	{
		m_PowerMeter.SetGradient(grad);
	}

	public void AddPower(int power)
	{
		m_PowerMeter.AddPower(power);
	}

	public void ClearPower()
	{
		m_PowerMeter.ClearPower();
	}

	public void SetDistance(float distance)
	{
		// The format keeps at most one decimal and appends a literal m: 12.34 becomes "12.3m", and
		// 5 becomes "5m".
		m_Distance.text = distance.ToString("0.#m");
		// The odometer reads this value in its own Update and turns its wheels from it.
		m_odometer.distance = distance;
	}

	public void SetGameOver(float score, float distance, bool newRecord)
	{
		// Each play widget is hidden and the game-over screen is shown; only score and distance
		// are passed to it.
		m_Score.gameObject.SetActive(false);
		m_ScoreText.gameObject.SetActive(false);
		m_Distance.gameObject.SetActive(false);
		m_DistanceText.gameObject.SetActive(false);
		m_PauseButton.gameObject.SetActive(false);
		m_HealthBar.gameObject.SetActive(false);
		m_PowerMeter.gameObject.SetActive(false);
		m_GameOver.gameObject.SetActive(true);
		m_ScoreBoard.gameObject.SetActive(false);
		m_OdometerImage.gameObject.SetActive(false);
		m_GameOver.SetGameOver(score, distance);
	}
}
