/*
 * Acts as a one-shot trick trigger. A driver entering it outside a slip zone, while no trick is
 * running, is snapped to Root and parented to it. Its rigidbody is made kinematic, its box
 * collider is disabled, and Root's animation plays. The shared m_bDoingTrick flag blocks other
 * tricks until Update sees the animation leave its state. At that point it restores physics and
 * gives the driver an exit velocity.
 */
using UnityEngine;

public class TrickObject : PlaceableObject {

	public string AnimName = "BridgeJump";
	public GameObject Root;

	public Vector3 exitVelocity;

	bool m_bPlaying = false;
	bool bTriggered = false;
	void OnTriggerEnter(Collider coll){
		if(NUSingletonMonoBehaviour<GameManager>.Instance.m_bDoingTrick || bTriggered){
			return;
		}
		driver = coll.gameObject.GetComponent<IDriver>();
		if(driver != null && !NUSingletonMonoBehaviour<GameManager>.Instance.InSlipZone(coll.gameObject)){
			bTriggered = true;

			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Obstacles/sfxTrickEffect");

			NUSingletonMonoBehaviour<GameManager>.Instance.m_bDoingTrick = true;

			driver.gameObject.GetComponent<Rigidbody>().MovePosition(Root.transform.position);
			driver.gameObject.GetComponent<Rigidbody>().MoveRotation(Root.transform.rotation);
			driver.transform.parent = Root.transform;

			Root.GetComponent<Animator>().Play(AnimName,0,0);

			driver.gameObject.GetComponent<Rigidbody>().isKinematic = true;
			driver.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
	IDriver driver;
	Vector3 lastPosition;
	void Update () {
		// Release waits until the Animator actually reports the trick state, so the frames before
		// the state starts are not mistaken for the animation having ended.
		if(Root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(AnimName)){
			m_bPlaying = true;
		}
		if(m_bPlaying && driver!=null){
			if(!Root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(AnimName)){
				m_bPlaying = false;
				driver.gameObject.GetComponent<Rigidbody>().isKinematic = false;
				driver.transform.parent = null;
				if(exitVelocity == Vector3.zero){
					// A zero exitVelocity means the speed comes from the last snapped step. For
					// example, a move of 0.2 units over a 0.02 second frame gives 10 units per
					// second.
					driver.gameObject.GetComponent<Rigidbody>().velocity = (driver.transform.position - lastPosition)/Time.deltaTime;
				}else{
					// exitVelocity is given in this object's local space and turned into world
					// space by its rotation.
					driver.gameObject.GetComponent<Rigidbody>().velocity = this.transform.rotation * exitVelocity;
				}
				driver.gameObject.GetComponent<BoxCollider>().enabled = true;
				NUSingletonMonoBehaviour<GameManager>.Instance.m_bDoingTrick = false;
			}
		}
		if(m_bPlaying && driver!=null){
			// lastPosition is recorded before the snap to Root, which is what the derived exit
			// speed measures from.
			lastPosition = driver.transform.position;
			driver.transform.position = Root.transform.position;
			driver.transform.rotation = Root.transform.rotation;
		}
	}
}
