/*
 * Gives the object one random spin in Start. The serialized hasRotated flag stops the spin
 * repeating, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UtilityRandomRotate : MonoBehaviour
{
    public bool hasRotated;

    // Use this for initialization
    void Start ()
    {
        if (hasRotated)
            return;
        transform.Rotate(transform.up * Random.Range(0f, 360f));
        hasRotated = true;
    }
}
