/*
 * Shows or hides this object's children as a tracked target is found or lost. In Start it
 * registers itself with the TrackableBehaviour on the same object, which then calls
 * OnTrackableStateChanged. DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other
 * status counts as lost. Found enables all child renderers and colliders and writes the target
 * name to DebugGUI.msg. Lost disables them and clears the message.
 */
using UnityEngine;

public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {
	private TrackableBehaviour mTrackableBehaviour;

	// Use this for initialization
	void Start () {
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour) {
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
		    newStatus == TrackableBehaviour.Status.TRACKED ||
		    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
			OnTrackingFound();
		} else {
			OnTrackingLost();
		}
	}

	void OnTrackingFound() {
		DebugGUI.msg = mTrackableBehaviour.TrackableName;

		// The true argument includes inactive children, so those are toggled as well.
		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		// Enable rendering:
		foreach (Renderer component in rendererComponents) {
			component.enabled = true;
		}

		// Enable colliders:
		foreach (Collider component in colliderComponents) {
			component.enabled = true;
		}

		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
	}


	void OnTrackingLost() {
		DebugGUI.msg = string.Empty;

		Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

		// Disable rendering:
		foreach (Renderer component in rendererComponents) {
			component.enabled = false;
		}

		// Disable colliders:
		foreach (Collider component in colliderComponents) {
			component.enabled = false;
		}

		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	}
}
