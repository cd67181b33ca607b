/*
 * Gives the artifact eye its own feedback. Every hit triggers the player's hit response, but pain
 * sounds play through ArtifactZero's source at most once per 0.1 seconds of level time. Smashing
 * shakes the camera and replaces any playing sound with a random smash clip.
 */
using System;
using UnityEngine;

public class DestructableArtifactEye : Destructable
{
    float timeSinceLastHit;

    public override void PlayHitSound()
    {
        PlayerController.main.HitResponse();

        if (Time.timeSinceLevelLoad > (timeSinceLastHit + 0.1f))
        {
            timeSinceLastHit = Time.timeSinceLevelLoad;
            ArtifactZero.main.painAudioSource.PlayOneShot(playOnHit[UnityEngine.Random.Range(0, playOnHit.Length)], 1);
        }
    }

    public override void PlaySmashSound()
    {
        PlayerController.main.CameraShake(3, 2);

        if (audioSource)
            audioSource.Stop();

        if (audioSource && playOnSmash.Length != 0)
            audioSource.PlayOneShot(playOnSmash[UnityEngine.Random.Range(0, playOnSmash.Length)], 1);
    }
}
