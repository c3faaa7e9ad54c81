// Stand-in for the Vuforia (QCAR) classes that the scripts call. Nothing is tracked: the host tells a
// target its new status with OnTrackerUpdate, as the tracker would.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler {
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour {
    public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

    [SerializeField]
    string mTrackableName = "";
    Status status = Status.NOT_FOUND;
    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public string TrackableName { get { return mTrackableName; } }

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

    // The host's call: the tracker sets a new status and tells each handler the old and the new.
    public void OnTrackerUpdate(Status newStatus) {
        Status previous = status;
        status = newStatus;
        foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
    }
}

public static class QCARRuntimeUtilities {
    // The device's sleep timer is not rebuilt.
    public static void ResetSleepMode() { }
}
