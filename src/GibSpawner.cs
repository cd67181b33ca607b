/*
 * Spawns gore from one set of fields on the component. Eject places a blood decal where a downward
 * ray hits the ground, throws each configured gib type from random bones of the skinned mesh, and
 * optionally sprays decals on nearby surfaces with random rays. There is no graphics-quality check
 * here, and the force and ray settings are read from the inspector.
 */
using UnityEngine;

public class GibSpawner : MonoBehaviour
{
    public string description;

    public int spawnCountGib1_generic = 0;
    public int spawnCountGib2_apendage = 0;
    public int spawnCountGib3_torso = 0;
    public int spawnCountGib4_generic = 0;
    public int spawnCountGib5_apendage = 0;
    public int spawnCountGib6_torso = 0;
    public int spawnCountGib7_generic = 0;
    public int spawnCountGib8_head = 0;
    public int spawnCountGib9_head = 0;

    public PoolManager.PoolObject decalPrefab;
    public Transform decalSpawnCheckPosition;

    public bool doSpray = true;

    public int splatRayCastRndLow = 6;
    public int splatRayCastRndHigh = 15;
    public float splatRayCastRange = 3.5f;

    public Vector3 force;
    public Vector3 rotationForce;

    public SkinnedMeshRenderer skinnedRenderer;
    
    public void Eject()
    {
        RaycastHit hit;
        // Casts from decalSpawnCheckPosition when it is set, otherwise from this object; the ray
        // uses no layer mask and no length limit.
        if (Physics.Raycast((decalSpawnCheckPosition == null) ? 
                transform.position : decalSpawnCheckPosition.position, Vector3.down, out hit))
        {
            PoolManager.main.Spawn(
                decalPrefab, hit.point, Quaternion.LookRotation(hit.normal))
                .eulerAngles += new Vector3(90, 0, 0);
        }

        SplatOutGibs();

        if (doSpray)
        {
            DecalSpray();
        }
    }

    private void SplatOutGibs()
    {
        for (int i = 0; i < spawnCountGib1_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib1);
        }

        for (int i = 0; i < spawnCountGib2_apendage; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib2);
        }

        for (int i = 0; i < spawnCountGib3_torso; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib3);
        }

        for (int i = 0; i < spawnCountGib4_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib4);
        }

        for (int i = 0; i < spawnCountGib5_apendage; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib5);
        }

        for (int i = 0; i < spawnCountGib6_torso; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib6);
        }

        for (int i = 0; i < spawnCountGib7_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib7);
        }

        for (int i = 0; i < spawnCountGib8_head; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib8);
        }

        for (int i = 0; i < spawnCountGib9_head; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib9);
        }
    }

    public void SpawnGib(PoolManager.PoolObject gib)
    {
        // Without a skinned renderer, no gibs are spawned, because the spawn point is always a
        // bone.
        if (skinnedRenderer == null)
        {
            return;
        }
        
        var bones = skinnedRenderer.bones;

        var newGib = PoolManager.main.Spawn(gib, 
            bones[Random.Range(0, bones.Length)].position)
            .GetComponent<Rigidbody>();

        if (newGib == null)
        {
            return;
        }

        // Unlike the manager's version, this random force is not halved, and the y part is never
        // negative.
        var rndForce = new Vector3(
            Random.Range(-force.x, force.x),
            Random.Range(0, force.y),
            Random.Range(-force.z, force.z));
        
        var rndRotData = new Vector3(
            Random.Range(-rotationForce.x, rotationForce.x),
            Random.Range(-rotationForce.y, rotationForce.y),
            Random.Range(-rotationForce.z, rotationForce.z));

        newGib.velocity = Vector3.zero;
        newGib.angularVelocity = Vector3.zero;

        // The camera push uses 1500 rather than 15000, so throws along the view are weaker here
        // than in GibManager.
        var pCamFwd = PlayerController.main.cameraTransform.forward;
        pCamFwd = new Vector3(pCamFwd.x, Mathf.Abs(pCamFwd.y), pCamFwd.z);
        
        newGib.AddForce(((pCamFwd * 1500) + rndForce) * Time.deltaTime);

        newGib.AddTorque(rndRotData * 10 * Time.deltaTime);
    }

    public void DecalSpray()
    {
        // The int overload excludes its upper bound, so the defaults 6 and 15 give 6–14 rays.
        var rndSplatterCeiling = Random.Range(splatRayCastRndLow, splatRayCastRndHigh);

        var range = splatRayCastRange;
        
        for (var i = 0; i < rndSplatterCeiling; i++)
        {
            var randomDirection = Random.insideUnitSphere.normalized;

            var ray = new Ray();
            ray.origin = transform.position + new Vector3(0,1,0);
            ray.direction = randomDirection * range;

            // Each ray stays visible in the Scene view for 30 seconds, whether it hits or not.
            Debug.DrawRay(ray.origin, ray.direction * range , Color.white, 30);

            if (Physics.Raycast
                    (ray, out var hit, range, AiMaster.main.maskGoreSprayPoints))
            {
                Transform newDecal = null;

                // Same sorting as GibManager: y above 0.7 is floor, below -0.7 is ceiling, and any
                // horizontal part beyond ±0.5 is wall.
                if (hit.normal.y > 0.7f)
                {
                    newDecal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayFloor, 
                        hit.point, Quaternion.LookRotation(hit.normal));
                }
                else if (hit.normal.y < -0.7f)
                {
                    newDecal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayCeiling, 
                        hit.point, Quaternion.LookRotation(hit.normal));
                }
                else if (hit.normal.x > 0.5f || hit.normal.x < -0.5f || hit.normal.z > 0.5f || hit.normal.z < -0.5f)
                {
                    newDecal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood_SprayWall, 
                        hit.point, Quaternion.LookRotation(hit.normal));
                }

                newDecal.eulerAngles += new Vector3(90, 0, 0);
            }
        }
    }
}
