/*
 * Reacts to tracking changes from the TrackableBehaviour on the same object. A detected, tracked
 * or extended-tracked status asks ARSceneControl for the prefab object, the AR object or both,
 * depending on the type field. Any other status tears them down. The AR object arrives through
 * SetChild and is parented under this marker.
 */
using UnityEngine;

public class PrefabMakeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;
    [SerializeField]
    MarkerName marker;
    [SerializeField]
    ObjType type;
    [SerializeField]
    string childPrefabName;
    [SerializeField]
    string gyroPrefabName;

    enum ObjType{
        Both,
        Gyro,
        Child,
    }
    GameObject childObj;

    void Start() {
        // Registration only happens when that component exists, so without it no tracking events
        // reach this handler.
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour) {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus) {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
            OnTrackingFound();
        }
        else {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound() {
        switch(type) {
            case ObjType.Both:
                ARSceneControl.Instance.SetPrefabObj(marker, gyroPrefabName, childPrefabName, SetChild);
                break;
            case ObjType.Gyro:
                ARSceneControl.Instance.SetPrefabObj(marker, gyroPrefabName, null, null);
                break;
            case ObjType.Child:
                ARSceneControl.Instance.SetPrefabObj(marker, null, childPrefabName, SetChild);
                break;
        }
    }
    void SetChild(GameObject obj){
        childObj = obj;
        // With worldPositionStays false the object keeps its local pose, so it sits relative to
        // the marker.
        childObj.transform.SetParent(transform, false);
    }
    void DestroyChildObj() {
        if (childObj != null) {
            Destroy(childObj);
            ARSceneControl.Instance.DestroyARObj();
        }
        // Only the Child type clears the prefab object and the marker. Gyro and Both leave the
        // prefab object on screen after tracking is lost.
        if (type == ObjType.Child) {
            ARSceneControl.Instance.DestroyPrefabObj();
        }
    }

    private void OnTrackingLost() {
        DestroyChildObj();
    }
}
