/*
 * Pooled bomblet. Each enable resets its timer, throws it with a random impulse and picks a fuse
 * of 4 to 6.8 seconds. It explodes when the fuse runs out, or on any collision after 0.5 seconds.
 * Exploding spawns the WeaponWasterChargedShot3 pool object at its position and deactivates it.
 */
using UnityEngine;

public class SsgClusterGrenade : MonoBehaviour
{

    float randomBombTime;
    float ctime;
    Rigidbody rb;
	// Use this for initialization
	void Awake ()
    {
        rb = GetComponent("Rigidbody") as Rigidbody;
	}

    void OnEnable()
    {

        ctime = 0f;
        // The int overload excludes the maximum, so the sideways force is -850 to 849 and the
        // upward force is 700 to 849.
        rb.AddForce(new Vector3(Random.Range(-850, 850), Random.Range(700, 850), Random.Range(-850, 850)));
        randomBombTime = Random.Range(4f, 6.8f);
    }
	
	// Update is called once per frame
	void FixedUpdate ()
    {
        ctime += Time.deltaTime;

        if(ctime > randomBombTime)
        {
            Explode();
        }
	}

    void OnCollisionEnter(Collision c)
    {
      // Collisions in the first 0.5 seconds are ignored.
      if(ctime > 0.5f)
            Explode();
    }

    void Explode()
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.WeaponWasterChargedShot3, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }

}
