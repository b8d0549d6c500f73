/*
 * When a driver first enters this trigger, it reports the Track two levels up to TrackManager;
 * later entries are ignored.
 */
using UnityEngine;

public class TrackConnector : MonoBehaviour {

	bool m_bEnabled = true;
	void OnTriggerEnter(Collider other) {
		if (other.GetComponent<IDriver>() != null && m_bEnabled) {
			m_bEnabled = false;
			NUSingletonMonoBehaviour<TrackManager>.Instance.TrackSectionComplete(this.gameObject.transform.parent.parent.GetComponent<Track>());
		}
	}
}
