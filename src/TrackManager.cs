using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps a rolling list of at most four live sections and fills each new one with pickups and
/// obstacles.
/// </summary>
public class TrackManager : NUSingletonMonoBehaviour<TrackManager> {

	private List<GameObject> 		m_tracks;
	private Dictionary<ThemeManager.eColor,List<Track.faceData> > 		m_goodSpots;
	private List<PlaceableObject>placedObstacles;
	public int 						m_trackCount = 0;

	public bool m_bSpawnComplete = true;

	/// <summary>
	/// Index into m_tracks for the section being driven; getters below need Count above 1 before
	/// using it.
	/// </summary>
	private int m_currentTrack = 1;	//	by default we start on the 2nd spot(start track is first)
									//	0 = first track(can be just before a new track spawns in)
									//	Top end is m_tracks.Count-1
									//	Second-to-last is the default


	//sets up the internal TrackManager vars. Separate from constructor in case we want to reset this.
	public void Reset()
	{
		m_tracks = new List<GameObject>();
		m_goodSpots = new Dictionary<ThemeManager.eColor,List<Track.faceData> >();
		placedObstacles = new List<PlaceableObject>();
		m_validColors = new List<colorStruct>();
		m_trackCount = 0;

		m_badObstacles = new WeightedList();
		m_badObstacles.Add(Resources.Load("Obstacles/General/Oilslick"), 1);
		m_badObstacles.Add(Resources.Load("Obstacles/General/MudPuddle"), 1);

		m_LevelCleanup = false;
	}

	/// <summary>
	/// Stops spawning for good until Reset; SpawnTrack and AttemptPlacement both check the flag.
	/// </summary>
	public void LevelCleanup()
	{
		m_LevelCleanup = true;
		//stop spawning new tracks
		StopAllCoroutines();
	}

	public Vector3 GetStartPos()
	{
		GameObject spawnPoint = GameObject.Find("Spawn Player");
		if(spawnPoint != null)
			return spawnPoint.transform.position;
		return new Vector3(0, 0, 8);	
	}
	
	public GameObject CurrentTrack()
	{
		if(m_tracks == null || m_tracks.Count <= 1 || m_currentTrack < 0)
			return null;
		return m_tracks[m_currentTrack];
	}
	public float CurrentTrackHeight()
	{
		if(m_tracks == null || m_tracks.Count <= 1 || m_currentTrack < 0)
			return 0;
		return m_tracks[m_currentTrack].transform.position.y;
	}
	public Vector3 CurrentTrackPos()
	{
		if(m_tracks == null || m_tracks.Count <= 1 || m_currentTrack < 0)
			return new Vector3(0,0,0);
		return m_tracks[m_currentTrack].transform.position;
	}
	public void SpawnTrack()
	{
		if(m_tracks == null)
			return;
		if(m_LevelCleanup)
			return;
		m_trackCount++;
		// m_trackCount climbs with every spawn and drives the theme choice and the obstacle ramp
		// below.
		GameObject trackObject = ThemeManager.Instance.GetTrack(m_trackCount);
		
		GameObject newtrackObject = (GameObject)Instantiate(trackObject);

		//place it at the last track's end
		if(m_tracks.Count<=0)
		{
			newtrackObject.transform.position = new Vector3(0,0,0);
		}else{
			// After the third section new ones start 30 units below the connector and ease up into
			// place through Track.Update.
			if(m_trackCount >3)
			{
				newtrackObject.transform.position = m_tracks[m_tracks.Count-1].GetComponentInChildren<TrackConnector>().transform.position - new Vector3(0, 30, 0);
				newtrackObject.GetComponent<Track>().SetTargetPos(m_tracks[m_tracks.Count-1].GetComponentInChildren<TrackConnector>().gameObject);	
			}else{
				newtrackObject.transform.position = m_tracks[m_tracks.Count-1].GetComponentInChildren<TrackConnector>().transform.position;			
				newtrackObject.GetComponent<Track>().SetTargetPos(m_tracks[m_tracks.Count-1].GetComponentInChildren<TrackConnector>().gameObject);	
			}
			newtrackObject.transform.rotation = m_tracks[m_tracks.Count-1].GetComponentInChildren<TrackConnector>().transform.rotation;
		}
		m_tracks.Add (newtrackObject);
		
		// Keeps four sections by removing the oldest once a fifth is added.
		if(m_tracks.Count >4)
		{
			if(m_trackCount == 6)
				FindObjectOfType<Craner>().StartDrop();

			GameObject go = m_tracks[0];
			m_tracks.RemoveAt(0);	
			Destroy(go);
		}
		// The very first section gets no obstacles.
		if(m_tracks.Count>1)
		{
			m_bSpawnComplete = false;
			StartCoroutine("SpawnObstacles", newtrackObject);
		}
	}
	
	public void TrackSectionComplete(Track trackSection)
	{
		// The index of the finished section is how many new sections to add, so reaching the end
		// of index 2 spawns two.
		int trackCount = m_tracks.IndexOf(trackSection.gameObject);
		StartCoroutine("SpawnTrackAsync", trackCount);
	}
	
	IEnumerator SpawnTrackAsync(int count)
	{
		for(int i=0; i<count; i++)
		{
			SpawnTrack();
			// Each spawn waits until its obstacle coroutine sets m_bSpawnComplete, so two fills
			// never share m_goodSpots at once.
			while (!NUSingletonMonoBehaviour<TrackManager>.Instance.m_bSpawnComplete)
			{
				yield return new WaitForEndOfFrame();
			}
		}
	}

	protected struct colorStruct
	{
		public ThemeManager.eColor color;
		public int	count;
		public float weight;
	}
	//goes through the track and tries to place powerups(hp/time etc)
	//	needs to find a good place to put a powerup (on the road surface):
	//	select a random part of the mesh
	//	take the height, direction normal, tilt of the track there
	//	place a copy of a powerup there
	private List<colorStruct> m_validColors;
	IEnumerator SpawnObstacles(GameObject track)
	{
		yield return new WaitForEndOfFrame();
		//while still not initialized, wait for a frame and try again
		while (track != null && !track.GetComponent<Track>().IsInitialized())
		{
			yield return new WaitForEndOfFrame();
		}

		placedObstacles.Clear ();
		m_goodSpots.Clear();
		m_validColors.Clear();

		// m_goodSpots holds the Track's own lists, so removing spots in AttemptPlacement also
		// empties the Track's face data.
		if(track.GetComponent<Track>().GetFaces(ThemeManager.eColor.RED) != null)
		{
			m_goodSpots[ThemeManager.eColor.RED] = track.GetComponent<Track>().GetFaces (ThemeManager.eColor.RED);
			colorStruct red;
			red.color = ThemeManager.eColor.RED;
			red.count = m_goodSpots[ThemeManager.eColor.RED].Count;
			red.weight = track.GetComponent<Track>().redSpawnWeight;
			m_validColors.Add (red);
		}
		if(track.GetComponent<Track>().GetFaces(ThemeManager.eColor.GREEN) != null)
		{
			m_goodSpots[ThemeManager.eColor.GREEN] = track.GetComponent<Track>().GetFaces (ThemeManager.eColor.GREEN);
			colorStruct green;
			green.color = ThemeManager.eColor.GREEN;
			green.count = m_goodSpots[ThemeManager.eColor.GREEN].Count;
			green.weight = track.GetComponent<Track>().greenSpawnWeight;
			m_validColors.Add (green);
		}

		if(track != null && m_goodSpots.Count > 0)
		{

			if(NUSingletonMonoBehaviour<GameManager>.Instance.NeedHealth())
			{
				ThemeManager.eColor color = PickColor();
				if(color != ThemeManager.eColor.NONE)
				{
					GameObject pickupInstance = (GameObject)Instantiate(Resources.Load ("Pickups/Health"));
					AttemptPlacement(track, pickupInstance, color);
					yield return new WaitForEndOfFrame();
				}
			}
			//  sometimes, in addition to the standard obstacles, drop an obstacle
			ThemeManager.eColor returnedColor = PickColor();
			if(returnedColor != ThemeManager.eColor.NONE)	//	if there are no obstacle locations, we can't spawn more
			{
				//	I WANT SIGNS!!
				if(m_trackCount == 2)	//	just once
				{
					m_badObstacles.Add ( Resources.Load ("Obstacles/General/Danger Sign"), 1f);	//	and add it
				}
				
				if(m_trackCount%5 == 0)					//	just once every 5 tracks
				{
					m_badObstacles.AdjustWeight (1, m_badObstacles.GetWeight (1) + 0.1f);
				}

				if(m_trackCount == 10)					//	just once
				{
					//	buff the seeker up a little.  More occasional
					m_badObstacles.Add ( Resources.Load ("Obstacles/General/SeekerBall"), 0.3f);
				}
				if(m_trackCount % 10 == 0)					//	just once every 10 tracks
				{
					m_badObstacles.AdjustWeight (2, m_badObstacles.GetWeight (2) + 0.25f);
				}
				
				// One extra obstacle per ten sections, clamped to 1..10, e.g. section 25 gives 2, while
				// the colour has spots left.
				int badCount = (int)(m_trackCount/10.0f);
				badCount = Mathf.Clamp(badCount, 1,10);
				for(int i=0; i<badCount && m_goodSpots[returnedColor].Count > 0; i++)
				{
					GameObject badObstacleInstance = (GameObject)Instantiate(m_badObstacles.GetRandomObject ());
					AttemptPlacement(track, badObstacleInstance, returnedColor);
					yield return new WaitForEndOfFrame();
				}

			}
			
			// Gives up after six failed placements so a crowded section does not loop.
			int failedAttempts = 0;
			for(int i=0; i<ThemeManager.Instance.GetObstacleCount(); i++)
			{
				ThemeManager.eColor color = PickColor();
				if(color == ThemeManager.eColor.NONE)
				{
					break;
				}
				
				GameObject obstacleInstance = ThemeManager.Instance.GetPlaceableObject(color);
				if(AttemptPlacement(track, obstacleInstance, color) == false)
				{
					failedAttempts++;
					if(failedAttempts>5)
					{
						break;
					}
				}
				yield return new WaitForEndOfFrame();
			}
		}
		m_bSpawnComplete = true;
	}

	/// <summary>
	/// Drops colours with no spots left and tries again; NONE means nothing can be placed.
	/// </summary>
	private ThemeManager.eColor PickColor()
	{
		ThemeManager.eColor color = ThemeManager.eColor.NONE;
		while(m_validColors.Count > 0 && color == ThemeManager.eColor.NONE)
		{
			colorStruct pickedColor = m_validColors[WeightedRandomColorIndex()];
			if(m_goodSpots[pickedColor.color ].Count == 0)
			{
				m_validColors.Remove(pickedColor);	
			}else{
				color = pickedColor.color ;
			}
		}
		return color;
	}

	/// <summary>
	/// Each colour's chance is its spot count times its weight; the total is cast to int, so
	/// weights summing below 1 give a range of only 0.
	/// </summary>
	private int WeightedRandomColorIndex()
	{
		float totalWeight = 0;
		float threshold = 0;
		int index = 0;

		foreach(colorStruct value in m_validColors)
		{
			totalWeight += m_goodSpots[value.color].Count * value.weight;
		}
		int randomVal = UnityEngine.Random.Range(0, (int)totalWeight);
		foreach(colorStruct value in m_validColors)
		{
			threshold += m_goodSpots[value.color].Count * value.weight;
			
			if (threshold > randomVal)
				return index;
			
			index++;
		}
		return index-1;
	}

	public Vector3 GetRotationForPos(Vector3 pos)
	{
		if(m_tracks !=null && m_tracks.Count > 1)
		{
			return m_tracks[m_currentTrack].GetComponent<Track>().GetRotationForPos(pos);
		}else{
			return new Vector3(0,0,0);
		}
	}
	
	public float PercentageTrackComplete(Vector3 pos)
	{
		if(m_tracks !=null && m_tracks.Count > 1)
		{
			return m_tracks[m_currentTrack].GetComponent<Track>().PercentageTrackComplete(pos);
		}else{
			return 0;
		}
	}

	public float GetHeightForPos(Vector3 pos)
	{
		if(m_tracks !=null && m_tracks.Count > 1)
		{
			return m_tracks[m_currentTrack].GetComponent<Track>().GetHeightForPos(pos);
		}else{
			return 0;
		}
	}

	public Vector3 GetConnectorPos()
	{
		if(m_tracks != null && m_tracks.Count > 1)
		{
			return m_tracks[m_currentTrack].GetComponent<Track>().GetConnectorPos();
		}else{
			return new Vector3(0,0,0);
		}
	}

	bool m_LevelCleanup = false;
	/// <summary>
	/// Pick a random spot, and attempt to place a pickup there
	/// </summary>
	/// <returns><c>true</c>, if placement was attempted, <c>false</c> otherwise.</returns>
	/// <param name="track">Track.</param>
	/// <param name="ob">Ob.</param>
	private bool AttemptPlacement(GameObject track, GameObject ob, ThemeManager.eColor color)
	{
		if(m_LevelCleanup == true)
			return false;

		// Range with ints leaves out the top, so any spot up to the last can be picked.
		int spotIndex = UnityEngine.Random.Range(0, m_goodSpots[color].Count);

		Track.faceData faceData = m_goodSpots[color][spotIndex];
		Vector3 pos = faceData.center;


		//parent it to a particular node under the track
		ob.transform.parent = track.transform.FindChild("geo");

		if(ob.transform.parent == null)	//	this will prevent a null ref, since the ProBuilder applied to the pickup
		{								//	     isn't actually placed on the track node (since it's near 0,0,0).

			Debug.Log(ob + " is missing a node called 'geo'");

		}
		ob.transform.localPosition = pos;					// Move it to its center

		//get the orientation along the track center and set this object to be aligned with it
		Vector3 trackRot = track.GetComponent<Track>().GetRotationForPos(ob.transform.position);

		//align to face
		if(ob.GetComponent<PlaceableObject>()!=null && ob.GetComponent<PlaceableObject>().alignToNormal == true)
		{


			//start with up...
			Vector3 localUp = track.transform.rotation * faceData.normal;
			ob.transform.LookAt(ob.transform.position - trackRot, localUp);
		}else{
			ob.transform.LookAt(ob.transform.position - trackRot);
		}


		if(ob.GetComponent<PlaceableObject>() == null)
		{
			Debug.Log (ob + " appears to be missing an obstacle script");
		}

		//do we collide with another object we've spawned? if so, remove this one.
		foreach(PlaceableObject placedob in placedObstacles)
		{
			Bounds b = ob.collider.bounds;
			if(b.Intersects(placedob.collider.bounds))
			{
				Destroy(ob);
				return false;
			}
		}

		//	we got here - the object is a supported placeable object, doesn't intersect any placed objects

		//register it
		placedObstacles.Add (ob.GetComponent<PlaceableObject>());


		//	we got here - the object is a supported placeable object, doesn't intersect any placed objects
		//	and is, as of this point, in the scene and has a good position

		//remove the color entry from the dictionary
		m_goodSpots[color].RemoveAt(spotIndex);
	
		//	remove all the points near this one, since we've filled this spot up.
		List<Track.faceData> badValues = new List<Track.faceData>();		//	next time we iterate the list, we can remove these all
		foreach(Track.faceData goodPoint in m_goodSpots[color] )
		{
			float dist = (goodPoint.center - pos).magnitude;

			// Clears nearby spots within the object's larger half-width, e.g. extents x 2 and z 3
			// clear all spots closer than 3.
			if(dist <ob.collider.bounds.extents.x || dist < ob.collider.bounds.extents.z)
			{
				badValues.Add (goodPoint);
			}
		}
		//and remove
		foreach(Track.faceData bad in badValues)
		{
			m_goodSpots[color].Remove (bad);
		}

		return true;
	}


	WeightedList m_badObstacles;
}
