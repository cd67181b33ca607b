/*
 * The enemy's health module. Every kind of damage runs through AiTakeDamage: it lowers health, gives
 * the player hit feedback, turns the enemy toward whoever hurt it, and kills or gibs the enemy when
 * health runs out. Dead bodies still take damage and gib below gibThreshold. Damage is summed into
 * damageFromStagger; ProcessDamage (called by AiController every fixed step) rolls painChance once
 * the sum reaches damageThresholdToStagger within staggerTime seconds. Fire burns until the enemy
 * dies; electrocution deals electrocutionDamage until its animation ends. Death does the kill bookkeeping in ConfirmDeath, then PostDeath sets up the body.
 */
using UnityEngine;

/// <summary>
/// Uses cont for the animator, behavior, awareness, agent and colliders. During pain, electrocution
/// and death it takes the behavior's currentModule slot for itself after interrupting the running
/// module.
/// </summary>
public class AiVitals : AiModule
{
    /// <summary>
    /// Picks the route through AiTakeDamage. Only NonSpecific hits can count as headshots or pick
    /// head and leg death animations. Chainsaw scales the stagger sum. A killing Fire hit ends in
    /// FireDeath.
    /// </summary>
    public enum DamageType
    {
        NonSpecific,
        Explosive,
        Fire,
        Chainsaw
    }

    /// <summary>
    /// Keeps falling after death as the body takes hits, and gibThreshold is compared against it.
    /// </summary>
    [Header("--------------------- HEALTH ---------------------------------------------------------------")]
    public int health = 40;

    /// <summary>
    /// Death sets this false and returns early when it is already false, so the death sequence runs
    /// at most once.
    /// </summary>
    [HideInInspector]
    public bool isAlive = true;

    /// <summary>
    /// Each flag gates only its own public entry point. AiTakeDamage does not check them, so burn
    /// and electrocution ticks still land.
    /// </summary>
    public bool takesRegularDamage = true;
    public bool takesExplosiveDamage = true;
    public bool takesFireDamage = true;
    public bool takesChainsawDamage = true;

    /// <summary>
    /// Applied and rounded in TakeExplosiveDamage before the global multiplier: 30 damage with 1.5
    /// becomes 45.
    /// </summary>
    public float damageMultiplierExplosive = 1;
    /// <summary>
    /// Scales only the stagger sum, never health. A 10 damage chainsaw hit with 0.5 adds 5 to
    /// damageFromStagger.
    /// </summary>
    public float chainsawPainMultiplier = 1;

    /// <summary>
    /// A NonSpecific hit no lower than 0.3 units below the headVector counts as a head hit. It
    /// plays the headshot sound and player feedback but deals no extra damage.
    /// </summary>
    public bool allowHeadshots = true;
    public AudioSource sourceHeadshotSound;

    /// <summary>
    /// GetHitFxObject returns this unless the enemy is protected, in which case it returns
    /// HitShield.
    /// </summary>
    public PoolManager.PoolObject fxHit = PoolManager.PoolObject.HitGore;

    [Header("--------------------- PAIN ---------------------------------------------------------------")]
    public float painChance = 0.5f;
    /// <summary>
    /// Animator trigger names, one picked at random for each pain. When the array is empty,
    /// ProcessDamage and GotoFlinch give no pain at all.
    /// </summary>
    public string[] painTriggers = new string[0];

    /// <summary>
    /// Seconds a pending stagger sum may build before it is dropped. The timer runs only while the
    /// sum is positive.
    /// </summary>
    public float staggerTime = 1;
    /// <summary>
    /// At the default of 0, any positive sum reaches the threshold on the next ProcessDamage.
    /// </summary>
    public float damageThresholdToStagger;

    /// <summary>
    /// With a threshold of 20 and a staggerTime of 1, hits of 8 and 15 inside a second sum to 23
    /// and roll for pain. A lone 8 is dropped once the timer passes 1.
    /// </summary>
    [HideInInspector]
    public float damageFromStagger;

    [HideInInspector]
    public bool isFlinching;

    [Header("--------------------- FIRE ---------------------------------------------------------------")]
    public GameObject fireFx;
    /// <summary>
    /// The first fire hit that leaves the enemy alive kills it through FireDeath instead of setting
    /// it burning.
    /// </summary>
    public bool instantDeathOnFire;

    /// <summary>
    /// Also blocks pain in ProcessDamage and GotoFlinch, and turns any later non-gib kill into a
    /// FireDeath.
    /// </summary>
    [HideInInspector]
    public bool isOnFire;

    /// <summary>
    /// Set by Electrocute and cleared by StopElectro. It blocks a second electrocution and any
    /// pain.
    /// </summary>
    [HideInInspector]
    public bool beingElectrocuted;

    /// <summary>
    /// Dealt as Explosive every 0.3 seconds through AiTakeDamage. It skips
    /// damageMultiplierExplosive but still gets the global multiplier.
    /// </summary>
    public int electrocutionDamage = 5;

    [Header("--------------------- GORE ---------------------------------------------------------------")]
    public bool useGoreSpawners = true;
    public GibManager gibManager;
    /// <summary>
    /// When canGoreOnDeath is also set, every kill gibs, whatever the final health.
    /// </summary>
    public bool instantGib;
    public bool canGoreOnDeath = true;
    /// <summary>
    /// With 10 health, a 45 hit leaves -35 and gibs at once. A 20 hit leaves -10 and plays a normal
    /// death, and a later 25 on the body reaches -35 and gibs it.
    /// </summary>
    public int gibThreshold = -30;
    public int postDeathGibIndex;
    public bool fxFinisherOnGib = true;
    /// <summary>
    /// NONE turns the spawn off. Otherwise the object spawns at spawnOnGibTransformOverride when
    /// set, or at the enemy.
    /// </summary>
    public PoolManager.PoolObject spawnOnGib;
    public Transform spawnOnGibTransformOverride;
    public bool deadBodyTakesChainsawDamage = true;
    public WeaponFootSawEffects.GoreStuckType footSawGibType;

    [Header("--------------------- DEATH ---------------------------------------------------------------")]
    public bool onlyUseTorso;
    public string[] deathAnimationHead = new string[0];
    public string[] deathAnimationTorso = new string[0];
    public string[] deathAnimationLegs = new string[0];

    /// <summary>
    /// These arrays and triggerOnDeath are applied in ConfirmDeath, in that order.
    /// </summary>
    public GameObject[] setActiveOnDeath = new GameObject[0];
    public GameObject[] setInactiveOnDeath = new GameObject[0];
    public TriggerAction[] triggerOnDeath = new TriggerAction[0];

    [Header("--------------------- ITEM DROP ---------------------------------------------------------------")]
    public Transform dropItemOnDeath;
    /// <summary>
    /// Coin count per kill. Zero or less spawns none.
    /// </summary>
    public int spawnZhen = 8;
    public int zhenReduceWaitOnKill = 1;
    public bool zhenIgnoreGameRules;

    /// <summary>
    /// The burn and electrocution ticks pass this on, so their damage keeps the same sender.
    /// </summary>
    [HideInInspector]
    public Transform lastSender;

    /// <summary>
    /// Kept from the latest hit so the death animation and the chainsaw gib can look back at it.
    /// </summary>
    Vector3 lastHitPoint;
    DamageType lastDamageType;

    /// <summary>
    /// While this controller and this enemy are both alive, all damage through AiTakeDamage is
    /// ignored.
    /// </summary>
    AiController protectedBy;

    Transform electroFx;

    /// <summary>
    /// Taken from the hit that set the enemy alight, at least 1. Each tick runs it through the
    /// global multiplier again.
    /// </summary>
    int burnDamage;
    float burnTic;
    float electroTic;

    float currentStaggerTime;

    /// <summary>
    /// Stops Gib from running twice.
    /// </summary>
    bool gibbed;

    public void TakeDamage(int amount, Transform sender, Vector3 hitPoint)
    {
        if (!takesRegularDamage)
            return;

        AiTakeDamage(amount, sender, hitPoint, DamageType.NonSpecific);
    }

    /// <summary>
    /// A body takes chainsaw hits only with deadBodyTakesChainsawDamage, which lets the chainsaw
    /// drive health down to gibThreshold.
    /// </summary>
    public void TakeDamageChainsaw(int amount, Transform sender, Vector3 hitPoint)
    {
        if (!takesChainsawDamage || (!isAlive && !deadBodyTakesChainsawDamage))
            return;

        AiTakeDamage(amount, sender, hitPoint, DamageType.Chainsaw);
    }

    public void TakeDamageFire(int amount, Transform sender, Vector3 hitPoint)
    {
        if (!takesFireDamage || IsProtected())
            return;

        AiTakeDamage(amount, sender, hitPoint, DamageType.Fire);

        // Checked after the damage lands. A killing fire hit has already run FireDeath, and a
        // burning enemy keeps its first burnDamage.
        if (!isAlive || isOnFire)
            return;

        if (instantDeathOnFire)
        {
            FireDeath();
            return;
        }

        // Once alight the enemy burns until it dies: FixedUpdateVitals repeats this hit's damage,
        // and AiBehavior keeps it running about while isOnFire is set.
        isOnFire = true;
        // A 0 damage fire hit still burns for 1 per tick.
        burnDamage = Mathf.Max(amount, 1);
        // The first burn tick lands 0.3 seconds later.
        burnTic = 0.3f;

        if (fireFx)
            fireFx.SetActive(true);

        if (cont.behavior != null)
        {
            if (cont.behavior.currentModule != null)
                cont.behavior.currentModule.Interrupt();

            cont.behavior.NextState(AiBehavior.AiState.Pain);
        }
    }

    public void TakeExplosiveDamage(int amount, Transform sender, Vector3 hitPoint, bool electric)
    {
        if (!takesExplosiveDamage)
            return;

        AiTakeDamage(Mathf.RoundToInt(amount * damageMultiplierExplosive), sender, hitPoint, DamageType.Explosive);

        // A blast that kills skips electrocution, because isAlive is already false.
        if (electric && isAlive && !beingElectrocuted && !IsProtected())
        {
            Electrocute();
        }
    }

    /// <summary>
    /// The hit data is saved before the dead-body check, so a Gib on a corpse still sees the
    /// chainsaw type. The death check comes before the stagger sum, so a killing hit never adds to
    /// damageFromStagger or changes the target.
    /// </summary>
    public void AiTakeDamage(int amount, Transform sender, Vector3 hitPoint, DamageType type)
    {
        if (IsProtected())
            return;

        // Rounded per hit, so a multiplier of 0.5 on a 1 damage hit can round to 0.
        amount = Mathf.RoundToInt(amount * GetGlobalDamageMultiplier());

        lastSender = sender;
        lastHitPoint = hitPoint;
        lastDamageType = type;

        health -= amount;

        // The level's AiMaster shows each hit's damage where it landed when it has a damage number prefab.
        if (AiMaster.main && AiMaster.main.damageNumberPrefab)
            Instantiate(AiMaster.main.damageNumberPrefab, hitPoint, Quaternion.identity).GetComponent<FxDamageNumber>().Init(amount);

        // Corpses only lose health and may gib. They get no hit feedback, pain or retargeting.
        if (!isAlive)
        {
            if (canGoreOnDeath && health <= gibThreshold)
                Gib();

            return;
        }

        if (SenderIsPlayer())
        {
            PlayerController.main.HitResponse();
        }

        if (type == DamageType.NonSpecific && allowHeadshots && IsHeadHit(hitPoint))
        {
            if (sourceHeadshotSound)
                sourceHeadshotSound.Play();

            if (SenderIsPlayer())
                PlayerController.main.HitResponseHeadshot();
        }

        // With gibThreshold -30 and 5 health, a 12 hit leaves -7 and plays a normal or fire death.
        // A 40 hit leaves -35 and calls Gib, which runs Death first.
        if (health <= 0)
        {
            if (canGoreOnDeath && (instantGib || health <= gibThreshold))
                Gib();
            else if (type == DamageType.Fire || isOnFire)
                FireDeath();
            else
                Death();

            return;
        }

        if (type == DamageType.Chainsaw)
            damageFromStagger += amount * chainsawPainMultiplier;
        else
            damageFromStagger += amount;

        PostDamage();
    }

    public virtual float GetGlobalDamageMultiplier()
    {
        return 1;
    }

    /// <summary>
    /// The player always becomes the target. Another enemy becomes the target on about 40% of hits,
    /// and the enemy's own transform never does.
    /// </summary>
    public virtual void PostDamage()
    {
        if (lastSender == null || lastSender == transform || cont.awareness == null)
            return;

        if (lastSender.tag == "Player" || (lastSender.tag == "Enemy" && Random.Range(0f, 1f) > 0.6f))
            cont.awareness.SetTarget(lastSender);
    }

    public void SetProtected(AiController protector)
    {
        protectedBy = protector;
    }

    /// <summary>
    /// A dead enemy is never protected, so corpses can still take damage and gib.
    /// </summary>
    bool IsProtected()
    {
        return isAlive && protectedBy != null && protectedBy.vitals.isAlive;
    }

    public PoolManager.PoolObject GetHitFxObject()
    {
        if (IsProtected())
            return PoolManager.PoolObject.HitShield;

        return fxHit;
    }

    bool SenderIsPlayer()
    {
        return lastSender != null && PlayerController.main != null && lastSender == PlayerController.main.transform;
    }

    bool IsHeadHit(Vector3 hitPoint)
    {
        return cont.headVector != null && hitPoint.y > cont.headVector.position.y - 0.3f;
    }

    /// <summary>
    /// A hit counts as a leg hit when it lands below 45% of the height from the feet to the head.
    /// With the feet at 0 and the head at 1.8, that is below 0.81.
    /// </summary>
    bool IsLegsHit(Vector3 hitPoint)
    {
        return cont.headVector != null && hitPoint.y < Mathf.Lerp(transform.position.y, cont.headVector.position.y, 0.45f);
    }

    // Called by AiController every fixed step, after FixedUpdateVitals.
    public void ProcessDamage()
    {
        if (damageFromStagger <= 0)
            return;

        // Inside the fixed step, Time.deltaTime returns the fixed step length.
        currentStaggerTime += Time.deltaTime;

        // The sum resets whether or not the pain roll passes.
        if (damageFromStagger >= damageThresholdToStagger)
        {
            damageFromStagger = 0;
            currentStaggerTime = 0;

            if (isAlive && !isOnFire && !beingElectrocuted && !isFlinching && painTriggers.Length > 0 && Random.Range(0f, 1f) <= painChance)
                GotoPain();
        }
        else if (currentStaggerTime > staggerTime)
        {
            damageFromStagger = 0;
            currentStaggerTime = 0;
        }
    }

    /// <summary>
    /// Skips the painChance roll. While the flag is set, ProcessDamage also stops rolling for pain.
    /// </summary>
    public void GotoFlinch()
    {
        if (!isAlive || isFlinching || isOnFire || beingElectrocuted || painTriggers.Length == 0)
            return;

        // Cleared by AiAnimationChangeState when the pain state ends.
        isFlinching = true;
        GotoPain();
    }

    /// <summary>
    /// Takes the currentModule slot only when a module is running. Otherwise it just fires the
    /// animation.
    /// </summary>
    void GotoPain()
    {
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Pain);

        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            cont.behavior.currentModule = this;
        }

        if (cont.anim)
            cont.anim.SetTrigger(painTriggers[Random.Range(0, painTriggers.Length)]);
    }

    /// <summary>
    /// Unity animator triggers stay set until they are consumed, so clearing them stops a queued
    /// pain from playing later, for instance after death.
    /// </summary>
    public void ResetPainTriggers()
    {
        if (!cont.anim)
            return;

        foreach (string trigger in painTriggers)
        {
            cont.anim.ResetTrigger(trigger);
        }
    }

    public void ResetAllTriggers()
    {
        ResetPainTriggers();

        if (cont.anim)
            cont.anim.ResetTrigger("Electrocuted");
    }

    void Electrocute()
    {
        beingElectrocuted = true;
        // The first tick lands 0.3 seconds after the shock.
        electroTic = 0.3f;

        if (AiMaster.main && cont.mainRenderer)
            electroFx = AiMaster.main.ApplyElectrocution(cont.mainRenderer, transform);

        cont.PlaySoundGroup(AiController.AiSoundGroupType.Electrocution);

        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            cont.behavior.currentModule = this;
        }

        // The electrocuted state ends with the EventStopElectro animation event.
        if (cont.anim)
            cont.anim.SetTrigger("Electrocuted");
    }

    /// <summary>
    /// Death calls this too, so the electrocution effect is removed on any kill.
    /// </summary>
    public void StopElectro()
    {
        beingElectrocuted = false;

        if (electroFx)
        {
            Destroy(electroFx.gameObject);
            electroFx = null;
        }
    }

    // Called by AiController every fixed step, also after death.
    public virtual void FixedUpdateVitals()
    {
        // While electrocuted, electrocutionDamage every 0.3 seconds until the EventStopElectro animation event.
        if (beingElectrocuted && isAlive)
        {
            electroTic -= Time.deltaTime;

            if (electroTic <= 0)
            {
                electroTic = 0.3f;
                // Deals Explosive damage, so a kill by electricity picks the torso death set.
                AiTakeDamage(electrocutionDamage, lastSender, transform.position, DamageType.Explosive);
            }
        }

        // Burning deals no damage to a corpse, although isOnFire stays set.
        if (!isOnFire || !isAlive)
            return;

        burnTic -= Time.deltaTime;

        if (burnTic > 0)
            return;

        burnTic = 0.3f;
        // A kill here ends in FireDeath, since isOnFire is already set.
        AiTakeDamage(burnDamage, lastSender, transform.position, DamageType.Fire);
    }

    public void FireDeath()
    {
        if (!isAlive)
            return;

        isOnFire = true;

        if (fireFx)
            fireFx.SetActive(true);

        Death();
    }

    public virtual void Death()
    {
        if (!isAlive)
            return;

        if (cont.audioSource)
            cont.audioSource.Stop();

        if (SenderIsPlayer())
            PlayerController.main.HitResponseKill();

        // isAlive is cleared before the rest of the sequence, so a later Death or FireDeath
        // returns at the top.
        isAlive = false;
        ConfirmDeath();

        ResetAllTriggers();
        StopElectro();
        ScreenGore();

        cont.PlaySoundGroup(AiController.AiSoundGroupType.Death);

        // The current module stops while the agent is still on: AiMotion stops the agent.
        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            cont.behavior.currentModule = this;
        }

        if (cont.agent)
            cont.agent.enabled = false;

        gameObject.layer = 11;

        // The base collider is swapped out only when a dead collider exists.
        if (cont.deadCollider)
        {
            cont.deadCollider.enabled = true;

            if (cont.baseCollider)
                cont.baseCollider.enabled = false;
        }

        if (gibManager)
            gibManager.DecalSpray(1);

        if (cont.anim)
        {
            string[] deathAnimations = GetDeathAnimations();

            if (deathAnimations.Length > 0)
                cont.anim.SetTrigger(deathAnimations[Random.Range(0, deathAnimations.Length)]);
            else
                cont.anim.SetTrigger("Death");
        }

        PostDeath();
    }

    /// <summary>
    /// Any kill that is not NonSpecific uses the torso set, even when it is empty. In that case
    /// Death falls back to the "Death" trigger.
    /// </summary>
    string[] GetDeathAnimations()
    {
        if (onlyUseTorso || lastDamageType != DamageType.NonSpecific)
            return deathAnimationTorso;

        if (allowHeadshots && deathAnimationHead.Length > 0 && IsHeadHit(lastHitPoint))
            return deathAnimationHead;

        if (deathAnimationLegs.Length > 0 && IsLegsHit(lastHitPoint))
            return deathAnimationLegs;

        return deathAnimationTorso;
    }

    // The kill bookkeeping. Only enemies from an AiSpawner count, as LevelInstance.totalEnemies
    // counts the spawners.
    public void ConfirmDeath()
    {
        if (cont.parentSpawner)
        {
            cont.parentSpawner.SetState(1);

            if (LevelInstance.main)
                LevelInstance.main.killedEnemies++;
        }

        // A tagged group's trigger fires once the last of its enemies dies.
        if (LevelInstance.main)
        {
            foreach (AiSpecialTagTrigger t in LevelInstance.main.aiSpecialTagTriggers)
            {
                t.CheckTrigger(cont.specialTag);
            }
        }

        foreach (GameObject go in setActiveOnDeath)
        {
            go.SetActive(true);
        }

        foreach (GameObject go in setInactiveOnDeath)
        {
            go.SetActive(false);
        }

        foreach (TriggerAction t in triggerOnDeath)
        {
            t.Activate();
        }

        DropItems();
    }

    /// <summary>
    /// The item drops 1 unit above the enemy. Coins scatter within 0.5 on x and z at the same
    /// height, and a refusal from RequestZhenSpawn skips the coins only.
    /// </summary>
    void DropItems()
    {
        if (dropItemOnDeath)
            Instantiate(dropItemOnDeath, transform.position + new Vector3(0, 1, 0), Quaternion.identity);

        if (spawnZhen <= 0 || !PoolManager.main)
            return;

        if (!zhenIgnoreGameRules && GameRulesController.main && !GameRulesController.main.RequestZhenSpawn(zhenReduceWaitOnKill))
            return;

        for (int i = 0; i < spawnZhen; i++)
        {
            PoolManager.main.Spawn(PoolManager.PoolObject.ZhenCoin, transform.position + new Vector3(Random.Range(-0.5f, 0.5f), 1, Random.Range(-0.5f, 0.5f)), Quaternion.identity);
        }
    }

    /// <summary>
    /// The animator is switched off before the ragdoll takes over the bones. Each limb without an
    /// AiCorpseResponse gets one, and then every response, old or new, is pointed at this
    /// controller.
    /// </summary>
    public virtual void PostDeath()
    {
        AutoRagdoll ragdoll = GetComponentInChildren<AutoRagdoll>();

        if (ragdoll)
        {
            if (cont.anim)
                cont.anim.enabled = false;

            ragdoll.Activate(this);

            // Weapons pass hits on ragdoll limbs to the vitals through AiCorpseResponse.
            foreach (AutoRagdollResponse limb in GetComponentsInChildren<AutoRagdollResponse>())
            {
                if (!limb.GetComponent<AiCorpseResponse>())
                    limb.gameObject.AddComponent<AiCorpseResponse>();
            }
        }

        foreach (AiCorpseResponse corpse in GetComponentsInChildren<AiCorpseResponse>())
        {
            corpse.cont = cont;
        }
    }

    /// <summary>
    /// Plays the screen drips only when the player is within 4 units.
    /// </summary>
    public void ScreenGore()
    {
        if (!useGoreSpawners || GameSettings.main == null || !GameSettings.main.GetScreenGore() || PlayerController.main == null)
            return;

        if ((PlayerController.main.transform.position - transform.position).magnitude < 4)
            PlayerController.main.playerLookComponent.screenGoreFxDrips.Play();
    }

    public void Gib()
    {
        if (gibbed)
            return;

        gibbed = true;

        // A living enemy runs the full Death first, so the kill bookkeeping happens once before
        // the body is removed.
        if (isAlive)
            Death();

        if (gibManager)
        {
            gibManager.Eject(postDeathGibIndex, transform.position);

            if (fxFinisherOnGib)
                gibManager.FinisherFx();
        }

        if (spawnOnGib != PoolManager.PoolObject.NONE)
        {
            Vector3 pos = spawnOnGibTransformOverride ? spawnOnGibTransformOverride.position : transform.position;
            PoolManager.main.Spawn(spawnOnGib, pos, Quaternion.identity);
        }

        // Counts only when the player's chainsaw made the last hit and a gore type is set.
        if (lastDamageType == DamageType.Chainsaw && footSawGibType != WeaponFootSawEffects.GoreStuckType.None && SenderIsPlayer())
            PlayerController.main.playerMoveComponent.footSawEffects.HasGoredCorpse(footSawGibType);

        // The enemy leaves AiMaster's list before the object is destroyed.
        if (AiMaster.main)
            AiMaster.main.RemoveAi(cont);

        Destroy(gameObject);
    }
}
