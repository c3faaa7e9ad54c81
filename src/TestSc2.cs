/*
 * Keeps this object 2 units above target every frame.
 */
using UnityEngine;

public class TestSc2 : MonoBehaviour {

	public GameObject target;

	// Update is called once per frame
	void Update () {
		transform.position = target.transform.position + Vector3.up * 2f;
	}
}
