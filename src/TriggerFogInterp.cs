/*
 * On each player entry, sets FogController.main.targetEnd to blendTo, which defaults to 80.
 */
using UnityEngine;

public class TriggerFogInterp : MonoBehaviour
{
    public float blendTo = 80;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            FogController.main.targetEnd = blendTo;
        }
    }
}
