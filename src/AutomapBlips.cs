/*
 * Drops automap trail markers behind this object: each time it travels more than two units, the
 * next blip from a ring of sixteen is moved here and shown.
 */
using UnityEngine;

public class AutomapBlips : MonoBehaviour
{
    public GameObject[] blips;

    int currentBlip = 0;
    Vector3 lastBlipPos;

    void FixedUpdate()
    {
        if (lastBlipPos == Vector3.zero)
        {
            lastBlipPos = transform.position;
        }

        if ((transform.position - lastBlipPos).magnitude > 2.0f)
        {
            lastBlipPos = transform.position;

            blips[currentBlip].transform.position = transform.position;
            blips[currentBlip].SetActive(true);
            currentBlip = currentBlip + 1;

            // Wraps after index 15, so blips needs at least sixteen entries and any beyond that
            // are never used.
            if (currentBlip > 15)
                currentBlip = 0;
        }
    }
}
