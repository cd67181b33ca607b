/*
 * Sets trigg the first time a Player-tagged collider enters, and later entries return at once. The
 * door, crusher and music references are not touched here.
 */
using UnityEngine;

public class TriggerEndSequence : MonoBehaviour
{
    bool trigg = false;

    public Mover[] lockdownDoors;
    public Mover[] crusherSequence;
    public AudioSource endMusic;

    public void OnTriggerEnter(Collider other)
    {
        if (trigg) { return; }

        if (other.tag == "Player")
        {
            //Set trigged
            trigg = true;
        }
    }
}
