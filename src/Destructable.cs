/*
 * Implements a breakable scene object. Damage calls lower a health counter, and when it reaches
 * zero the object switches to a smashed look and records actor state 1. The smashed look can
 * include sounds, effects, a swapped mesh, material or texture, and child objects turned on or
 * off. Awake snapshots the renderer's original material, materials, mesh, texture and emission, so
 * Revert can undo each smash change when the actor is reloaded with state 0. Subclasses adjust
 * behaviour through the virtual PostAwake, TakeDamage, SetDestroyed, PlayHitSound, PlaySmashSound
 * and DestroyDestructable. An object that names a sequence registers with the shared sequencer
 * half a second after Start and triggers that sequence when destroyed.
 */
using System.Collections;
using UnityEngine;

public class Destructable : Actor
{
    /// <summary>
    /// Clip name played on animationRef when smashed; animRevert is the clip played by Revert.
    /// </summary>
    public string playAnimOnBreak = "";
    private Material[] originalMaterials = new Material[0];
    public int currentHealth = 5;
    [HideInInspector]
    public AudioSource audioSource;
    public AudioClip[] playOnHit = new AudioClip[0];
    public AudioClip[] playOnSmash = new AudioClip[0];
    private MeshCollider meshCollider;
    public MeshRenderer meshRenderer;
    private Material originalMaterial;
    private Texture originalTexture;
    private Color originalEmission;
    private Mesh originalMesh;
    public Animation animationRef;
    public bool onlyTakesDamageFromCar;
    /// <summary>
    /// Copy of the inspector health taken in Awake; Revert resets currentHealth to it.
    /// </summary>
    private int startingHealth;
    public bool stopSoundOnHit;
    public ParticleSystem fxOnSmash;
    public GameObject[] setActiveOnSmash;
    public GameObject[] setInactiveOnSmash;
    public PoolManager.PoolObject spawnOnSmash;
    public Texture2D replaceTextureOnSmash;
    /// <summary>
    /// 0 replaces the main material through .material; any other value replaces that slot in the
    /// materials array, so it must be below the renderer's material count.
    /// </summary>
    public int replaceMaterialOnSmashIndex;
    public Material replaceMaterialOnSmash;
    public Mesh replaceMeshOnSmash;
    public bool hideBaseMeshOnDestruction = true;
    public bool disableColliderOnDestruction = true;
    public bool disableEmissionOnSmash;
    public bool destroyOnDeath;
    public float shakeAmount = 2f;
    public float shakeTime = 0.2f;
    /// <summary>
    /// Set when health reaches zero; it blocks further damage until Revert clears it.
    /// </summary>
    public bool destroyed;
    public bool shakeCamera;
    public bool canSpawnDecals;
    public bool canTakeDamage = true;
    /// <summary>
    /// When not NotSet, hits are ignored unless the player's inventory holds the matching key.
    /// </summary>
    public Inventory.KeyType needsKeyToDamage;
    public string animRevert = "";
    public ParticleSystem hitFx;
    public bool setInactiveOnDestroy;
    public bool takeDamageFromEnemyProjecitles = true;
    /// <summary>
    /// Sequence name; an empty value means the object takes part in no sequence.
    /// </summary>
    public string useDestructableSequence;

    private void Awake()
    {
        // These snapshots are what Revert restores, so they must be taken before any smash change.
        // Reading .material or .materials gives this renderer its own material instances, so later
        // edits affect only this object.
        startingHealth = currentHealth;
        if (GetComponent<MeshRenderer>())
        {
            originalMaterial = GetComponent<MeshRenderer>().material;
        }
        if (GetComponent<MeshFilter>())
        {
            originalMesh = GetComponent<MeshFilter>().mesh;
        }
        if (GetComponent<MeshRenderer>())
        {
            originalMaterials = GetComponent<MeshRenderer>().materials;
        }
        if (meshRenderer == null)
        {
            meshRenderer = GetComponent<MeshRenderer>();
        }
        if (meshCollider == null)
        {
            meshCollider = GetComponent<MeshCollider>();
        }
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        // The texture and emission are captured only when the matching smash option is on, because
        // only then does SetDestroyed alter them.
        if (replaceTextureOnSmash != null && meshRenderer && meshRenderer.materials.Length != 0)
        {
            originalTexture = meshRenderer.materials[0].GetTexture("_MainTex");
        }
        if (disableEmissionOnSmash && meshRenderer && meshRenderer.materials.Length != 0)
        {
            originalEmission = meshRenderer.materials[0].GetColor("_EmissionColor");
        }
        // Runs last, so subclass setup can rely on the cached renderer, collider and audio
        // references.
        PostAwake();
    }

    public virtual void PostAwake()
    {

    }

    private void Start()
    {
        StartCoroutine(DelayedAddToSequencer());
    }

    /// <summary>
    /// Waits half a second after Start, then registers with DestructableSequencer.main under the
    /// configured name; nothing is registered for an empty name.
    /// </summary>
    private IEnumerator DelayedAddToSequencer()
    {
        yield return new WaitForSeconds(0.5f);
        if(!string.IsNullOrEmpty(useDestructableSequence))
        {
            DestructableSequencer.main.AddDestructable(useDestructableSequence, this);
        }
        yield break;
    }

    /// <summary>
    /// Gates are checked in order: a missing key, canTakeDamage off, car-only damage while the
    /// player has no vehicle, and already destroyed; any one of them drops the hit. Example: with
    /// health 5, hits of 2 and 3 leave 3 (the hit sound plays) and then 0, which calls SetDestroyed
    /// and skips the hit sound.
    /// </summary>
    public virtual void TakeDamage(int amount, Transform sender)
    {
        if(needsKeyToDamage != Inventory.KeyType.NotSet)
        {
            // Each colour check applies only when that colour is the required key, so lacking some
            // other key never blocks damage.
            if(!PlayerController.main.inventory.hasBlueKey && needsKeyToDamage == Inventory.KeyType.Blue)
            {
                return;
            }
            if(!PlayerController.main.inventory.hasRedKey && needsKeyToDamage == Inventory.KeyType.Red)
            {
                return;
            }
            if (!PlayerController.main.inventory.hasGreenKey && needsKeyToDamage == Inventory.KeyType.Green)
            {
                return;
            }
            if (!PlayerController.main.inventory.hasTeratekKey && needsKeyToDamage == Inventory.KeyType.Teratek)
            {
                return;
            }
        }
        if(!canTakeDamage)
        {
            return;
        }
        if(onlyTakesDamageFromCar && PlayerController.main.currentVehicle == null)
        {
            return;
        }
        if(destroyed)
        {
            return;
        }
        currentHealth -= amount;
        if (null != hitFx)
        {
            hitFx.Play(true);
        }
        // Zero and negative health both count as destroyed, so damage beyond the remaining health
        // still destroys the object.
        if (currentHealth <= 0)
        {
            destroyed = true;
            SetDestroyed();
            return;
        }
        if (playOnHit.Length != 0)
        {
            PlayHitSound();
        }
    }

    public virtual void PlayHitSound()
    {
        if (!audioSource)
        {
            return;
        }
        if (stopSoundOnHit)
        {
            audioSource.Stop();
        }
        // Random.Range with integer bounds excludes the upper bound, so the index stays inside
        // playOnHit; TakeDamage only calls this when the array is non-empty.
        audioSource.PlayOneShot(playOnHit[Random.Range(0, playOnHit.Length)]);
    }

    public virtual void PlaySmashSound()
    {
        // Stops any hit sound still playing, even when there is no smash clip to follow it.
        if (audioSource)
        {
            audioSource.Stop();
        }
        if (audioSource && playOnSmash.Length != 0)
        {
            audioSource.PlayOneShot(playOnSmash[Random.Range(0, playOnSmash.Length)]);
        }
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();
        // State 0 means intact, so the object is fully restored; state 1 means destroyed, so it is
        // just hidden. Any other state leaves the object untouched.
        switch(GetActorState())
        {
            case 0:
                Revert();
                break;
            case 1:
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Undoes each change SetDestroyed can make, using the values cached in Awake, and reactivates
    /// the object.
    /// </summary>
    public virtual void Revert()
    {
        if(animationRef != null)
        {
            animationRef.Play(animRevert);
        }
        currentHealth = startingHealth;
        destroyed = false;
        gameObject.SetActive(true);
        if (meshRenderer)
        {
            meshRenderer.enabled = true;
        }
        if (meshCollider)
        {
            meshCollider.enabled = true;
        }
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = true;
        }
        // Children toggled on smash are flipped back the opposite way.
        foreach (GameObject smashObject in setActiveOnSmash)
        {
            smashObject.SetActive(false);
        }
        foreach (GameObject smashObject in setInactiveOnSmash)
        {
            smashObject.SetActive(true);
        }
        if (replaceMaterialOnSmash != null && meshRenderer && meshRenderer.materials.Length != 0)
        {
            // Mirrors SetDestroyed: index 0 swapped only the main material, while other indices
            // swapped one slot in the array, so the whole cached array is put back.
            if (replaceMaterialOnSmashIndex == 0)
            {
                meshRenderer.material = originalMaterial;
            }
            else if (originalMaterials.Length != 0)
            {
                meshRenderer.materials = originalMaterials;
            }
        }
        if (replaceMeshOnSmash != null && meshRenderer)
        {
            meshRenderer.GetComponent<MeshFilter>().mesh = originalMesh;
        }
        if (replaceTextureOnSmash != null && meshRenderer && meshRenderer.materials.Length != 0)
        {
            meshRenderer.materials[0].SetTexture("_MainTex", originalTexture);
        }
        if (disableEmissionOnSmash && meshRenderer && meshRenderer.materials.Length != 0)
        {
            meshRenderer.materials[0].SetColor("_EmissionColor", originalEmission);
        }
    }

    /// <summary>
    /// With setInactiveOnDestroy the object is only deactivated and stays in the scene; otherwise
    /// it is removed with Destroy.
    /// </summary>
    public virtual void DestroyDestructable()
    {
        if(!setInactiveOnDestroy)
        {
            Destroy(gameObject);
            return;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters here. State, animation, sequencer, sound, spawn, camera shake and child
    /// toggles happen on every destruction. With destroyOnDeath the method stops after them, and
    /// the visual changes below are skipped.
    /// </summary>
    public virtual void SetDestroyed()
    {
        SetState(1);
        destroyed = true;
        if (animationRef != null)
        {
            animationRef.Play(playAnimOnBreak);
        }
        if (string.IsNullOrEmpty(useDestructableSequence) == false)
        {
            DestructableSequencer.main.Trigger(useDestructableSequence);
        }
        PlaySmashSound();
        // A pool value of 0 spawns nothing.
        if (spawnOnSmash != 0)
        {
            PoolManager.main.Spawn(spawnOnSmash, transform.position, transform.rotation);
        }
        if (shakeCamera)
        {
            PlayerController.main.CameraShake(shakeAmount, shakeTime);
        }
        foreach (GameObject smashObject in setActiveOnSmash)
        {
            smashObject.SetActive(true);
        }
        foreach (GameObject smashObject in setInactiveOnSmash)
        {
            smashObject.SetActive(false);
        }
        if (destroyOnDeath)
        {
            DestroyDestructable();
            return;
        }
        if (fxOnSmash != null)
        {
            fxOnSmash.Play(true);
        }
        if (meshRenderer)
        {
            // The renderer and collider stay enabled when their hide or disable options are off.
            meshRenderer.enabled = !hideBaseMeshOnDestruction;
        }
        if (meshCollider)
        {
            meshCollider.enabled = !disableColliderOnDestruction;
        }
        if (disableColliderOnDestruction && GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }
        if (replaceTextureOnSmash != null && meshRenderer && meshRenderer.materials.Length != 0)
        {
            meshRenderer.materials[0].SetTexture("_MainTex", replaceTextureOnSmash);
        }
        if (replaceMaterialOnSmash != null && meshRenderer && meshRenderer.materials.Length != 0)
        {
            if (replaceMaterialOnSmashIndex == 0)
            {
                meshRenderer.material = replaceMaterialOnSmash;
            }
            else
            {
                // The materials getter returns a copy of the array, so the slot is replaced in
                // that copy and the whole array is assigned back.
                Material[] materials = new Material[meshRenderer.materials.Length];
                materials = meshRenderer.materials;
                materials[replaceMaterialOnSmashIndex] = replaceMaterialOnSmash;
                meshRenderer.materials = materials;
            }
        }
        if (replaceMeshOnSmash != null && meshRenderer)
        {
            meshRenderer.GetComponent<MeshFilter>().mesh = replaceMeshOnSmash;
        }
        if (disableEmissionOnSmash && meshRenderer && meshRenderer.materials.Length != 0)
        {
            // Black emission turns the glow off; Revert restores the colour read in Awake.
            meshRenderer.materials[0].SetColor("_EmissionColor", Color.black);
        }
    }
}
