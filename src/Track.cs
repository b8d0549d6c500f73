/*
 * Scans the "geo" child mesh for red and green vertex-coloured triangles and stores each one's
 * centre and upward normal in two serialized lists, which GetFaces hands out by colour.
 * BuildFaceData fills those lists and then writes UV2. Update writes UV2 on its first frame, then
 * eases the track from the position captured by SetTargetPos toward a target object. The position
 * queries blend between the track's own transform and its connector's transform, weighting each
 * end by the squared distance to the other end.
 */
using UnityEngine;
using System.Collections.Generic;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;

[System.Serializable]
public class Track : MonoBehaviour {

	private GameObject m_trackGeo = null;
	[SerializeField]
	private TrackConnector m_trackConnector = null;

	[HideInInspector][SerializeField]
	private List<faceData> m_validFacesRed = null;
	[HideInInspector][SerializeField]
	private List<faceData> m_validFacesGreen = null;

	/// <summary>
	/// One candidate spot: the colour of the face's first vertex, its centre in mesh local space,
	/// and a normal flipped so its y is never negative.
	/// </summary>
	[System.Serializable]
	public struct faceData
	{
		public Color color;
		public Vector3 center;
		public Vector3 normal;
	};

	/// <summary>
	/// Multiplied by the face counts of each colour when TrackManager picks which colour to place
	/// an object on.
	/// </summary>
	public float redSpawnWeight = 1;
	public float greenSpawnWeight = 1;

	/// <summary>
	/// Needs "geo" and "geo/connector" under this object; if either is missing it logs an error and
	/// returns with the lists unchanged. Otherwise both lists are cleared and rebuilt, so calling
	/// it again does not duplicate faces.
	/// </summary>
	public void BuildFaceData(){
		if(m_trackGeo == null)
		{
			Transform geo = this.transform.FindChild("geo");
			if(geo != null)
				m_trackGeo = geo.gameObject;
		}
		//	"geo" is a safe name, i suppose changing it wouldn't be too hard
		if(m_trackGeo == null)
		{
			Debug.LogError ("FAILED: Missing 'geo'");
			return;
		}
		if(m_trackConnector == null)
		{
			Transform connector = this.transform.FindChild ("geo/connector");
			if(connector != null)
				m_trackConnector = connector.gameObject.GetComponent<TrackConnector>();
		}
		if(m_trackConnector == null)
		{
			Debug.LogError ("FAILED: TrackConnector missing! Should be child node of geo called 'connector'");
			return;
		}


		if(m_validFacesRed == null)
		{
			m_validFacesRed = new List<faceData>();
		}
		if(m_validFacesGreen == null)
		{
			m_validFacesGreen = new List<faceData>();
		}
		
		m_validFacesRed.Clear ();
		m_validFacesGreen.Clear ();

		MeshFilter mf = m_trackGeo.GetComponent <MeshFilter>();
		Mesh m = mf.sharedMesh;
		int[] triangles = m.triangles;
		// Each triangle's colour is decided by its first vertex only; faces that are neither
		// exactly red nor exactly green are skipped.
		for(int i=0;i<triangles.GetLength (0); i+=3)
		{
			int i1 = triangles[i];
			int i2 = triangles[i+1];
			int i3 = triangles[i+2];
			ThemeManager.eColor c = ThemeManager.eColor.NONE;

			if(m.colors[i1] == Color.red)
			{
				c = ThemeManager.eColor.RED;
			}
			if(m.colors[i1] == Color.green)
			{
				c = ThemeManager.eColor.GREEN;
			}
			if(c != ThemeManager.eColor.NONE)
			{
				Vector3 center = ((m.vertices[i1]+m.vertices[i2]+m.vertices[i3])/3.0f);
				Vector3 v1 = m.vertices[i1]-m.vertices[i2];
				Vector3 v2 = m.vertices[i2]-m.vertices[i3];
				v1.Normalize ();
				v2.Normalize ();
				// The cross product of the two edge directions gives the face normal. Because it
				// is then flipped to point up, the triangle's winding does not matter.
				Vector3 n1 = Vector3.Cross (v1, v2);	//	surface normal
				if(n1.y<0.0f)				//	Point it up
				{
					n1 = -n1;
				}
			
				faceData fd;
				fd.center = center;
				fd.color = m.colors[i1];
				fd.normal = n1;

				if(c == ThemeManager.eColor.RED)
				{
					m_validFacesRed.Add ( fd );
				}else if(c == ThemeManager.eColor.GREEN){
					m_validFacesGreen.Add ( fd );
				}

			}

		}
		Debug.Log ("Face data calculated. "+m_validFacesRed.Count+" red locations discovered");
		Debug.Log ("Face data calculated. "+m_validFacesGreen.Count+" green locations discovered");

		GenerateUV2 (mf);
	}

	// Update is called once per frame
	void Update () {
		// UV2 is regenerated once, on the first frame this component updates.
		if(!AfterProBuilder)
		{
			AfterProBuilder = true;
			GenerateUV ();
		}
		if(t == 0)
			t += Time.deltaTime;
		else{
			// The step shrinks as t nears 1, but the 0.2 term keeps it moving, so t always reaches
			// 1. For example, with a delta of 0.02 and t at 0.5, t grows by 0.02*(1+0.2)=0.024.
			// The value t advances even while there is no target object.
			t += Time.deltaTime*2 * (1 - t) + Time.deltaTime*0.2f;
		}
		if(t >= 1)
		{
			if(m_TargetObject != null)
				this.transform.position = m_TargetObject.transform.position;
		}else{
			if(m_TargetObject != null)
				this.transform.position = Vector3.Slerp (m_OrigPos, m_TargetObject.transform.position, t);
		}
	}

	private GameObject m_TargetObject = null;
	private Vector3 m_TargetPos;
	private Vector3 m_OrigPos;
	private float t = 0;
	bool AfterProBuilder = false;

	public bool IsInitialized()
	{
		return true;
	}
	public List<faceData> GetFaces()
	{
		return GetFaces (ThemeManager.eColor.RED);
	}
	public List<faceData> GetFaces(ThemeManager.eColor color)
	{
		switch(color)
		{
		case ThemeManager.eColor.RED:
			return m_validFacesRed;
		case ThemeManager.eColor.GREEN:
			return m_validFacesGreen;
		case ThemeManager.eColor.NONE:
		default:
			return null;
		}
	}

	/// <summary>
	/// Stores the current position as the start of the slide. t is not reset, so the slide only
	/// runs the first time.
	/// </summary>
	public void SetTargetPos(GameObject targetObject)
	{
		m_TargetObject = targetObject;
		m_OrigPos = this.transform.position;
	}

	public Vector3 GetRotationForPos(Vector3 pos)
	{
		if (m_trackConnector == null) {
			return new Vector3 (0, 0, 0);
		}
				//  invert them
		float f1 = (pos - this.transform.position).sqrMagnitude;
		float f2 = (pos - m_trackConnector.transform.position).sqrMagnitude;
		// Each forward is weighted by the squared distance to the other end. For example, a point
		// 1 unit from the start and 3 from the connector gives 9*forward + 1*connector forward, so
		// the nearer end dominates.
		Vector3 rVec = f2*this.transform.forward + f1*(m_trackConnector).transform.forward;
		rVec.Normalize();
		return rVec;
	}

	public float PercentageTrackComplete(Vector3 pos)
	{
		if (m_trackConnector == null) {
			return 0f;
		}
		float f1 = (pos - this.transform.position).sqrMagnitude;
		float totalDist = (this.transform.position - m_trackConnector.transform.position).sqrMagnitude;
		// This is a ratio of squared distances, so a point halfway along a straight track returns
		// 0.25, not 0.5.
		return f1 / totalDist;
	}

	public float GetHeightForPos(Vector3 pos)
	{
		float f1 = (pos - this.transform.position).sqrMagnitude;
		float f2 = (pos - m_trackConnector.transform.position).sqrMagnitude;
		// Uses the same inverse weighting as the rotation. With start y=0, connector y=10, and
		// distances 1 and 3, the result is (9*0+1*10)/10 = 1.
		return (f2*this.transform.position.y + f1*m_trackConnector.transform.position.y) / (f1 + f2);
	}

	public Vector3 GetConnectorPos()
	{
		return m_trackConnector.transform.position;
	}

	#region UV
	/// <summary>
	/// Uses the mesh's bounds to generate UV2 coordinates
	/// </summary>
	public void GenerateUV()
	{
		
		if(m_trackGeo == null)
		{
			m_trackGeo = this.transform.FindChild("geo").gameObject;
		}
		MeshFilter mf = m_trackGeo.GetComponent<MeshFilter>();
		GenerateUV2 (mf);
	}

	private void GenerateUV2(MeshFilter f)
	{
		if(f == null)
			return;
		if(f.sharedMesh == null)
			return;
		
		Mesh m = f.sharedMesh;
		Vector3[] vec = m.vertices;
		Vector2[] vecout = new Vector2[vec.Length];
		for(int i=0; i<vecout.Length; i++)
		{
			// Maps world-independent mesh x and z into 0..1 across the bounds. For example, bounds
			// x of -5..5 put a vertex at x=0 at u=0.5. The result is written to the shared mesh,
			// so every user of that mesh sees it.
			vecout[i].x = Normalized (vec[i].x, m.bounds.max.x, m.bounds.min.x);
			vecout[i].y = Normalized (vec[i].z, m.bounds.max.z, m.bounds.min.z);
		}
		m.uv2 = vecout;
	}
	
	public float Normalized(float value, float max, float min)
	{
		return (value - min)/ (max - min);
	}
	#endregion

}
