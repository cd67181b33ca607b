/*
 * On each player entry, activates the tunnel at once and the listed objects 13 seconds later;
 * nothing latches, so every entry starts another timed load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerTrainLoadSection : MonoBehaviour
{
    public GameObject activateTunnel;
    public GameObject[] activateAfterTime;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        StartCoroutine(TimedLoad());
    }

    IEnumerator TimedLoad()
    {
        activateTunnel.SetActive(true);
        yield return new WaitForSeconds(13);

        foreach (GameObject g in activateAfterTime)
            g.SetActive(true);
    }
}
