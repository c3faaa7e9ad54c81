using UnityEngine;

public class WireFrameScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    MeshFilter mf = GetComponent<MeshFilter>();
        
        // Reuses submesh 0's triangle indices as one connected line strip.
        mf.mesh.SetIndices(mf.mesh.GetIndices(0), MeshTopology.LineStrip, 0);
	}

}
