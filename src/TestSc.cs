/*
 * Moves the object every frame along three curves, each scaled to 10 units. X and Y repeat every
 * second, and Z repeats every 10 seconds.
 */
using UnityEngine;

public class TestSc : MonoBehaviour {

	[SerializeField]
	AnimationCurve curveX;
	
	[SerializeField]
	AnimationCurve curveY;
	
	[SerializeField]
	AnimationCurve curveZ;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.right * 10f * curveX.Evaluate(Mathf.Repeat(Time.time, 1f))
		+ Vector3.up * 10f * curveY.Evaluate(Mathf.Repeat(Time.time, 1f))
		+ Vector3.forward * 10f * curveZ.Evaluate(Mathf.Repeat(Time.time / 10f, 1f));
	}
}
