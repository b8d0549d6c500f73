/*
 * Moves the main camera each frame to the target's position plus an offset, PosTarget, and aims it
 * at the target plus LookOffset. SetTarget must run first to seed that offset. Update skips all
 * movement while Override is on, and otherwise picks a mode: SLIP keeps the offset fixed, FOLLOW
 * swings it around the vertical axis toward the target's back, and SPIN turns it at a constant
 * rate.
 */
using UnityEngine;

public class CameraTrack : MonoBehaviour 	
{
	public enum eCameraMode
	{
		FOLLOW,
		SLIP,
		SPIN,
	}
	
    public CameraTarget 	target;
    public float 					height;
    public float				    distance;
	
	private Vector3				    LookTarget;
	public  Vector3				    LookOffset;
	public  Vector3				    PosTarget;
    public  float                   maxViewAngle = 95.0f;
	private Vector3                 OverrideTarget;
	private Vector3                 OverrideCurrent;
	private bool                    m_Override;
	
	public eCameraMode CameraMode;
	public float CAMERA_SPEED = 50.0f;
	
	
    public void SetTarget (CameraTarget t)
    {
        target = t;
        height = t.offset.y;
        distance = t.offset.z;
		LookTarget = t.transform.position;
        LookOffset = t.lookOffset;
        // The offset is in world axes, not the target's own: an offset with y 3 and z 8 gives
        // PosTarget (0, 3, -8).
        PosTarget = new Vector3(0, height, -distance);
    }
	
	public void Override (bool o)
	{
		m_Override = o;
	}
	
	private void DoSlipMode()
	{
		if (target != null)
		{
			Camera.main.transform.position = target.gameObject.transform.position + PosTarget;
			Camera.main.transform.LookAt(target.gameObject.transform.position + LookOffset);
		}
	}
								
								
	private void DoFollowMode()
	{
		if (target != null)
		{
			Vector3 cameraTargetDif = new Vector3(PosTarget.x, 0, PosTarget.z);
			cameraTargetDif.Normalize();
			
			float dot = Vector3.Dot(-target.gameObject.transform.forward, cameraTargetDif);
            if(dot < maxViewAngle)
            {
                float dot2 = Vector3.Dot(target.gameObject.transform.right, cameraTargetDif);
                    // dot2 is the sideways share of the flat offset direction, and it turns the
                    // offset by that many times CAMERA_SPEED degrees per second. A camera fully on
                    // the target's right (dot2 = 1) at 50 speed and 0.02 s per frame turns 1
                    // degree toward behind. Directly behind, dot2 is 0 and it stops.
                    PosTarget = Quaternion.Euler(0, dot2 * CAMERA_SPEED * Time.deltaTime, 0) * PosTarget;
				}
            
            Camera.main.transform.position = target.gameObject.transform.position + PosTarget;
			
			Camera.main.transform.LookAt(target.gameObject.transform.position + LookOffset);
		}
	}
	
	
	private void DoSpinMode()
	{
		// SPIN ignores the target's heading and aims 2 units above its position, so target must
		// already be set.
		PosTarget = Quaternion.Euler(0, CAMERA_SPEED * Time.deltaTime, 0) * PosTarget;
		
		
		Camera.main.transform.position = target.gameObject.transform.position + PosTarget;
		Camera.main.transform.LookAt(target.gameObject.transform.position + new Vector3(0, 2, 0));
	}
	
	
	public void SetCameraMode( eCameraMode mode )
	{
		CameraMode = mode;
	}
	
    void Update ()
    {
		if (m_Override)
		{
			return;
		}
		
		if (CameraMode == eCameraMode.SPIN)
		{
			DoSpinMode();
		}
		else if (CameraMode == eCameraMode.SLIP)
		{
			DoSlipMode();
		}
		else
		{
			DoFollowMode();
		}
    }   
}
