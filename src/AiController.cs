/*
 * Runs one AI character by gathering its awareness, motion, behavior, combat and vitals
 * components, registering with AiMaster, and calling Init on each present component in Start
 * before FixedUpdate relies on them. Each physics step then drives awareness, vitals and damage,
 * and, only while alive with a target, motion, combat and behavior, in that order. The
 * NavMeshAgent stays off until SetActivated(true). It also handles renderer culling, collider
 * toggling, big-head scaling after animation, and sound groups played through the shared or an
 * override AudioSource.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Unity.Profiling;

// Token: 0x0200033E RID: 830
public class AiController : MonoBehaviour
{
    // Token: 0x06001545 RID: 5445 RVA: 0x000BA098 File Offset: 0x000B8298
    private void Awake()
    {
        this.agent = base.GetComponent<NavMeshAgent>();
        // The agent is always fetched, but the other references are looked up only when left empty
        // in the Inspector, so an assigned component wins over one on this GameObject.
        if (this.audioSource == null)
        {
            this.audioSource = base.GetComponent<AudioSource>();
        }
        if (!this.awareness)
        {
            this.awareness = base.GetComponent<AiAwareness>();
        }
        if (!this.combat)
        {
            this.combat = base.GetComponent<AiCombat>();
        }
        if (!this.motion)
        {
            this.motion = base.GetComponent<AiMotion>();
        }
        if (!this.vitals)
        {
            this.vitals = base.GetComponent<AiVitals>();
        }
        if (!this.behavior)
        {
            this.behavior = base.GetComponent<AiBehavior>();
        }
    }

    // Token: 0x06001546 RID: 5446 RVA: 0x000BA14C File Offset: 0x000B834C
    public void CullRenderers()
    {
        // A dead character is destroyed instead of hidden, so only living ones keep a GameObject
        // with disabled renderers.
        if (!this.vitals.isAlive)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        this.renderersCulled = true;
        // Both arrays must be assigned, even if empty, because the loops read Length directly.
        for (int i = 0; i < this.cullableRenderers.Length; i++)
        {
            this.cullableRenderers[i].enabled = false;
        }
        for (int i = 0; i < this.cullableMeshRenderers.Length; i++)
        {
            this.cullableMeshRenderers[i].enabled = false;
        }
    }

    // Token: 0x06001547 RID: 5447 RVA: 0x000BA1C8 File Offset: 0x000B83C8
    public void RevealRenderers()
    {
        // Undoes CullRenderers and does not check vitals, so it also re-enables renderers on a
        // character that is still alive.
        this.renderersCulled = false;
        for (int i = 0; i < this.cullableRenderers.Length; i++)
        {
            this.cullableRenderers[i].enabled = true;
        }
        for (int i = 0; i < this.cullableMeshRenderers.Length; i++)
        {
            this.cullableMeshRenderers[i].enabled = true;
        }
    }

    // Token: 0x06001548 RID: 5448 RVA: 0x000BA219 File Offset: 0x000B8419
    public void SetCollisionActive(bool setTo)
    {
        // AiEventReceiver calls this from animation events; only baseCollider is toggled and
        // deadCollider is left as it is.
        this.baseCollider.enabled = setTo;
    }

    /// <summary>
    /// LateUpdate runs after the Animator has posed the bones for the frame, so this scale
    /// overrides the animated one; with bigHeadModeScale 2 the joint becomes (2,2,2). While tech
    /// chip 0 is off nothing is written and the animated scale stands.
    /// </summary>
    private void LateUpdate()
    {
        if (this.bigHeadModeJoint && UserPersistentData.upd.TechChip_IsActive(0))
        {
            this.bigHeadModeJoint.localScale = new Vector3(this.bigHeadModeScale, this.bigHeadModeScale, this.bigHeadModeScale);
        }
    }

    // Token: 0x06001549 RID: 5449 RVA: 0x00002B3F File Offset: 0x00000D3F
    private void ConfigureAgent()
    {
    }

    // Token: 0x0600154A RID: 5450 RVA: 0x000BA228 File Offset: 0x000B8428
    private void Start()
    {
        this.ConfigureAgent();
        // The agent is switched off whatever the activated flag says, so navigation stays off
        // until SetActivated(true) turns it back on.
        if (this.agent)
        {
            this.agent.enabled = false;
        }
        // Registering lets AiMaster count, tag-filter and clear this character; a scene without
        // AiMaster skips it.
        if (AiMaster.main != null)
        {
            AiMaster.main.AddAi(this);
        }
        // Awareness, motion, behavior and vitals are used without checks and must exist; combat is
        // optional. Each receives this controller.
        this.awareness.Init(this);
        this.motion.Init(this);
        this.behavior.Init(this);
        if (this.combat)
        {
            this.combat.Init(this);
        }
        this.vitals.Init(this);
        this.ConfigureBehaviors();
    }

    // Token: 0x0600154B RID: 5451 RVA: 0x000BA2C0 File Offset: 0x000B84C0
    public void SetActivated(bool setTo)
    {
        // The flag gates the AI part of FixedUpdate; corpse cleanup above that check runs either
        // way.
        this.activated = setTo;
        if (this.agent)
        {
            this.agent.enabled = setTo;
        }
    }

    // Token: 0x0600154C RID: 5452 RVA: 0x000BA2E0 File Offset: 0x000B84E0
    public void FixedUpdate()
    {
        // -1 marks that no death time has been recorded yet, so the time is captured only on the
        // first step that sees the character dead, before the clock advances.
        if (!this.vitals.isAlive && this.deathTime == -1f)
        {
            this.deathTime = this.timeSinceSpawn;
        }
        this.timeSinceSpawn += Time.deltaTime;
        // If death was recorded at timeSinceSpawn 5, cleanup starts once timeSinceSpawn passes 25.
        if (this.timeSinceSpawn - this.deathTime > 20f && !this.vitals.isAlive)
        {
            if (this.ticPlayerDist <= 0f)
            {
                // Distance to the player is checked only when the random 0.2 to 1.2 second
                // countdown runs out, not on every step; the body is deregistered before it is
                // destroyed.
                if ((base.transform.position - PlayerController.main.transform.position).magnitude > 20f)
                {
                    AiMaster.main.RemoveAi(this);
                    UnityEngine.Object.Destroy(base.gameObject);
                    return;
                }
                this.ticPlayerDist = UnityEngine.Random.Range(0.2f, 1.2f);
            }
            else
            {
                this.ticPlayerDist -= Time.deltaTime;
            }
        }
        if (!this.activated)
        {
            return;
        }
        // With no target, the full update runs once per random 0.1 to 0.3 second interval: while
        // the countdown is positive the step returns early, and when it runs out it is refilled
        // and this step goes on. This also slows vitals and damage for idle characters.
        if (this.awareness.currentTarget == null && this.lastRetick > 0f)
        {
            this.lastRetick -= Time.deltaTime;
            return;
        }
        if (this.awareness.currentTarget == null)
        {
            this.lastRetick = UnityEngine.Random.Range(0.1f, 0.3f);
        }
        // Awareness stops on death, but vitals and damage still run, so a dead body keeps being
        // processed.
        if (this.vitals.isAlive)
        {
            this.awareness.FixedUpdateAwareness();
        }
        this.vitals.FixedUpdateVitals();
        this.vitals.ProcessDamage();
        // Damage processed on this step may have killed the character, so the check comes after
        // ProcessDamage.
        if (!this.vitals.isAlive)
        {
            return;
        }
        // Motion, combat and behavior need a target, so they are skipped while awareness has none.
        if (this.awareness.currentTarget == null)
        {
            return;
        }
        this.motion.FixedUpdateMotion();
        if (this.combat)
        {
            this.combat.FixedUpdateCombat();
        }
        this.behavior.FixedUpdateBehavior();
    }

    // Token: 0x0600154D RID: 5453 RVA: 0x000BA498 File Offset: 0x000B8698
    private void ConfigureBehaviors()
    {
        if (!this.anim)
        {
            return;
        }
        // Gives every AiAnimationState on the Animator's state machine a link back to this
        // controller; with no Animator assigned none are linked.
        foreach (AiAnimationState aiAnimationState in this.anim.GetBehaviours<AiAnimationState>())
        {
            aiAnimationState.cont = this;
        }
    }

    // Token: 0x0600154E RID: 5454 RVA: 0x000BA4F0 File Offset: 0x000B86F0
    public void PlaySoundGroup(AiController.AiSoundGroupType type)
    {
        // Only the first group whose type matches is used. If none matches, nothing plays.
        foreach (AiController.AiSoundGroup soundGroup in this.soundGroups)
        {
            if (soundGroup.type == type)
            {
                this.lastSoundGroup = soundGroup;
                // Walking and Wake never cut off other sounds. For any other type, when
                // stopSoundGroup is set, the shared source and every group's override source are
                // stopped before the new clip plays.
                switch (type)
                {
                    case AiController.AiSoundGroupType.Walking:
                        break;
                    case AiController.AiSoundGroupType.Wake:
                        break;
                    default:
                        if (this.stopSoundGroup)
                        {
                            if (type != AiController.AiSoundGroupType.Walking)
                            {
                                this.audioSource.Stop();
                            }
                            foreach (AiController.AiSoundGroup otherGroup in this.soundGroups)
                            {
                                if (otherGroup.overrideAudioSource != null)
                                {
                                    otherGroup.overrideAudioSource.Stop();
                                }
                            }
                        }
                        break;
                }
                // The clip index comes from an integer Random.Range with an exclusive upper bound,
                // so with 3 clips it is 0, 1 or 2. PlayOneShot lets the clip overlap anything
                // still playing on that source.
                if (soundGroup.overrideAudioSource == null)
                {
                    this.audioSource.PlayOneShot(soundGroup.clips[UnityEngine.Random.Range(0, soundGroup.clips.Length)]);
                    return;
                }
                soundGroup.overrideAudioSource.PlayOneShot(soundGroup.clips[UnityEngine.Random.Range(0, soundGroup.clips.Length)]);
                return;
            }
        }
    }

    // Token: 0x0600154F RID: 5455 RVA: 0x000BA64C File Offset: 0x000B884C
    public void PlaySoundGroupLoop(AiController.AiSoundGroupType type)
    {
        // Always uses the shared audioSource and ignores overrideAudioSource. Play replaces any
        // clip already on it, and the loop flag stays set on that source afterwards.
        foreach (AiController.AiSoundGroup soundGroup in this.soundGroups)
        {
            if (soundGroup.type == type)
            {
                switch (type)
                {
                    case AiController.AiSoundGroupType.Walking:
                        break;
                    case AiController.AiSoundGroupType.Wake:
                        break;
                    default:
                        if (this.stopSoundGroup)
                        {
                            this.audioSource.Stop();
                        }
                        break;
                }
                this.audioSource.clip = soundGroup.clips[UnityEngine.Random.Range(0, soundGroup.clips.Length)];
                this.audioSource.loop = true;
                this.audioSource.Play();
                return;
            }
        }
    }

    // Token: 0x06001550 RID: 5456 RVA: 0x000BA6DF File Offset: 0x000B88DF
    public void Stomp(float shakeAmount)
    {
        // The Walking sound plays on every stomp. Camera shake needs a non-zero amount and the
        // player within 8 units, and lasts 0.1.
        this.PlaySoundGroup(AiController.AiSoundGroupType.Walking);
        if (shakeAmount != 0f && (PlayerController.main.transform.position - base.transform.position).magnitude < 8f)
        {
            PlayerController.main.CameraShake(shakeAmount, 0.1f);
        }
    }

    [HideInInspector]
    public bool activated = true;

    [Header("--------------------- MAIN COMPONENTS ---------------------------------------------------------------")]
    public SkinnedMeshRenderer mainRenderer;

    /// <summary>
    /// Switched off and on as a set by CullRenderers and RevealRenderers.
    /// </summary>
    public SkinnedMeshRenderer[] cullableRenderers;

    public MeshRenderer[] cullableMeshRenderers;

    public Animator anim;

    // Token: 0x04001B41 RID: 6977
    [HideInInspector]
    public NavMeshAgent agent;

    // Token: 0x04001B42 RID: 6978
    [HideInInspector]
    public int spawnId;

    [HideInInspector]
    public AiAwareness awareness;

    [HideInInspector]
    public AiCombat combat;

    [HideInInspector]
    public AiMotion motion;

    [HideInInspector]
    public AiVitals vitals;

    [HideInInspector]
    public AiBehavior behavior;

    // Token: 0x04001B4B RID: 6987
    [HideInInspector]
    public bool isSsgStuck;

    public Transform headVector;

    public bool usePredictiveFiring = true;

    public bool usePredictiveFiringAllowOverride = true;

    /// <summary>
    /// AiMaster matches this value to count living characters of a group or to deactivate them all.
    /// </summary>
    public int specialTag;

    // Token: 0x04001B52 RID: 6994
    public AiSpawner parentSpawner;

    /// <summary>
    /// Optional; when empty, LateUpdate leaves scaling alone.
    /// </summary>
    public Transform bigHeadModeJoint;

    [Space]
    [Header("--------------------- TECH-CHIPS ---------------------------------------------------------------")]
    public float bigHeadModeScale = 2f;

    public AiController.AiSpecial special;

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker1 = new Unity.Profiling.ProfilerMarker("AiController.TrackCapCollider");

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker2 = new Unity.Profiling.ProfilerMarker("AiController.Awareness");

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker3 = new Unity.Profiling.ProfilerMarker("AiController.Vitals");

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker4 = new Unity.Profiling.ProfilerMarker("AiController.Motion");

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker5 = new Unity.Profiling.ProfilerMarker("AiController.Combat");

    private static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker6 = new Unity.Profiling.ProfilerMarker("AiController.Behavior");

    [Space]
    [Header("--------------------- SOUND CONTROL ---------------------------------------------------------------")]
    public AudioSource audioSource;

    public AiController.AiSoundGroup[] soundGroups;

    /// <summary>
    /// Consulted only for types other than Walking and Wake.
    /// </summary>
    [SerializeField]
    public bool stopSoundGroup = true;

    [Space]
    [Header("--------------------- COLLISION HANDLING ---------------------------------------------------------------")]
    public CapsuleCollider baseCollider;

    public CapsuleCollider deadCollider;

    private bool renderersCulled;

    // Token: 0x04001B7D RID: 7037
    private AiController.AiSoundGroup lastSoundGroup;

    /// <summary>
    /// Stays at -1 until the first step that finds the character dead.
    /// </summary>
    private float deathTime = -1f;

    /// <summary>
    /// Countdown that throttles updates while there is no target.
    /// </summary>
    private float lastRetick;

    /// <summary>
    /// Adds Time.deltaTime on each FixedUpdate, so it counts seconds since this object began
    /// stepping; corpse timing is measured against it.
    /// </summary>
    [HideInInspector]
    public float timeSinceSpawn;

    // Token: 0x04001B8A RID: 7050
    private float ticPlayerDist;

    // Token: 0x02000342 RID: 834
    [Serializable]
    public class AiSoundGroup
    {
        // Token: 0x04001B8B RID: 7051
        public AiController.AiSoundGroupType type;

        // Token: 0x04001B8C RID: 7052
        public AudioClip[] clips;

        // Token: 0x04001B8D RID: 7053
        public AudioSource overrideAudioSource;

        // Token: 0x04001B8E RID: 7054
        public bool stopOnInterrupt;
    }

    // Token: 0x02000344 RID: 836
    public enum AiSoundGroupType
    {
        // Token: 0x04001B91 RID: 7057
        None,
        // Token: 0x04001B92 RID: 7058
        Walking,
        // Token: 0x04001B93 RID: 7059
        Running,
        // Token: 0x04001B94 RID: 7060
        Wake,
        // Token: 0x04001B95 RID: 7061
        Pain,
        // Token: 0x04001B96 RID: 7062
        Fire,
        // Token: 0x04001B97 RID: 7063
        FireAlt,
        // Token: 0x04001B98 RID: 7064
        Melee,
        // Token: 0x04001B99 RID: 7065
        MeleeAlt,
        // Token: 0x04001B9A RID: 7066
        Death,
        // Token: 0x04001B9B RID: 7067
        Misc1,
        // Token: 0x04001B9C RID: 7068
        Misc2,
        // Token: 0x04001B9D RID: 7069
        Misc3,
        // Token: 0x04001B9E RID: 7070
        Misc4,
        // Token: 0x04001B9F RID: 7071
        Misc5,
        // Token: 0x04001BA0 RID: 7072
        Misc6,
        // Token: 0x04001BA1 RID: 7073
        Groan,
        // Token: 0x04001BA2 RID: 7074
        Electrocution,
    }

    // Token: 0x02000345 RID: 837
    public enum AiSpecial
    {
        // Token: 0x04001BA4 RID: 7076
        None,
        // Token: 0x04001BA5 RID: 7077
        HasShotgunnerShield,
        // Token: 0x04001BA6 RID: 7078
        Drone
    }
}
