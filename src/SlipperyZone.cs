/*
 * Reports any object with an IDriveTrain that enters this trigger to GameManager as entering a
 * slip zone and, when ShowMud is set, splashes MudColor on the HUD with a splat sound.
 */
using UnityEngine;

public class SlipperyZone : PlaceableObject
{
	private bool m_bTriggered = false;
	public Color MudColor = Color.black;
	public bool ShowMud = false;

	//check if something enters us

	void OnTriggerEnter( Collider coll )
	{

		// Colliders without an IDriveTrain component are ignored.
		IDriveTrain driveTrain = coll.gameObject.GetComponent<IDriveTrain>();
		if( driveTrain != null && m_bTriggered == false )
		{
			GameManager.Instance.EnterSlipZone( coll.gameObject );

			if( ShowMud == true )
			{
				HUD.Instance.ShowMud( MudColor );
				SoundManager.Instance.Play( "Audio/Obstacles/sfxPaintSplat" );
			}
		}

	}

	void OnTriggerExit( Collider coll )
	{
		IDriveTrain driveTrain = coll.gameObject.GetComponent<IDriveTrain>();
		if( driveTrain != null )
		{

		}
	}
}
