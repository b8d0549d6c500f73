/*
 * Each frame, turns the digit wheels in m_columns from the distance field, from units in column 0
 * up to thousands in column 3. Each digit step is 36 degrees about the x axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class Odometer : MonoBehaviour 
{
	UnityEngine.Vector3 orig;

	public List<GameObject> m_columns;

	void Start () 
	{
		orig = transform.eulerAngles;
	}
	
	void ConvertDistanceToRotation(float distance)
	{
		float value	= distance;
		int digits	= 4;

		SetWheelTo(m_columns[3], value / 1000.0f, 0.98f);
		// Since digits / 4 is 1, each step removes the leading digit: 1234.5 leaves 234.5, then
		// 34.5, then 4.5.
		value -= (digits / 4) * 1000 * (int)(value / 1000.0f);
		SetWheelTo(m_columns[2], value / 100.0f, 0.9f);
		value -= (digits / 4) * 100 * (int)(value / 100.0f);
		SetWheelTo(m_columns[1], value / 10.0f, 0.8f);
		value -= (digits / 4) * 10 * (int)(value / 10.0f);
		SetWheelTo(m_columns[0], value, 0.5f);
	}


	void SetWheelTo(GameObject column, float i, float flipThreshold)
	{
		// A wheel moves only once the fraction passes flipThreshold and otherwise keeps its last
		// angle. For 4.75 on column 0, the fraction 0.75 is past 0.5, the multiplier is 2, and the
		// wheel turns to 144 + 18 = 162 degrees.
		float value = i - (int)i;
		if ( value > flipThreshold )
		{
			float flipMultiplier = 1/(1-flipThreshold);
			column.transform.eulerAngles = transform.eulerAngles - new UnityEngine.Vector3(36*Mathf.Floor(i) + ((value-flipThreshold)*flipMultiplier)*36, 0, 0);
		}
	}
	// Update is called once per frame
	void Update () 
	{
		ConvertDistanceToRotation(distance);
	}
	
	public float distance;

}
