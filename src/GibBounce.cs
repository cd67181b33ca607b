/*
 * Makes a pooled gib react when it hits the world. On collision with anything not tagged Player,
 * Enemy or Destructable, it plays its effect and a random blood sound and leaves a small blood
 * decal at the contact point. An optional timeThreshold holds off these reactions until the gib
 * has been active that long.
 */
using UnityEngine;

public class GibBounce : MonoBehaviour
{
    private AudioSource audioSource;
    public ParticleSystem fx;
    public float timeThreshold = 0;
    
    public AudioClip[] bloodSounds;

    /// <summary>
    /// Time since the gib was last enabled; it only advances while timeThreshold is non-zero.
    /// </summary>
    private float lifetime = 0;
    
    PoolManager.PoolObject decalGibPrefab = PoolManager.PoolObject.DecalBloodSmall;
    
    private void FixedUpdate()
    {
        if (timeThreshold == 0)
        {
            return;
        }

        lifetime += Time.deltaTime;
    }
    
    private void OnEnable()
    {
        // Reset on every enable, so a reused pool object starts its delay from zero again.
        lifetime = 0;
    }
    
    private void Awake()
    {
        // The sound source is taken from the fx object, so fx must be assigned for the collision
        // sound to play.
        audioSource = fx.GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision c)
	{
		if (c.transform.tag != "Player" && c.transform.tag != "Enemy" && c.transform.tag != "Destructable")
		{
			if (timeThreshold == 0 || lifetime > timeThreshold)
			{
				if (fx)
				{
					fx.Play();
				}

				// The int overload of Random.Range excludes its upper bound, so any index into
				// bloodSounds is valid.
				audioSource.PlayOneShot(bloodSounds[UnityEngine.Random.Range(0, bloodSounds.Length)]);

				var decal = PoolManager.main.Spawn(decalGibPrefab, c.contacts[0].point, Quaternion.LookRotation(c.contacts[0].normal));
				
				if (decal)
				{
					// LookRotation points the decal's forward along the surface normal; the extra
					// 90° about x then turns it to lie against the surface.
					decal.eulerAngles += new Vector3(90, 0, 0);
				}
			}
		}
    }
}
