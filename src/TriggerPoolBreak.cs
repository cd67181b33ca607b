/*
 * On activation, plays an optional sound at once. Two seconds later it plays the effect, moves the
 * swim volume far out of the level, deactivates the listed objects and takes the player out of
 * swimming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerPoolBreak : TriggerAction
{
    public Transform swimVolume;
    public GameObject[] deactivateOnBreak;
    public ParticleSystem fxToPlay;
    public AudioSource sourceToPlay;

    public override void Activate()
    {
        if (sourceToPlay)
            sourceToPlay.Play();

        StartCoroutine(DelayedBreak());
        base.Activate();
    }

    IEnumerator DelayedBreak()
    {
        yield return new WaitForSeconds(2);

        if (fxToPlay)
            fxToPlay.Play(true);

        // Moving the volume 10000 units up takes it away from the player's area without disabling
        // it.
        swimVolume.position = new Vector3(0, 10000, 0);

        foreach (GameObject g in deactivateOnBreak)
            g.SetActive(false);

        if (PlayerController.main.playerMoveComponent.IsSwimming())
            PlayerController.main.playerMoveComponent.SetSwimming(false);

        PlayerController.main.playerMoveComponent.jumpCount = 99;
    }
}
