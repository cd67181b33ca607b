/*
 * Starts a cinematic by enabling, fully resetting, then activating its first shot.
 */
using UnityEngine;

public class CinematicCamera : MonoBehaviour
{
    public TriggerCinematicCamera firstShot;

    public void BeginCinematic()
    {
        firstShot.gameObject.SetActive(true);
        firstShot.FullReset();
        firstShot.ActivateCinematic();
    }
}
