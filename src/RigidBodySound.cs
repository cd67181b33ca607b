/*
 * On each collision, plays a random hitSounds clip on the assigned AudioSource, or on the one
 * found on the same object.
 */
using UnityEngine;

public class RigidBodySound : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] hitSounds;

    void Awake()
    {
        if(source == null)
            source = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter(Collision collision)
    {
        source.PlayOneShot(hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)]); 
    }
}
