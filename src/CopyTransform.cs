/*
 * Each frame, copies the target transform's world position and rotation onto this object.
 */
using UnityEngine;

public class CopyTransform : MonoBehaviour
{
    public Transform trans;

    void Update()
    {
        transform.position = trans.position;
        transform.rotation = trans.rotation;
    }
}
