/*
 * Sets every object in geo active or inactive, as setTo says, on each player entry, not only the
 * first.
 */
using UnityEngine;

public class TriggerToggleGeo : MonoBehaviour
{
    public GameObject[] geo;
    public bool setTo;
    
    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        foreach (GameObject g in geo)
            g.SetActive(setTo);
    }
}
