using UnityEngine;
using System.Collections.Generic;
	
/// <summary>
/// Drives toward navPoints in ascending order, choosing at random among points that share the same
/// order.
/// </summary>
public class DriverAI : IDriver
{
	private List<navPoint> navPoints;
		
	navPoint currentNav;

	int currentOrder = 0;


	// holder for candidates with the same order
	private List<navPoint> candidates;
	
	// Use this if you need to set up anything before the first Update call()	
	void Awake()
	{
		navPoints = new List<navPoint>();
		candidates = new List<navPoint>();
		
		foreach( navPoint np in FindObjectsOfType<navPoint>())
		{
			navPoints.Add(np);
		}
		
		SelectNavPoint();
	}
	
	
	void SelectNavPoint()
	{
		// reset
		candidates.Clear();
		// Advances one order per call. When no point has that order, the search retries at order
		// 0, so at least one navPoint must have order 0 or this loop never exits.
		currentOrder++;
				
		while (candidates.Count == 0)
		{
			foreach( navPoint np in FindObjectsOfType<navPoint>())
			{
				if ( np.order == currentOrder )
				{
					candidates.Add(np);
				}
			}
			if (candidates.Count == 0)
			{
				currentOrder = 0;
			}
		}
		
		
		int Idx = Random.Range(0, candidates.Count);

		currentNav = candidates[Idx];
		
	}
	
	public void NavComplete()
	{
		// Advances to the next order group.
		SelectNavPoint();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (currentNav != null) 
		{		
			steering.RotateVehicleToward(currentNav.transform.position);
		
			driveTrain.Drive(true,true);
		}
	}
};
