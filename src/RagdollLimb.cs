/*
 * Drives one ragdoll limb. Its capsule collider stays off until PrepareLimb links the limb to its
 * AI controller, and a hit nudges the limb and reports that controller. When collision events are
 * enabled, each impact plays a random sound, leaves a blood decal at the contact and sprays more
 * decals onto nearby surfaces.
 */
using UnityEngine;

public class RagdollLimb : MonoBehaviour
{
    private AudioSource audioSource;

    public AiController parentController;

    public bool recieveCollisionEvents;

    public AudioClip[] collisionSound;

    public int splatRayCastRndLow = 3;

    public int splatRayCastRndHigh = 9;

    public float splatRayCastRange = 3.5f;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Disabled at start, so the limb doesn't collide until PrepareLimb enables it.
        GetComponent<CapsuleCollider>().enabled = false;
    }

    public void PrepareLimb(AiController cont)
    {
        parentController = cont;
        GetComponent<CapsuleCollider>().enabled = true;
    }

    public AiController LimbHit()
    {
        // Applies a fixed force of 100 on each world axis, whatever direction the hit came from,
        // then returns the owning controller.
        GetComponent<Rigidbody>().AddForce(100f, 100f, 100f);
        return parentController;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!recieveCollisionEvents)
        {
            return;
        }
        if (collisionSound.Length != 0)
        {
            audioSource.PlayOneShot(collisionSound[Random.Range(0, collisionSound.Length)]);
        }
        Transform decal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));
        // LookRotation points the decal's forward along the normal, and the 90° turn on x then
        // lays it against the surface.
        decal.eulerAngles += new Vector3(90f, 0f, 0f);
        DecalSpray();
    }

    public void DecalSpray()
    {
        // The integer Random.Range excludes its upper bound, so the defaults give 3 to 8 rays.
        int rayCount = Random.Range(splatRayCastRndLow, splatRayCastRndHigh);
        float range = splatRayCastRange;
        for (int i = 0; i < rayCount; i++)
        {
            Vector3 direction = Random.insideUnitSphere.normalized;
            Ray ray = default(Ray);
            // Rays start 1 m above the limb and run up to splatRayCastRange in random directions,
            // against the gore mask.
            ray.origin = base.transform.position + new Vector3(0f, 1f, 0f);
            ray.direction = direction * range;
            Debug.DrawRay(ray.origin, ray.direction * range, Color.white, 30f);
            RaycastHit hitInfo = default(RaycastHit);
            if (!Physics.Raycast(ray, out hitInfo, range, AiMaster.main.maskGoreSprayPoints))
            {
                continue;
            }
            Transform decal = null;
            // The normal picks the decal: y above 0.7 gives a floor splat with random yaw, y below
            // -0.7 a ceiling splat, and x or z beyond 0.5 either way a wall splat.
            if (hitInfo.normal.y > 0.7f)
            {
                decal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayFloor, hitInfo.point, Quaternion.LookRotation(hitInfo.normal));
                decal.eulerAngles += new Vector3(0f, Random.Range(0, 360), 0f);
            }
            else if (hitInfo.normal.y < -0.7f)
            {
                decal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayCeiling, hitInfo.point, Quaternion.LookRotation(hitInfo.normal));
            }
            else if (hitInfo.normal.x > 0.5f || hitInfo.normal.x < -0.5f || hitInfo.normal.z > 0.5f || hitInfo.normal.z < -0.5f)
            {
                decal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayWall, hitInfo.point, Quaternion.LookRotation(hitInfo.normal));
            }
            decal.eulerAngles += new Vector3(90f, 0f, 0f);
        }
    }
}
