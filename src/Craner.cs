/*
 * Drops obstacles in front of the player from above. StartDrop creates an inactive obstacle as a
 * child and arms a timed run. During that run Update places the craner near the player, moves it
 * along the track and toward the player, and lowers it. When time runs out, it releases the
 * obstacle onto the current track with physics enabled. Between drops it climbs and waits for a
 * delay and a new track piece before dropping again.
 */
using UnityEngine;

public class Craner : MonoBehaviour 
{
	
	// vars
	const float DROPTIME = 2.0f;
	/// <summary>
	/// Set by StartDrop so the next Update teleports the craner above the player once.
	/// </summary>
	bool  m_bDoDrop;
	GameObject m_obstacle;
	bool m_gameOver;
	
	private bool 	m_started;
	/// <summary>
	/// Track count at the last drop; the next drop needs the count to have grown past it.
	/// </summary>
	private int 	m_lastTrackCount;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	
	}
	
	
	/// <summary>
	/// Equal starting values keep Update in the waiting branch until StartDrop resets m_fDropTime.
	/// </summary>
	float m_fDropTime = DROPTIME;
	float m_fDropTimeTarget= DROPTIME;
	float m_delay = 5.0f;
	void Update () 
	{
		if (!m_started) { return; }
		if (m_gameOver)
		{
			NUSingletonMonoBehaviour<SoundManager>.Instance.StopLoop("Audio/Characters/CranerLoop");
			return; 
		}
		if (m_bDoDrop)
		{
			// Integer Random.Range excludes its maximum, so the x and z offsets are -4 through 3.
			transform.position = NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position + new Vector3(Random.Range(-4,4), 10, Random.Range(-4,4));
			m_bDoDrop = false;
		}
		
		if (m_fDropTime < m_fDropTimeTarget)
		{
			m_fDropTime += Time.deltaTime;
		
			Vector3 targetPos = NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position;
			Vector3 dir = targetPos - transform.position;
			dir.Normalize();
			transform.position += NUSingletonMonoBehaviour<TrackManager>.Instance.GetRotationForPos(transform.position) * Time.deltaTime * 60.0f;
		
			transform.position += dir * Time.deltaTime * 10.0f;
		
			float h = NUSingletonMonoBehaviour<TrackManager>.Instance.GetHeightForPos(transform.position);
		
			h += 15.0f;
		
			// The height cap falls to the player's height as time runs out. With a target of 2.5 s
			// and 2.0 s elapsed, the cap is the player's y plus 5.
			h = Mathf.Min( h, NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position.y + 10*(m_fDropTimeTarget-m_fDropTime));
		
			transform.position = new Vector3( transform.position.x, h, transform.position.z);
		
			Vector3 look = new Vector3(NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position.x, transform.position.y, NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position.z);
		
			transform.LookAt(look);
		
			if (m_obstacle)
			{
				m_obstacle.transform.position = transform.position;
				m_obstacle.transform.rotation = transform.rotation;
			}
		
			if (m_fDropTime >= m_fDropTimeTarget)
			{
				// The obstacle is parented to the track so it stays behind when the craner leaves,
				// and physics takes over.
				m_obstacle.transform.parent = NUSingletonMonoBehaviour<TrackManager>.Instance.CurrentTrack().transform;
				m_obstacle.GetComponent<Rigidbody>().isKinematic = false;
				m_obstacle.GetComponent<Obstacle>().m_bActive = true;
				m_obstacle = null;
				NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Characters/CranerDrop");
				NUSingletonMonoBehaviour<SoundManager>.Instance.StopLoop("Audio/Characters/CranerLoop");
		}
		}
		else
	{
			// The countdown to the next drop pauses in bonus mode.
			if (!NUSingletonMonoBehaviour<GameManager>.Instance.GetBonusMode())
			{
				m_delay -= Time.deltaTime;
			}
			
			transform.position = new Vector3( transform.position.x, transform.position.y + Time.deltaTime * 10.0f, transform.position.z);
			
			if(m_delay <= 0.0f && NUSingletonMonoBehaviour<TrackManager>.Instance.m_trackCount > m_lastTrackCount)
			{
				m_lastTrackCount = NUSingletonMonoBehaviour<TrackManager>.Instance.m_trackCount;
				StartDrop();
			}
		}
	}
	
	public void Stop() {
		m_gameOver = true;
	}
		
	public void StartDrop()
	{
		m_started = true;
		// A new drop starts only when no drop run is in progress, bonus mode is off and Stop has
		// not been called.
		if (m_fDropTime >= m_fDropTimeTarget && !NUSingletonMonoBehaviour<GameManager>.Instance.GetBonusMode() && !m_gameOver)
		{
			NUSingletonMonoBehaviour<SoundManager>.Instance.StartLoop("Audio/Characters/CranerLoop");
			m_obstacle = (GameObject)GameObject.Instantiate(Resources.Load("Obstacles/General/DroppedObstacle"));
			m_obstacle.transform.position = transform.position;
			m_obstacle.transform.rotation = transform.rotation;
			m_obstacle.transform.parent = transform;
			m_obstacle.GetComponent<Obstacle>().m_bActive = false;
			m_bDoDrop = true;
			// The wait shrinks as tracks build up: 10 tracks give 5 s, and 50 or more give the 1 s
			// floor.
			m_delay = Mathf.Max(1.0f, 50.0f / NUSingletonMonoBehaviour<TrackManager>.Instance.m_trackCount);
			m_fDropTime = 0.0f;
			// Each run lasts 2 to 2.75 seconds.
			m_fDropTimeTarget = DROPTIME + Random.Range(0.0f, 0.75f);
		}
	}
}
