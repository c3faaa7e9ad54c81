using UnityEngine;

/// <summary>
/// Loads the scene named "AR_SCENE" when moveToARScene is invoked by name. Its string parameter is
/// ignored.
/// </summary>
public class TopUnitySendMessageReciever : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void moveToARScene(string param) {
		Debug.Log("moveToARScene");
		Application.LoadLevel("AR_SCENE");
	}

}
