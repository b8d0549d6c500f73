/*
 * Animation events drive this marker. SetAnimationBool raises the player's Jumping flag, and
 * Update clears it once the drive train is grounded. SetCamera takes the camera over from
 * CameraTrack and swings its offset from the current target to 6 units behind the marker. One
 * second later, ResetCamera swings it back and then releases the override.
 */
using UnityEngine;

public class TrickMarker : MonoBehaviour {

	bool m_bCamera = false;
	bool m_bCameraOut = false;
	Vector3 CameraLoc;
	Vector3 OrigLoc;
	Vector3 OrigLookOffset;
	Vector3 LookOffset;
	float time = 0;

	public void SetAnimationBool(float time){
		NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().GetComponentInChildren<Animator>().SetBool("Jumping", true);
	}

	public void SetCamera(){
		m_bCamera = true;
		m_bCameraOut = false;
		CameraLoc = Camera.main.GetComponent<CameraTrack>().PosTarget;
		OrigLoc = Camera.main.GetComponent<CameraTrack>().PosTarget;
		OrigLookOffset = Camera.main.GetComponent<CameraTrack>().LookOffset;
		Camera.main.GetComponent<CameraTrack>().Override(true);
		time = 0;
		// Since time grows by 3 per second, the swing-in finishes after about a third of a second.
		// Slerp clamps above 1, so the camera then holds behind the marker until this call fires.
		Invoke("ResetCamera", 1);
	}

	public void ResetCamera(){
		m_bCameraOut = true;
		time = 0;
	}

	// Update is called once per frame
	void Update () {
		if(NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer() && NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().GetComponent<IDriveTrain>().IsGrounded()){
			NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().GetComponentInChildren<Animator>().SetBool("Jumping", false);
		}
		if(m_bCamera){
			if(!m_bCameraOut){
				time += Time.deltaTime * 3;
				CameraLoc = Vector3.Slerp(OrigLoc,this.transform.rotation * 
				                          new Vector3(0,0,-6), time);
				LookOffset = Vector3.Slerp(OrigLookOffset,new Vector3(0,0,0), time);
			}else{
				time += Time.deltaTime * 3;
				// The return end is read from CameraTrack each frame, so the camera returns to
				// wherever that target has moved.
				CameraLoc = Vector3.Slerp(this.transform.rotation * new Vector3(0,0,-6), 
				                          Camera.main.GetComponent<CameraTrack>().PosTarget , time);
				LookOffset = Vector3.Slerp(new Vector3(0,0,0),OrigLookOffset , time);
				if(time >= 1){
					Camera.main.GetComponent<CameraTrack>().Override(false);
					m_bCamera = false;
				}
			}
			// Both offsets are relative to the player, so the camera keeps following the player
			// throughout the override.
			Camera.main.transform.position = NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position + CameraLoc;
			Camera.main.transform.LookAt(NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().transform.position + LookOffset);
		}
	}
}
