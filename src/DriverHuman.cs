/*
 * Steers the player's vehicle from touch or mouse input on each physics step. The horizontal
 * screen position of a press sets a steering offset, and the vehicle turns toward a point ahead of
 * the camera and drives. While the GameManager reports the vehicle in a slip zone, presses are
 * ignored and the model spins instead, until two full turns end the slip.
 */
using UnityEngine;

public class DriverHuman : IDriver
{
	/// <summary>
	/// Returns the first touch, or else the held left mouse button, in screen pixels; (-1,-1) means
	/// no press or a press over UI. Any press sets m_bStarted, even one over UI, and that ends the
	/// idle braking in FixedUpdate.
	/// </summary>
	private Vector2 GetTouch()
	{
		if (Input.touches.GetLength(0) > 0)
		{
			m_bStarted = true;
			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
			{	//return first touch not over the UI
				return Input.touches[0].position;
			}
		}
		else if (Input.GetMouseButton(0))
		{
			m_bStarted = true;
			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
			{	
				return Input.mousePosition;
			}
		}
		return new Vector2(-1, -1);	//off screen
	}

	/// <summary>
	/// Casts a ray up to 100 units from every camera through the point, hitting only the UI layer,
	/// and returns true on the first hit.
	/// </summary>
	bool HitGUI(Vector2 screenPos)
	{
		int layerMask = (1 << Globals.LAYER_UI);
		RaycastHit hit;
		bool hitResult = false;
		foreach (var cam in Camera.allCameras)
		{
			var r = cam.ScreenPointToRay(screenPos);
			Physics.Raycast(r, out hit, 100, layerMask);
			if (hit.collider != null)
			{
				hitResult = true;
				break;
			}
		}
		return hitResult;
	}

	protected void FixedUpdate()
	{
		base.FixedUpdate();
		
		// Testing x > 0 rejects the (-1,-1) no-press result.
		if (GetTouch().x > 0 && !NUSingletonMonoBehaviour<GameManager>.Instance.InSlipZone(this.gameObject))
		{
			// Maps the press x to a steering offset in -0.5..0.5: on a 1000-pixel-wide screen, x =
			// 750 gives 0.25, right of centre.
			m_dir = (GetTouch().x / Screen.width) - 0.5f;
						
			// The target lies 10 units along the camera's forward and up to 10 units to either
			// side (offset times 20).
			Vector3 pos = transform.position + Camera.main.transform.forward * 10 + Camera.main.transform.right * m_dir * 20;
			Vector3 trackDir = NUSingletonMonoBehaviour<TrackManager>.Instance.GetRotationForPos(transform.position);
			//find fwd facing wrt track direction
			Vector3 dir = pos - transform.position;
			dir.Normalize();
			if (trackDir == new Vector3(0,0,0))
			{	//in large flat area
				trackDir = transform.forward;
			}

			// Turns only when the target is within about 84 degrees of the track direction (dot
			// above 0.1) and the vehicle is not in a force field.
			float dot = Vector3.Dot(dir, trackDir);
			if (dot > 0.1 && !Globals.g_bInForceField)
			{	//ignore sharp turns
				steering.RotateVehicleToward(pos);
			}

			driveTrain.Drive(true, true);
			rotAngle = 0;
		}
		else if (!m_bStarted)
		{	//Idle
			driveTrain.Brake();
		}		
		else if (NUSingletonMonoBehaviour<GameManager>.Instance.InSlipZone(this.gameObject) && !GetComponent<Rigidbody>().isKinematic)
		{	
			//rotate part of the vehicle for character
			Quaternion spinSave = Quaternion.AngleAxis(rotAngle, new Vector3(0, 1, 0));
			// The spin slows as the angle nears 720: at 0 the factor is 1 (1300 degrees per
			// second), at 540 it is 0.25, and it never drops below 0.2.
			float spinSpeedFactor = Mathf.Max((720 - Mathf.Abs(rotAngle)) / 720.0f, 0.2f);
			// The spin direction follows the side of the last steering offset kept in m_dir.
			if (m_dir > 0)
			{
				rotAngle += 1300 * spinSpeedFactor * Time.fixedDeltaTime;
			}
			else
			{
				rotAngle -= 1300 * spinSpeedFactor * Time.fixedDeltaTime;
			}
			
			// The model shows the angle from before this step's increment.
			m_geo.localRotation = spinSave;
			// After two full turns the model is reset, and the GameManager clears the slip and
			// restores the camera.
			if (rotAngle > 720 || rotAngle < -720)
			{	//finish after two spins
				rotAngle = 0;
				spinSave = Quaternion.AngleAxis(rotAngle, new Vector3(0, 1, 0));
				m_geo.transform.localRotation = spinSave;
				NUSingletonMonoBehaviour<GameManager>.Instance.ExitSlipZone(this.gameObject);				
			}
		}
	}
}
