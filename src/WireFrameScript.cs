using UnityEngine;

public class WireFrameScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    MeshFilter mf = GetComponent<MeshFilter>();
        
        // Turns submesh 0's triangles into lines: each triangle a, b, c gives the edges a-b, b-c and c-a.
        int[] triangles = mf.mesh.GetIndices(0);
        int[] lines = new int[triangles.Length * 2];
        for (int t = 0; t < triangles.Length; t += 3) {
            for (int k = 0; k < 3; k++) {
                lines[(t + k) * 2] = triangles[t + k];
                lines[(t + k) * 2 + 1] = triangles[t + (k + 1) % 3];
            }
        }
        mf.mesh.SetIndices(lines, MeshTopology.Lines, 0);
	}

}
