/*
 * Shows this object's mesh only while the player is closer than testRange. The distance is checked
 * every physics step.
 */
using UnityEngine;

public class DebugVisibleIfNear : MonoBehaviour
{
    public float testRange = 2.0f;

    MeshRenderer mr;

    void Start()
    {
        mr = GetComponent<MeshRenderer>();
    }

    void FixedUpdate ()
    {
        float dist = (transform.position - PlayerController.main.transform.position).magnitude;

        // The test is strictly less than, so at exactly testRange the mesh is hidden.
        mr.enabled = dist < testRange;
	}
}
