using UnityEngine;

/// <summary>
/// The camera of the gyro objects; ARSceneControl turns its Camera off when marker content is made.
/// </summary>
public class GPSCamera : MonoBehaviour {
}
