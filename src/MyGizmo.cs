/*
 * Draws the object's local forward, up and right axes in the editor as blue, green and red lines
 * of the set length from its position, only while showLines is on.
 */
using UnityEngine;

public class MyGizmo : MonoBehaviour {
    
    [SerializeField]
    float length;
    [SerializeField]
    bool showLines;

    void OnDrawGizmos() {
        
        if (showLines) {
            Gizmos.color = Color.blue;
            Vector3 z = transform.position + transform.forward * length;
            Gizmos.DrawLine(transform.position, z);
            
            Gizmos.color = Color.green;
            Vector3 y = transform.position + transform.up * length;
            Gizmos.DrawLine(transform.position, y);
            
            Gizmos.color = Color.red;
            Vector3 x = transform.position + transform.right * length;
            Gizmos.DrawLine(transform.position, x);
        }
    }


}
