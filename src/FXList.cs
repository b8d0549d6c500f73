/*
 * Switches all listed effect objects on or off together, as bonus mode does.
 */
using UnityEngine;
using System.Collections.Generic;

public class FXList : MonoBehaviour 
{
	public List<GameObject> m_Fx;

	public void Enable(bool on)
	{
		foreach (var f in m_Fx)
		{
			f.SetActive(on);
		}
	}

}
