/*
 * Runs a standalone enemy on a NavMeshAgent and an Animator. Each FixedUpdate, a monster with no
 * valid target looks for the player. With a target it tries melee first, and only if no melee
 * starts does it repath, then attack when the cooldown allows or play an occasional spy animation.
 * TakeDamage picks pain, death or gibbing from the remaining health. Start points the animator's
 * MonsterAnimationState behaviours at this monster, so animation states can call back into it.
 */
using UnityEngine;
public class Monster : MonoBehaviour
{
    private UnityEngine.AI.NavMeshAgent agent;

    private CapsuleCollider capCollider;

    public int startingHealth = 30;

    public int currentHealth;

    public bool canSpy = true;

    public AudioSource audioSource;

    public AudioClip[] soundSee;

    public AudioClip[] soundPain;

    public AudioClip[] soundDeath;

    public AudioClip[] soundGrunt;

    public GibSpawner postDeathGibSpawner;

    public Transform currentTarget;

    public string[] statesFire;

    public string[] statesMelee;

    public string[] statesPain;

    public string[] statesSpy;

    public string[] statesDeath;

    public bool headStraightToPlayer;

    /// <summary>
    /// Probability that a hit plays a pain reaction; the reaction is skipped when the roll comes
    /// out above it.
    /// </summary>
    public float painChance = 0.7f;

    public float attackCooldownLow = 1.2f;

    public float attackCooldownHigh = 3.3f;

    private float currentSpyCooldown;

    private float pathToTargetCooldown;

    [HideInInspector]
    public bool isDead;

    public Animator anim;

    [HideInInspector]
    public float currentAttackCooldown;

    public float meleeCooldown = 1f;

    /// <summary>
    /// Reach used only when a melee hit lands on the player; starting a melee uses a tighter
    /// distance check.
    /// </summary>
    private float meleeRange = 2.3f;

    public int meleeDamage = 4;

    public LayerMask attackTraceMask;

    public Transform headVector;

    public MonsterProjectileFire firePoint;

    private float currentMeleeCooldown;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        capCollider = GetComponent<CapsuleCollider>();
    }

    private void Start()
    {
        SpawnSetup();
        ConfigureBehaviors();
    }

    private void ConfigureBehaviors()
    {
        if (!anim)
        {
            return;
        }

        // Links every MonsterAnimationState on the animator to this monster.
        MonsterAnimationState[] behaviours = anim.GetBehaviours<MonsterAnimationState>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            behaviours[i].monster = this;
        }
    }

    public void SetNavActive(bool setTo)
    {
        agent.isStopped = !setTo;
    }

    private void SpawnSetup()
    {
        currentHealth = startingHealth;
        // Stands the capsule upright along Y with its centre 1 unit up and puts the object on the
        // default layer; Death later turns the capsule along Z.
        capCollider.center = new Vector3(0f, 1f, 0f);
        capCollider.direction = 1;
        base.gameObject.layer = 0;
    }

    public virtual void TargetAquired()
    {
        if (soundSee.Length != 0)
        {
            audioSource.PlayOneShot(soundSee[Random.Range(0, soundSee.Length)]);
        }
    }

    private void SearchForTarget()
    {
        // The player is seen only with a clear trace and within 160 degrees of forward, which
        // leaves a 40 degree blind cone behind. The see sound plays only when there was no
        // previous target.
        if (CanTraceToTarget(PlayerController.main.transform) && Vector3.Angle(PlayerController.main.transform.position - base.transform.position, base.transform.forward) < 160f)
        {
            anim.SetTrigger("WakeUp");
            if (currentTarget == null)
            {
                TargetAquired();
            }

            currentTarget = PlayerController.main.transform;
        }
    }

    public void WakeUp(Transform target)
    {
        // Wakes only a monster with no target, and only when the caller is closer than 250 units.
        if (currentTarget == null && (base.transform.position - target.position).magnitude < 250f)
        {
            currentTarget = target;
            anim.SetTrigger("WakeUp");
            TargetAquired();
        }
    }

    private bool TargetIsValid()
    {
        if (currentTarget == null)
        {
            return false;
        }

        // An Enemy-tagged target stays valid while its health is above zero, a Player target stays
        // valid always, and any other tag makes the monster search again.
        if ((currentTarget.tag == "Enemy" && currentTarget.GetComponent<Monster>().currentHealth > 0) || currentTarget.tag == "Player")
        {
            return true;
        }

        return false;
    }

    private void FixedUpdate()
    {
        if (!TargetIsValid())
        {
            SearchForTarget();
        }
        else if (!CheckAndDoMelee())
        {
            SetPositionToTarget();
            if (CanAttackTarget())
            {
                Attack();
            }
            else if (canSpy)
            {
                DoSpy();
            }
        }
    }

    private void DoSpy()
    {
        if (currentSpyCooldown > 0f)
        {
            currentSpyCooldown -= Time.deltaTime;
            return;
        }

        // Spy animations repeat at random intervals of 6 to 10 seconds.
        currentSpyCooldown = Random.Range(6f, 10f);
        anim.SetTrigger(statesSpy[Random.Range(0, statesSpy.Length)]);
    }

    private void SetPositionToTarget()
    {
        if (isDead)
        {
            return;
        }

        if (pathToTargetCooldown > 0f)
        {
            pathToTargetCooldown -= Time.deltaTime;
        }
        else
        {
            Vector3 ownPosition = base.transform.position;
            Vector3 targetPosition = currentTarget.position;
            // 450 is the squared distance, about 21.2 units. Beyond that, or with
            // headStraightToPlayer set, the monster paths straight to the target on every step
            // with no cooldown.
            if ((ownPosition - targetPosition).sqrMagnitude > 450f || headStraightToPlayer)
            {
                agent.SetDestination(targetPosition);
                return;
            }

            if (Random.Range(0f, 1f) > 0.7f && soundGrunt.Length != 0)
            {
                audioSource.PlayOneShot(soundGrunt[Random.Range(0, soundGrunt.Length)]);
            }

            pathToTargetCooldown = 1f;
            // Close in, it repaths once a second to a point halfway to the target, jittered by up
            // to 3.5 units. For example, at (0,0,0) against a target at (10,0,0), it heads for
            // about (5,0,0).
            Vector3 destination = Vector3.Lerp(ownPosition, targetPosition, 0.5f);
            destination += new Vector3(Random.Range(-3.5f, 3.5f), 0f, Random.Range(-3.5f, 3.5f));
            agent.SetDestination(destination);
        }
    }

    public void TakeDamage(int amount, Transform sender)
    {
        currentHealth -= amount;
        // A player attacker always becomes the target; another enemy does so 40% of the time.
        if (sender.tag == "Player" || (sender.tag == "Enemy" && Random.Range(0f, 1f) > 0.6f))
        {
            currentTarget = sender;
        }

        // Health between 0 and -12 on a living monster kills it, -12 or below gibs it, and above 0
        // causes pain. For example, 30 health hit for 35 dies at -5, and a later hit for 10
        // reaches -15 and gibs.
        if (currentHealth <= 0 && !isDead && currentHealth >= -12)
        {
            Death();
        }
        else if (currentHealth <= -12)
        {
            Gib();
        }
        else if (currentHealth > 0)
        {
            Pain();
        }
    }

    private void Gib()
    {
        capCollider.enabled = false;
        postDeathGibSpawner.Eject();
        Object.Destroy(base.gameObject);
    }

    public virtual void Death()
    {
        audioSource.Stop();
        if (soundDeath.Length != 0)
        {
            audioSource.PlayOneShot(soundDeath[Random.Range(0, soundDeath.Length)]);
        }

        isDead = true;
        agent.isStopped = true;
        agent.enabled = false;
        anim.SetTrigger(statesDeath[Random.Range(0, statesDeath.Length)]);
        base.gameObject.layer = 11;
        capCollider.center = new Vector3(0f, 0f, -1f);
        // Turns the capsule to lie along Z with its centre 1 unit back, on layer 11.
        capCollider.direction = 2;
    }

    private void Pain()
    {
        if (!isDead && !(Random.Range(0f, 1f) > painChance))
        {
            audioSource.Stop();
            if (soundPain.Length != 0)
            {
                audioSource.PlayOneShot(soundPain[Random.Range(0, soundPain.Length)]);
            }

            anim.SetTrigger(statesPain[Random.Range(0, statesPain.Length)]);
        }
    }

    public virtual bool CanAttackTarget()
    {
        // The cooldown only counts down while this is called, and a passed cooldown is re-rolled
        // before the trace, so a blocked trace still waits a full new cooldown.
        currentAttackCooldown -= Time.deltaTime;
        if (currentAttackCooldown > 0f || isDead || firePoint == null)
        {
            return false;
        }

        currentAttackCooldown = Random.Range(attackCooldownLow, attackCooldownHigh);
        return CanTraceToTarget(null);
    }

    public bool CanTraceToTarget(Transform searchForTarget)
    {
        // A null argument means the current target.
        if (searchForTarget == null)
        {
            searchForTarget = currentTarget;
        }

        Vector3 toTarget = searchForTarget.position - headVector.position;
        float distance = toTarget.magnitude;
        // Returns true when a sphere of radius 1 from the head reaches the target without touching
        // attackTraceMask.
        return !Physics.SphereCast(new Ray(headVector.position, toTarget / distance), 1f, distance, attackTraceMask);
    }

    public virtual void Attack()
    {
        anim.SetTrigger(statesFire[Random.Range(0, statesFire.Length)]);
    }

    public void TrackTarget()
    {
        base.transform.LookAt(currentTarget);
        // Keeps only the yaw so the body stays upright.
        base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
    }

    public virtual void FinalizeAttack(int fireIndex)
    {
        firePoint.Fire(currentTarget, base.transform, fireIndex);
    }

    private bool CheckAndDoMelee()
    {
        if (isDead)
        {
            return false;
        }

        if (currentMeleeCooldown > 0f)
        {
            currentMeleeCooldown -= Time.deltaTime;
            return false;
        }

        // A squared distance below 3 means closer than about 1.73 units.
        if ((base.transform.position - currentTarget.position).sqrMagnitude < 3f)
        {
            anim.SetTrigger(statesMelee[Random.Range(0, statesMelee.Length)]);
            currentMeleeCooldown = meleeCooldown;
            return true;
        }

        return false;
    }

    public void MeleeTarget()
    {
        // An enemy target takes melee damage with no range check; the player is hit only within
        // meleeRange.
        if (currentTarget.tag == "Enemy")
        {
            currentTarget.GetComponent<Monster>().TakeDamage(meleeDamage, base.transform);
        }
        else if (currentTarget.tag == "Player" && (currentTarget.position - base.transform.position).magnitude < meleeRange)
        {
            currentTarget.GetComponent<PlayerController>().vitalsComponent.TakeDamage(meleeDamage, -1, base.transform);
        }
    }
}
