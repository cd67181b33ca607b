/*
 * When a collider tagged Player enters, it calls SetFromCheckpoint. That method is public, so
 * other code can run the same step.
 */
using UnityEngine;

public class TriggerChangeAtmosphere : MonoBehaviour
{
    public float changeTempreture;
    public float changeFogDensity = -1;
    public Color changeFogColor = new Color(-1, -1, -1);
    public Material changeSky;
    public float changeSaturation = -1;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player") { return; }
        SetFromCheckpoint();
    }

    public void SetFromCheckpoint()
    {

    }

}
