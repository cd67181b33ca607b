/*
 * Starts melee and ranged attacks and later applies their effects. Melee and StartFire only pick
 * an animation trigger, play a sound and set trackingTarget. They return whether an attack began,
 * so AiBehavior can make this module current. Damage and projectiles come later, from
 * FinalizeMelee or FinalizeAttack. While trackingTarget is set, FixedUpdateCombat turns the AI
 * toward its target around the vertical axis, until Interrupt or End clears it. The chosen attack
 * index also picks the sound override, prefab override, fire effect, light and, with
 * fireOnAllPoints off, the fire point, so those arrays are indexed in step with fireTriggers.
 */
using UnityEngine;

public class AiCombat : AiModule {
	public float attackChance = 1;
    [Space]
    public float meleeChance = 1;
    /// <summary>
    /// Override sound arrays are indexed by the chosen attack or melee index. An override is only
    /// used when its array is long enough for that index; otherwise the default Fire or Melee group
    /// plays.
    /// </summary>
    public string[] fireTriggers;
    public AiController.AiSoundGroupType[] overrideSoundGroupFire;
    public string[] meleeTriggers;
    public AiController.AiSoundGroupType[] overrideSoundGroupMelee;

    public float meleeRange = 2.3f;
    public float meleeRangeTriggerRange = 8.0f;
    public ParticleSystem fxMelee;
    public int meleeDamage = 4;
    public int fireCount = 1;
    public bool meleeRangeTriggerOverride;
    public PoolManager.PoolObject projectilePrefab;
    /// <summary>
    /// When this array is not empty, it replaces projectilePrefab, indexed by the attack index
    /// passed to SpawnProjectile.
    /// </summary>
    public PoolManager.PoolObject[] projectilePrefabTriggerOverride;
    public Transform[] projectileFirePoints;
    public ParticleSystem[] fireFx;
    public Light[] fireLights;
    public bool playFireFxOnState;
    public float spread;
    public float trackLookSpeed = 8.0f;

    public bool trackTargetOnUse;
    public bool fireOnAllPoints = true;

    [HideInInspector]

    public int lastFireTrigger;

    /// <summary>
    /// Per-trigger acceptance chances. GetTrigger only uses them when this array is the same length
    /// as fireTriggers.
    /// </summary>
    public float[] attackTriggerChance;
    public float fireCooldown;
    public float shakeAmountOnMelee;

    float currentFireCooldown;

    public Transform meleeRangeCheckTransform;




    [HideInInspector]
    public bool trackingTarget;

    /// <summary>
    /// With the powerfist powerup active, a roll above 0.2 refuses the attempt, so about 80% of
    /// fire attempts are blocked.
    /// </summary>
    public bool PowerFistObstruct() {

        if(!PlayerController.main.playerPowerupComponent.powerupPowerfist) {
            return false;
        }

        return Random.Range(0.0f, 1f) > 0.2f;


    }

    public virtual int GetTrigger()
    {
        // With no usable chances, the index is picked uniformly. Otherwise one index is drawn and
        // kept if a roll is at or below its chance; if not, index 0 is used. For example, with
        // chances {1, 0.25}, a draw of index 1 falls back to 0 about three times in four.
        if (attackTriggerChance.Length == 0 || attackTriggerChance.Length != fireTriggers.Length) {
            return Random.Range(0, fireTriggers.Length);
        }

        int rand = Random.Range(0, fireTriggers.Length);

        if(Random.Range(0.0f, 1.0f) <= attackTriggerChance[rand])
            return rand;

        return 0;
    }
    /// <summary>
    /// Returns true when the attack should be skipped. An attackChance of 1 never skips; with 0.7,
    /// rolls above 0.7 skip about 30% of attempts.
    /// </summary>
    public virtual bool CheckAttackChance()
    {

        if (attackChance == 1)
            return false;


        if (Random.Range(0.0f, 1.0f) > attackChance)
            return true;

        return false;
    }
    public virtual bool CheckMeleeChance()
    {
        // A chance of 1 always passes; lower values pass when the random roll falls below the
        // chance.
        return (meleeChance == 1 || meleeChance > Random.Range(0.0f, 1.0f));
    }


    /// <summary>
    /// Adds to the remaining cooldown rather than setting it, so repeated calls stack.
    /// </summary>
    public void SetFireCooldown(float amount)
    {
        currentFireCooldown += amount;
    }

    public virtual bool StartFire()
    {
        if(fireTriggers.Length == 0) {
            return false;
        }

        // The cooldown only applies when fireCooldown is nonzero. It is set back to the full value
        // on each accepted fire and counted down in FixedUpdateCombat.
        if(fireCooldown != 0 && currentFireCooldown > 0)
        {
            return false;
        }
			
		// Any of these refuses the attack before the cooldown is reset or any sound, effect or
		// trigger plays.
		if(IsFiringObstructed() || PowerFistObstruct() || !cont.vitals.isAlive || CheckAttackChance()) {
			return false;
		}

        if (fireCooldown != 0)
            currentFireCooldown = fireCooldown;

        if (playFireFxOnState)
        {
            for (int i = 0; i < fireFx.Length; i++)
            {
                fireFx[i].Play(true);
            }
        }

        int attackInt = GetTrigger();

        trackingTarget = true;

        if (overrideSoundGroupFire.Length > 0 && attackInt < overrideSoundGroupFire.Length) {
            cont.PlaySoundGroup(overrideSoundGroupFire[attackInt]);
        }
        else {
            cont.PlaySoundGroup(AiController.AiSoundGroupType.Fire);
        }

        cont.anim.SetTrigger(fireTriggers[attackInt]);
        lastFireTrigger = attackInt;

        return true;
    }

    public virtual void FixedUpdateCombat() {



        // The cooldown counts down every step, whether or not the AI is tracking a target.
        if (currentFireCooldown > 0)
        {
            currentFireCooldown -= Time.deltaTime;
        }

        if(!trackingTarget) {
            return;
        }

        // The look rotation is blended in by deltaTime times trackLookSpeed. Pitch and roll are
        // then zeroed, so the AI only turns around the vertical axis.
        Quaternion rot = Quaternion.LookRotation(cont.awareness.currentTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * trackLookSpeed);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
         

        PostFixedUpdateCombat();
    }

    public virtual void PostFixedUpdateCombat() {

    }

    /// <summary>
    /// When the override is set, the melee animation can start from meleeRangeTriggerRange, which
    /// may be farther than meleeRange. FinalizeMelee still uses meleeRange to decide whether a
    /// player is actually hit.
    /// </summary>
    float GetValidMeleeTriggerRange() {
        if(meleeRangeTriggerOverride) {
            return meleeRangeTriggerRange;
        }

        return meleeRange;
    }

	public bool Melee() {
        if (meleeTriggers.Length == 0 || cont.awareness.currentTarget == null) {
            return false;
        }


        Vector3 pos = transform.position;

        if (meleeRangeCheckTransform != null)
            pos = meleeRangeCheckTransform.position;

        // Distance is measured from meleeRangeCheckTransform when one is assigned, otherwise from
        // the AI's own position.
        if ((pos - cont.awareness.currentTarget.position).magnitude < GetValidMeleeTriggerRange() && cont.vitals.isAlive && CheckMeleeChance()) {

            int meleeIndex = Random.Range(0, meleeTriggers.Length);
            
            trackingTarget = true;

            if(overrideSoundGroupMelee.Length > 0 && meleeIndex < overrideSoundGroupMelee.Length) {
                cont.PlaySoundGroup(overrideSoundGroupMelee[meleeIndex]);
            }
            else {
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Melee);
            }
            cont.anim.SetTrigger(meleeTriggers[meleeIndex]);
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Only acts while combat is the current module, so a melee that finishes after another module
    /// took over deals no damage. Melee triggers are reset so an unused trigger cannot replay the
    /// attack. Enemy targets always take damage; a player only does if still within meleeRange at
    /// this moment. The camera shakes only when the player is within 8 units.
    /// </summary>
    public virtual void FinalizeMelee() {
        Debug.Log("Finalizing melee on " + transform.name);
        if (cont.behavior.currentModule != this ) {
            return;
        }

        if(cont.awareness.currentTarget == null) {
            return;
        }

        if(shakeAmountOnMelee != 0) {

            if ( (PlayerController.main.transform.position - transform.position).magnitude < 8)
                PlayerController.main.CameraShake(shakeAmountOnMelee, 0.1f);
        }



        foreach (string trigger in meleeTriggers) {
            cont.anim.ResetTrigger(trigger);
        }

        if (cont.awareness.currentTarget.tag == "Enemy") {
            cont.awareness.currentTarget.GetComponent<AiVitals>().TakeDamage(meleeDamage,transform, transform.position);
        }
        else if (cont.awareness.currentTarget.tag == "Player") {

          

            if ((cont.awareness.currentTarget.position - transform.position).magnitude < meleeRange)
                cont.awareness.currentTarget.GetComponent<PlayerController>().vitalsComponent.TakeDamage(meleeDamage, -1, transform);
        }

        if(fxMelee != null) {
            fxMelee.Play(true);
        }
    }


    /// <summary>
    /// Returns true when there is no target, which makes StartFire refuse. Otherwise any hit
    /// against maskCanShootPlayer between the head and the target counts as blocked.
    /// </summary>
    public bool IsFiringObstructed() {
        if(cont.awareness.currentTarget == null) {
            return true;
        }

        Vector3 dirObstruction = cont.awareness.currentTarget.position - cont.headVector.position;

        float disObstruction = dirObstruction.magnitude;


        return Physics.Raycast(new Ray(cont.headVector.position, dirObstruction / disObstruction), disObstruction, AiMaster.main.maskCanShootPlayer);
    }


    /// <summary>
    /// Clears every fire trigger, then fires at the target as it stands now, with attackInt
    /// choosing the effects, prefab and fire point.
    /// </summary>
    public void FinalizeAttack(int attackInt) {
        foreach (string trigger in fireTriggers) {
            cont.anim.ResetTrigger(trigger);
        }

        Fire(cont.awareness.currentTarget, transform, 0, attackInt);
    }

    public virtual void SpawnProjectile(Transform sender, Transform target, Transform firePoint, int firePointIndex) {
        PoolManager.PoolObject poolObject = projectilePrefab;

        if (projectilePrefabTriggerOverride.Length > 0) {
            poolObject = projectilePrefabTriggerOverride[firePointIndex];
        }

        Transform bullet = PoolManager.main.Spawn(poolObject, firePoint.position, firePoint.rotation);
        bullet.GetComponent<Projectile>().sender = sender;



        if (target && trackTargetOnUse) {
            bullet.LookAt(target);
        }


        // The first spread value is forced to zero or below, so pitch deviation only goes one way,
        // while yaw and roll use the full range. With a spread of 0, no rotation is added.
        float vertical = Random.Range(-spread, spread);
        float horizontal = Random.Range(-spread, spread);
        float vertical2 = Random.Range(-spread, spread);

        vertical = -Mathf.Abs(vertical);

        if (spread != 0f)
            bullet.eulerAngles += new Vector3(vertical, horizontal, vertical2);
    }

    /// <summary>
    /// Flashes the light for 0.04 seconds.
    /// </summary>
    System.Collections.IEnumerator FireLight(int index) {
        fireLights[index].enabled = true;
        yield return new WaitForSeconds(0.04f);
        fireLights[index].enabled = false;
    }

    /// <summary>
    /// fireCount repeats the whole volley. With fireOnAllPoints set, each repeat spawns one
    /// projectile per fire point; for example, fireCount 2 with 3 points gives 6 projectiles.
    /// </summary>
    public virtual void Fire(Transform target, Transform sender, int fireIndex, int attackInt) {
        for (int i = 0; i < fireCount; i++)
        {
            if (!playFireFxOnState)
            {
                if (fireFx.Length > 0)
                    fireFx[attackInt].Play(true);

                if (fireLights.Length > 0)
                {
                    StartCoroutine(FireLight(attackInt));
                }
            }

            if (fireOnAllPoints)
            {
                foreach (Transform firePoint in projectileFirePoints)
                {
                    SpawnProjectile(sender, target, firePoint, attackInt);
                }
            }
            else
            {
                SpawnProjectile(sender, target, projectileFirePoints[attackInt], attackInt);
            }
        }
    }


    /// <summary>
    /// Clearing trackingTarget stops FixedUpdateCombat from turning the AI toward its target.
    /// </summary>
    public override void Interrupt() {
        base.Interrupt();
        trackingTarget = false;
    }
    public override void End() {
        base.End();
        trackingTarget = false;
    }
}
