/*
 * Writes UV2 for this object's shared mesh, mapping each vertex's x and z into 0..1 across the
 * mesh bounds. This is the same mapping Track uses.
 */
using UnityEngine;

public class UVSave : MonoBehaviour {
	// GENERATE UV2 REFERENCES
	//vertices and bounds
	public void Save ()
	{
		MeshFilter mf = this.GetComponent<MeshFilter>();
		
		//	UV2 Gen
		Mesh m = mf.sharedMesh;
		Vector3[] vec = m.vertices;
		Vector2[] vecout = new Vector2[vec.Length];
		for(int i=0; i<vecout.Length; i++)
		{
			vecout[i].x = Normalized (vec[i].x, m.bounds.max.x, m.bounds.min.x);
			vecout[i].y = Normalized (vec[i].z, m.bounds.max.z, m.bounds.min.z);
		}
		m.uv2 = vecout;
	}
	
	public float Normalized(float value, float max, float min)
	{
		return (value - min)/ (max - min);
	}
}
