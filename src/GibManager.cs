/*
 * Produces gore when an enemy dies. Eject records an origin, throws gib pieces from the chosen
 * group, and optionally sprays blood decals by casting random rays from that origin. Every
 * spawning path stops early when high-quality gore is turned off in the game settings. The origin
 * stored by Eject is reused by later DecalSpray calls, which fall back to the object's own
 * position when no origin was set.
 */
using UnityEngine;

public class GibManager : MonoBehaviour
{
    public string description;
    public GibGroup[] gibGroups;

    [System.Serializable]
    public class GibGroup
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
        public int spawnCountIntestines = 0;
    }

    public PoolManager.PoolObject decalPrefab = PoolManager.PoolObject.DecalBlood;
    public Transform decalSpawnCheckPosition;

    private Vector3 origin;

    public bool doSpray = true;

    public Vector3 force = new Vector3(15000, 15000, 15000);
    public Vector3 rotationForce = new Vector3(15000, 15000, 15000);

    public SkinnedMeshRenderer skinnedRenderer;

    public PoolManager.PoolObject goreFinisherOverride = PoolManager.PoolObject.FxDeathGoreFinisher;

    public void Eject(int requestedIndex, Vector3 originPos)
    {
		// A zero vector means no origin was given, so the object's own position is used.
		if(originPos == Vector3.zero)
		{
			originPos = transform.position;
		}
		
		origin = originPos;
		
		RaycastHit hit;
		Physics.Raycast(origin, Vector3.down, out hit, AiMaster.main.maskGoreSprayPoints);
		
        SplatOutGibs(requestedIndex);

        if (doSpray)
        {
            DecalSpray(1f);
        }
    }

    private void SplatOutGibs(int index)
    {
        // With no groups configured, nothing is spawned; otherwise index must fall inside
        // gibGroups.
        if (gibGroups.Length == 0 || GameSettings.main.GraphicsHighQualityGore() == false)
        {
            return;
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib1_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib1);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib2_apendage; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib2);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib3_torso; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib3);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib4_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib4);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib5_apendage; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib5);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib6_torso; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib6);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib7_generic; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib7);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib8_head; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib8);
        }

        for (int i = 0; i < gibGroups[index].spawnCountGib9_head; i++)
        {
            SpawnGib(PoolManager.PoolObject.Gib9);
        }

        for (int i = 0; i < gibGroups[index].spawnCountIntestines; i++)
        {
            SpawnGib(PoolManager.PoolObject.GibIntestines);
        }
    }

    public void SpawnGib(PoolManager.PoolObject gib)
    {
        if (GameSettings.main.GraphicsHighQualityGore() == false)
        {
            return;
        }

        var spawnPos = transform.position;

        if (skinnedRenderer != null)
        {
            var bones = skinnedRenderer.bones;
            // Gibs appear at a random bone, which spreads them across the body; without a renderer
            // they all start at the object's position.
            spawnPos = bones[Random.Range(0, bones.Length)].position;
        }

        var newGibT = PoolManager.main.Spawn(gib, spawnPos);
        if (!newGibT)
            return;
        
        var newGib = newGibT.GetComponent<Rigidbody>();

        if (newGib == null)
        {
            return;
        }

        // The random part is halved: with force 15000 on each axis, x and z fall in ±7500 and y in
        // 0–7500, so this part never pushes downward.
        var rndForce = new Vector3(
            Random.Range(-force.x, force.x),
            Random.Range(0, force.y),
            Random.Range(-force.z, force.z))/2;
        
        var rndRotData = new Vector3(
            Random.Range(-rotationForce.x, rotationForce.x),
            Random.Range(-rotationForce.y, rotationForce.y),
            Random.Range(-rotationForce.z, rotationForce.z));

        // Clearing the velocities stops a reused pooled body from keeping the motion it had
        // before.
        newGib.velocity = Vector3.zero;
        newGib.angularVelocity = Vector3.zero;

        var pCamFwd = PlayerController.main != null ? PlayerController.main.cameraTransform.forward : Vector3.zero;
        // Taking the absolute value of y makes the camera push never point downward, so looking at
        // the floor still throws gibs up.
        pCamFwd = new Vector3(pCamFwd.x, Mathf.Abs(pCamFwd.y), pCamFwd.z);
        
        // Example: with the camera facing (0,0,1) and a 0.02 s step, the push toward the view is
        // 15000*0.02 = 300 on z, plus the scaled random part.
        newGib.AddForce(((pCamFwd * 15000) + rndForce) * Time.deltaTime);

        newGib.AddTorque(rndRotData * 10 * Time.deltaTime);
    }

    public void DecalSpray(float sprayAmountMultiplier)
    {
        if (GameSettings.main.GraphicsHighQualityGore() == false)
        {
            return;
        }

        if (origin == Vector3.zero)
        {
            origin = transform.position;
        }
        
        const int rndLow = 15;
        const int rndHigh = 24;

        var rndSplatterCeiling = Random.Range(rndLow, rndHigh);
        // Random.Range(15, 24) gives 15–23 rays, which are then scaled: a multiplier of 0.5 on 20
        // gives 10.
        rndSplatterCeiling = Mathf.RoundToInt(rndSplatterCeiling * sprayAmountMultiplier);

        var range = 6f;
        
        for (var i = 0; i < rndSplatterCeiling; i++)
        {
            var randomDirection = Random.insideUnitSphere.normalized;

            var ray = new Ray();
            // Rays start one unit above the origin, so a body lying on the floor can still reach
            // the floor beneath it.
            ray.origin = origin + new Vector3(0,1,0);
            // Ray normalizes its direction, so the cast length comes from range (6) alone.
            ray.direction = randomDirection * range;

            if (Physics.Raycast
                    (ray, out var hit, range, AiMaster.main.maskGoreSprayPoints))
            {
                Debug.DrawRay(ray.origin, ray.direction * range , Color.green, 2.5f);
                
                Transform newDecal = null;

                // Surfaces are sorted by their normal: y above 0.7 counts as floor and below -0.7
                // as ceiling. Otherwise any horizontal part beyond ±0.5 counts as wall; for
                // example, normal (0.6,0.6,0.5) goes to the wall.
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

                if (newDecal)
                {
                    newDecal.eulerAngles += new Vector3(90, 0, 0);
                }
            }
            else
            {
                Debug.DrawRay(ray.origin, ray.direction * range , Color.red, 0.5f);
            }
        }
    }

    public void FinisherFx()
    {
        // Requires skinnedRenderer with at least one bone; the effect spawns half a unit above the
        // first bone.
        var bones = skinnedRenderer.bones;
        PoolManager.main.Spawn(
            goreFinisherOverride, 
            bones[0].position + new Vector3(0,0.5f,0), Quaternion.identity);
    }
}
