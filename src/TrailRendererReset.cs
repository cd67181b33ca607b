/*
 * Clears the trail each time the object is enabled, so the trail does not streak from wherever the
 * object was before.
 */
using UnityEngine;

public class TrailRendererReset : MonoBehaviour
{
    private TrailRenderer tr;

    void Awake()
    {
        tr = GetComponent<TrailRenderer>();
    }

    void OnEnable()
    {
        tr.Clear();
    }
}
