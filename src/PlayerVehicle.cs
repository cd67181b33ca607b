/*
 * Drives a player-controlled vehicle. ActivateVehicle takes over the player's camera and collider
 * and starts an entry animation. FixedUpdate then uses TrackCamera to blend the camera onto the
 * vehicle's camera mount. Once the blend finishes and activateAnimInPlay is false, FixedUpdate
 * applies rigidbody thrust while Update handles mouse look, the chaingun and the exit key. Shield
 * damage and a delayed recharge run every physics step, whether or not the vehicle is occupied. A
 * normal exit is split between DeactivateVehicle, which stops physics and plays an exit animation,
 * and DeactivateVehicleFinalized, which puts the player back; KillVehicle, ExitCompletely and
 * LoadingCheckpoint do both halves at once and then destroy the vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class PlayerVehicle : MonoBehaviour
{
    /// <summary>
    /// Shield points out of 1000. ShieldRecharge caps this at 1000, while TakeDamage can push it
    /// below zero, which destroys the vehicle.
    /// </summary>
    public int currentShield = 1000;
    public bool canTakeDamage = true;
    /// <summary>
    /// Target yaw in degrees. ActivateVehicle seeds it from the vehicle's own yaw so entering
    /// causes no snap, mouse X then advances it, and Update slerps carTransX toward it.
    /// </summary>
    public float rotX = 90f;
    public float carSpeed = 10000f;
    public float carDecelleration = 2.3f;
    public bool vehicleInUse;

    /// <summary>
    /// Progress of the camera blend, advanced in TrackCamera up to 1.01. The vehicle only operates
    /// once this reaches 1, and every exit path resets it to 0 so the next entry blends again.
    /// </summary>
    private float trackLerp;
    /// <summary>
    /// Camera pose and field of view captured at entry; the blend starts from these values.
    /// </summary>
    private Vector3 cameraLerpStartPos;
    private Vector3 cameraLerpStartRot;
    private float cameraLerpStartFov;

    public GameObject[] uiObjects;
    public TextMesh textMeshShield;
    public AudioSource damageAudioSource;
    public AudioClip[] damageAudioSounds;
    public AudioClip shieldRechargeSound;
    public ParticleSystem particlesBelow400;

    /// <summary>
    /// Seconds left before recharge may begin; every hit resets it to 3.
    /// </summary>
    private float shieldRechargeCooldown;
    private float shieldRechargeTic;

    private float lookAccellX;
    private float lookAccellY;

    /// <summary>
    /// Pitch target clamped to ±90 degrees, applied negated to carTransY's x rotation.
    /// </summary>
    private float rotY;
    public Transform carTransX;
    public Transform carTransY;
    /// <summary>
    /// Roll offset built up by sideways input and decayed back toward 0 in Update.
    /// </summary>
    private float carWobble;
    private Rigidbody rb;

    private float driveDirectionLerp;

    public AudioSource audioSourceEngine;
    public AudioClip engineAudioClip_Thrust;
    public AudioClip engineAudioClip_ChangeDir;
    private bool engineState_hasThrusted;
    private int engineState_lastDir;

    public TextMesh uiDisplay_Speed;

    /// <summary>
    /// Horizontal input written in FixedUpdate by VehicleMove_Update and read in Update by
    /// VehicleLook_Update to drive the animator.
    /// </summary>
    private float inputh;
    public Animator anim;

    public Transform[] chaingunFirePoints;
    public ParticleSystem[] chaingunFireFx;
    private float chaingunFireCooldown;
    /// <summary>
    /// Index of the next fire point, toggled between 0 and 1 after each shot, so chaingunFirePoints
    /// and chaingunFireFx need at least two entries.
    /// </summary>
    private int chaingunFirePoint;

    public Transform[] chaingunBarrelSpin;

    /// <summary>
    /// Visual barrel spin in degrees per second; set to 800 on each shot and decaying toward 0.
    /// </summary>
    private float barrelSpinAmount;

    public AudioSource chaingunBarrelSpinAudio;
    public AudioSource audioSourceChainguns;
    public AudioClip[] clipsChaingunFire;
    public AudioSource audioSourceChaingunBarrels;
    public AudioClip soundStartFiring;
    public AudioClip soundStartFiringLoadup;

    /// <summary>
    /// Spin-up fraction: shots start once it reaches 1, and it feeds the barrel audio volume and
    /// pitch.
    /// </summary>
    private float chaingunBarrelSpinning;

    public bool activateAnimInPlay;

    public Transform cameraTransform;

    public Transform carCollider;
    public VehicleEnterTrigger[] entryTriggers;



    public UiVoiceComms.Interaction[] voiceInteractionsOnFirstEntry;

    public VideoClip introTutorialClipToPlay;
    public string introTutorialTutorialTitle;
    [TextArea(3, 10)]
    public string introTutorialTutorialText;
    public Transform introTutorialTutorialPrefab;


    public AudioSource recallAudioSource;
    public AudioClip recallSound;





    /// <summary>
    /// Lets the start-firing sounds play once per trigger press; it is re-armed when the trigger is
    /// released.
    /// </summary>
    bool audioPlayStartFiringSound = true;

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("CAR COL WITH " + collision.transform.name);
    }

    /// <summary>
    /// A non-positive amount is treated as 60. Example: shield 450 hit for 60 becomes 390, which is
    /// below 400, so the smoke particles start. A shield of exactly 0 survives; only values below 0
    /// kill the vehicle.
    /// </summary>
    public void TakeDamage(int amount)
    {
        if (!canTakeDamage)
        {
            return;
        }


        if (amount <= 0)
        {
            amount = 60;
        }

        // Any hit restarts the 3-second wait before FixedUpdate resumes recharging.
        shieldRechargeCooldown = 3f;
        currentShield -= amount;
        textMeshShield.text = "SHIELD INTEGRITY:\n" + currentShield.ToString() + "/1000";

        // Random.Range with int arguments excludes the upper bound, so every clip index is
        // reachable.
        damageAudioSource.PlayOneShot(damageAudioSounds[Random.Range(0, damageAudioSounds.Length)]);

        if (currentShield < 400)
        {
            if (!particlesBelow400.isPlaying)
            {
                particlesBelow400.Play();
            }
        }

        if (currentShield < 0)
        {
            KillVehicle();
        }

    }

    /// <summary>
    /// FixedUpdate calls this repeatedly after the cooldown expires. Each call adds 5 points and
    /// clamps the result to [-1, 1000]. The particles stop only above 400, so a shield of exactly
    /// 400 keeps them running.
    /// </summary>
    public void ShieldRecharge()
    {
        if (currentShield >= 1000)
        {
            currentShield = 1000;
            textMeshShield.text = "SHIELD INTEGRITY:\n1000/1000";
            return;
        }

        damageAudioSource.PlayOneShot(shieldRechargeSound,0.35f);

        currentShield += 5;
        currentShield = Mathf.RoundToInt(Mathf.Clamp(currentShield, -1, 1000));
        textMeshShield.text = "SHIELD INTEGRITY:\n" + currentShield.ToString() + "/1000";


        if (currentShield > 400)
        {
            if (particlesBelow400.isPlaying)
            {
                particlesBelow400.Stop();
            }
        }

    }


    void TrackCamera()
    {
        if (!vehicleInUse)
        {
            return; // Guard Return
        }

        // In FixedUpdate, deltaTime is the fixed step, so the blend takes about 0.2 seconds. The
        // clamp ceiling of 1.01 lets the value pass 1 so that the else branch is reached.
        trackLerp += 5f * Time.deltaTime;
        trackLerp = Mathf.Clamp(trackLerp, 0f, 1.01f);

        if (trackLerp < 1f)
        {
            // Field of view eases to 70, and each Euler axis uses LerpAngle so the blend takes the
            // short way round 360 degrees.
            PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraLerpStartFov,70f, trackLerp);
            PlayerController.main.cameraTransform.position = Vector3.Lerp(cameraLerpStartPos, cameraTransform.position, trackLerp);
            PlayerController.main.cameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(cameraLerpStartRot.x, cameraTransform.eulerAngles.x, trackLerp), Mathf.LerpAngle(cameraLerpStartRot.y, cameraTransform.eulerAngles.y, trackLerp), Mathf.LerpAngle(cameraLerpStartRot.z, cameraTransform.eulerAngles.z, trackLerp));
        }
        else
        {
            // On the first step after the blend, the camera is parented to the mount with a zeroed
            // local pose. Later steps only keep the player body at the vehicle's position.
            if (PlayerController.main.cameraTransform.parent != cameraTransform)
            {
                PlayerController.main.cameraTransform.parent = cameraTransform;
                PlayerController.main.cameraTransform.localPosition = Vector3.zero;
                PlayerController.main.cameraTransform.localEulerAngles = Vector3.zero;
            } else
            {
                PlayerController.main.transform.position = transform.position;
            }
        }

    }


    private bool VehicleCanOperate()
    {
        // Requires occupancy, a finished camera blend, and no entry animation flagged.
        return (vehicleInUse && trackLerp >= 1f && !activateAnimInPlay);
    }

    private void Update()
    {
        if (vehicleInUse)
        {
            if (VehicleCanOperate())
            {
                // Eases carTransY's pitch toward -rotY and its roll toward carWobble, leaving yaw
                // to carTransX. The new look input is read afterwards, so it takes effect next
                // frame.
                carTransY.localEulerAngles = new Vector3(Mathf.LerpAngle(carTransY.localEulerAngles.x, -rotY, 5f * Time.deltaTime), carTransY.localEulerAngles.y, Mathf.LerpAngle(carTransY.localEulerAngles.z, carWobble, 5f * Time.deltaTime));
                carWobble = Mathf.Lerp(carWobble, 0f, 2f * Time.deltaTime);
                VehicleLook_Update();

                carTransX.rotation = Quaternion.Slerp(carTransX.rotation, Quaternion.Euler(0f, rotX, 0f), 4f * Time.deltaTime);

                VehicleWeapons_Update();

                // The use input both enters (through triggers) and exits; here it starts the
                // two-step exit.
                if (InputController.main.GetInputUse())
                {
                    DeactivateVehicle();
                }
            }
        }
    }

    private void FixedUpdate()
    {

        // Recharge runs even while the vehicle is unoccupied.
        if (shieldRechargeCooldown > 0f)
        {
            shieldRechargeCooldown -= Time.deltaTime;
        }
        else
        {
            if (currentShield < 1000)
            {
                // A recharge fires only after the tick has been counted down past zero, so several
                // physics steps separate successive +5 increments.
                if (shieldRechargeTic < 0f)
                {
                    shieldRechargeTic = 0.02f;
                    ShieldRecharge();
                }
                else
                {
                    shieldRechargeTic -= Time.deltaTime;
                }
            }
        }







        if (vehicleInUse)
        {
            TrackCamera();

            if (VehicleCanOperate())
            {
                VehicleMove_Update();
            }
        }
        else if (!vehicleInUse)
        {
            // When unoccupied, carTransY eases all three axes back to zero at rate 3 per second.
            carTransY.localEulerAngles = new Vector3(Mathf.LerpAngle(carTransY.localEulerAngles.x, 0f, 3f * Time.deltaTime), Mathf.LerpAngle(carTransY.localEulerAngles.y, 0f, 3f * Time.deltaTime), Mathf.LerpAngle(carTransY.localEulerAngles.z, 0f, 3f * Time.deltaTime));
        }
            
    }

    private void VehicleLook_CollectInputs()
    {
        lookAccellX = Input.GetAxis("Mouse X");
        lookAccellY = Input.GetAxis("Mouse Y");

        if (GameSettings.main.MouseInverted())
        {
            // Inverting mouse Y flips only the pitch direction.
            lookAccellY = -lookAccellY;
        }
    }

    private void VehicleLook_Update()
    {
        VehicleLook_CollectInputs();

        driveDirectionLerp = Mathf.Lerp(driveDirectionLerp, inputh, 8f * Time.deltaTime);
        anim.SetFloat("DrivingDirection", driveDirectionLerp);

        // A sensitivity setting of 5 maps to a multiplier of 1. Example: mouse X 0.5 at
        // sensitivity 5 over a 0.016 s frame adds 0.5×100×1×0.016 = 0.8 degrees of yaw.
        Vector2 lookSens = new Vector2(GameSettings.main == null ? 1f : ((float)GameSettings.main.AimSensitivity().x / 5f), GameSettings.main == null ? 1f : (float)GameSettings.main.AimSensitivity().y / 5f);
        rotX += lookAccellX * 100f * lookSens.x * Time.deltaTime;
        rotY += lookAccellY * -100f * lookSens.y * Time.deltaTime;
        rotY = Mathf.Clamp(rotY, -90f, 90f);
    }

    private void Awake()
    {
        // The cached Rigidbody is used by movement and by every exit path.
        rb = GetComponent<Rigidbody>();
    }

    public void VehicleMove_Update()
    {
        inputh = InputController.main.GetInputHorizontalAxis();
        float inputv = InputController.main.GetInputVerticalAxis();
        float inputud = 0;

        // Jump held lifts and crouch lowers; jump wins when both are pressed.
        if (InputController.main.GetInputJumpHeld())
        {
            inputud = 1f;
        }
        else if (InputController.main.GetInputCrouch())
        {
            inputud = -1f;
        }

        // Forces are scaled by the negated carSpeed along carTransY's right and forward axes, so
        // positive input pushes along their negative directions. Vertical force is not negated.
        rb.AddForce(carTransY.right * (inputh) * -carSpeed * Time.deltaTime);
        rb.AddForce(carTransY.forward * (inputv) * -carSpeed * Time.deltaTime);
        rb.AddForce(carTransY.up * (inputud) * carSpeed * Time.deltaTime);

        carWobble += (inputh) * 30f * Time.deltaTime;
        // Damping toward zero. Example: with carDecelleration 2.3 and a 0.02 s step, about 95.4%
        // of the velocity remains each step.
        rb.velocity = Vector3.Lerp(rb.velocity, Vector3.zero, carDecelleration * Time.deltaTime);

        // Engine volume rises linearly with speed and is full at 100 m/s; for example, 50 m/s
        // gives 0.5.
        audioSourceEngine.volume = Mathf.Clamp((rb.velocity.magnitude / 100f), 0f, 1f);

        // The thrust clip plays once per entry, the first time speed exceeds 10. The exit paths
        // clear the flag.
        if (!engineState_hasThrusted)
        {
            if (rb.velocity.magnitude > 10f)
            {
                audioSourceEngine.PlayOneShot(engineAudioClip_Thrust);
                engineState_hasThrusted = true;
            }
        }

        // The direction-change clip plays only on an exact ±1 input that differs from the last
        // one. engineState_lastDir is never reset to 0, so releasing a key and pressing the same
        // direction again stays silent.
        if (inputh == -1f)
        {
            if (engineState_lastDir != -1)
            {
                engineState_lastDir = -1;
                audioSourceEngine.PlayOneShot(engineAudioClip_ChangeDir);
            }
        }
        else if (inputh == 1f)
        {
            if (engineState_lastDir != 1)
            {
                engineState_lastDir = 1;
                audioSourceEngine.PlayOneShot(engineAudioClip_ChangeDir);
            }
        }

        // Converts m/s to mph. Example: 20 m/s × 2.23694 = 44.74, which displays as 45 /MPH.
        uiDisplay_Speed.text = Mathf.RoundToInt((rb.velocity.magnitude * 2.23694f)).ToString() + " /MPH";

    }

    private void VehicleWeapons_Update()
    {
        audioSourceChaingunBarrels.volume = chaingunBarrelSpinning;
        // Barrel audio pitch runs from 0.5 when the barrels are idle to 1 when fully spun up.
        audioSourceChaingunBarrels.pitch = 0.5f + (chaingunBarrelSpinning / 2f);

        foreach(Transform t in chaingunBarrelSpin)
        {
            t.Rotate(Vector3.up * barrelSpinAmount * Time.deltaTime);
        }
        barrelSpinAmount = Mathf.Lerp(barrelSpinAmount, 0f, 8f * Time.deltaTime);

        if(chaingunFireCooldown > 0f)
        {
            chaingunFireCooldown -= Time.deltaTime;
        }

        // While the trigger is held but the cooldown is still running, neither branch executes, so
        // spin-up is neither gained nor lost.
        if (InputController.main.GetPrimaryFire() && chaingunFireCooldown <= 0f)
        {
            if (audioPlayStartFiringSound)
            {
                audioPlayStartFiringSound = false;
                UiController.main.audioSource.PlayOneShot(soundStartFiring);
                UiController.main.audioSource.PlayOneShot(soundStartFiringLoadup);
            }

            anim.SetBool("Firing", true);
            if (chaingunBarrelSpinning < 1f)
            {
                // Spin-up gains 1.6 per second, so about 0.625 seconds pass before the first shot.
                chaingunBarrelSpinning += 1.6f * Time.deltaTime;
            }
            else
            {

                PlayerController.main.CameraShake(1f, 0.02f);

                audioSourceChainguns.PlayOneShot(clipsChaingunFire[Random.Range(0, clipsChaingunFire.Length)]);
                // Spawns a pooled projectile at the current fire point and credits the player's
                // transform as its sender.
                PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileDroneShotPlayer, chaingunFirePoints[chaingunFirePoint].position, chaingunFirePoints[chaingunFirePoint].rotation).GetComponent<Projectile>().sender = PlayerController.main.transform;
                chaingunFireFx[chaingunFirePoint].Play(true);

                barrelSpinAmount = 800f;

                chaingunFirePoint = (chaingunFirePoint == 0) ? 1 : 0;
                // Firing rate is limited to one shot per 0.065 seconds, alternating between the
                // two fire points.
                chaingunFireCooldown = 0.065f;
            }
        }
        else if (!InputController.main.GetPrimaryFire())
        {
            // Releasing the trigger spins the barrels down at 1 per second; the value is clamped
            // at 0 below.
            chaingunBarrelSpinning -= Time.deltaTime;
            anim.SetBool("Firing", false);
            audioPlayStartFiringSound = true;
        }

        // Barrel spin volume scales so that a spin of 200 already gives 1.
        chaingunBarrelSpinAudio.volume = Mathf.Clamp((barrelSpinAmount * 4f) / 800f, 0f, 4f);

        if (chaingunBarrelSpinning < 0)
        {
            chaingunBarrelSpinning = 0f;
        }

    }
    
    public void RunTutorial()
    {
        // The prompt prefab is spawned at the world origin and then filled with the clip, title
        // and text set on this component.
        UiTutorialPrompt tutorial = (Instantiate(introTutorialTutorialPrefab, Vector3.zero, Quaternion.identity) as Transform).GetComponent<UiTutorialPrompt>();


        tutorial.Configure(introTutorialClipToPlay, introTutorialTutorialTitle, introTutorialTutorialText);
    }

    private IEnumerator FirstTime()
    {
        // The waits place the tutorial 3.5 seconds after entry and the voice comms 0.5 seconds
        // after that.
        yield return new WaitForSeconds(3.5f);

        RunTutorial();
        UiController.main.EnterCinematic();
        yield return new WaitForSeconds(0.5f);
        UiController.main.uiVoiceComms.Activate(voiceInteractionsOnFirstEntry, null);


    }

    public void ActivateVehicle(bool driverSeat)
    {
        // A one-time first entry is tracked on an Actor tagged LevelSpecial3. State 0 triggers the
        // intro sequence, and setting state 1 keeps it from repeating.
        if (GameObject.FindGameObjectWithTag("LevelSpecial3"))
        {
            Actor softLightActor = GameObject.FindGameObjectWithTag("LevelSpecial3").GetComponent<Actor>();
            if (softLightActor.GetActorState() == 0)
            {
                StartCoroutine(FirstTime());
                softLightActor.SetState(1);
            }
        }

        // Box colliders on LevelSpecial1 objects are enabled only while the vehicle is occupied;
        // every leaving path disables them again.
        foreach(GameObject g in GameObject.FindGameObjectsWithTag("LevelSpecial1"))
        {
            g.GetComponent<BoxCollider>().enabled = true;
        }


        PlayerController.main.currentVehicle = this;
        // The player capsule grows to radius 5 while driving; all leaving paths restore 0.5.
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 5f;
        foreach (GameObject g in uiObjects)
        {
            g.SetActive(true);
        }

        rb.isKinematic = false;

        rotX = transform.eulerAngles.y;
        rotY = 0f;

        activateAnimInPlay = true;
        
        // The vehicle collider is on layer 20 while occupied and back on layer 0 afterwards.
        carCollider.gameObject.layer = 20;


        vehicleInUse = true;
        // The camera is undocked before its start pose is captured, so the blend begins from the
        // undocked pose.
        PlayerController.main.UndockCamera();

        PlayerController.main.weaponManager.HideAllWeapons();
        UiController.main.EnterCinematic();

        cameraLerpStartPos = PlayerController.main.cameraTransform.position;
        cameraLerpStartRot = PlayerController.main.cameraTransform.eulerAngles;
        cameraLerpStartFov = PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView;

        float dot = Vector3.Dot(transform.forward, PlayerController.main.transform.forward);

        // The seat choice only selects which entry animation trigger fires.
        anim.SetTrigger((driverSeat) ? "EnterDriverSide" : "EnterPassengerSide");


    }

    /// <summary>
    /// First half of a normal exit. It stops physics and starts the ExitRoof animation. The player
    /// is not moved and the camera is not restored until DeactivateVehicleFinalized runs. Clearing
    /// vehicleInUse stops TrackCamera and all driving input.
    /// </summary>
    public void DeactivateVehicle()
    {
        PlayerController.main.currentVehicle = null;

        foreach (GameObject g in uiObjects)
        {
            g.SetActive(false);
        }
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 0.5f;

        vehicleInUse = false;

        rb.velocity = Vector3.zero;
        rb.isKinematic = true;

        anim.SetTrigger("ExitRoof");
        chaingunBarrelSpinAudio.volume = 0f;
        audioSourceEngine.volume = 0f;
        audioSourceChaingunBarrels.volume = 0f;



    }

    /// <summary>
    /// Second half of a normal exit. It drops the player 4 units above the vehicle facing opposite
    /// its yaw, returns the camera and magnums, and leaves cinematic mode. It also resets the entry
    /// state so the next activation blends the camera from scratch.
    /// </summary>
    public void DeactivateVehicleFinalized()
    {
        carCollider.gameObject.layer = 0;
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("LevelSpecial1"))
        {
            g.GetComponent<BoxCollider>().enabled = false;
        }


        PlayerController.main.transform.position = transform.position + new Vector3(0f, 4f, 0f);
        PlayerController.main.playerLookComponent.rotX = transform.eulerAngles.y + 180f;
        PlayerController.main.RestoreCameraDock();
        PlayerController.main.weaponManager.ForceEquipMagnums();
        UiController.main.ExitCinematic();

        engineState_hasThrusted = false;

        trackLerp = 0;

    }





    /// <summary>
    /// Performs both exit halves without the exit animation, then kills the player, clears the
    /// interact prompt and destroys this vehicle. Player restoration runs before the kill.
    /// </summary>
    public void KillVehicle()
    {
        PlayerController.main.currentVehicle = null;

        foreach (GameObject g in GameObject.FindGameObjectsWithTag("LevelSpecial1"))
        {
            g.GetComponent<BoxCollider>().enabled = false;
        }

        foreach (GameObject g in uiObjects)
        {
            g.SetActive(false);
        }
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 0.5f;

        vehicleInUse = false;

        rb.velocity = Vector3.zero;
        rb.isKinematic = true;

        chaingunBarrelSpinAudio.volume = 0f;
        audioSourceEngine.volume = 0f;
        audioSourceChaingunBarrels.volume = 0f;





        carCollider.gameObject.layer = 0;


        PlayerController.main.transform.position = transform.position + new Vector3(0f, 4f, 0f);
        PlayerController.main.playerLookComponent.rotX = transform.eulerAngles.y + 180f;
        PlayerController.main.RestoreCameraDock();
        PlayerController.main.weaponManager.ForceEquipMagnums();

        UiController.main.ExitCinematic();

        engineState_hasThrusted = false;

        trackLerp = 0;


        PlayerController.main.vitalsComponent.Kill(0);

        UiController.main.uiPrompt.SetInteractPrompt("");

        Destroy(gameObject);
    }





    /// <summary>
    /// Same teardown as KillVehicle, except the player is left alive.
    /// </summary>
    public void ExitCompletely()
    {
        PlayerController.main.currentVehicle = null;

        foreach (GameObject g in GameObject.FindGameObjectsWithTag("LevelSpecial1"))
        {
            g.GetComponent<BoxCollider>().enabled = false;
        }

        foreach (GameObject g in uiObjects)
        {
            g.SetActive(false);
        }
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 0.5f;

        vehicleInUse = false;

        rb.velocity = Vector3.zero;
        rb.isKinematic = true;

        chaingunBarrelSpinAudio.volume = 0f;
        audioSourceEngine.volume = 0f;
        audioSourceChaingunBarrels.volume = 0f;





        carCollider.gameObject.layer = 0;


        PlayerController.main.transform.position = transform.position + new Vector3(0f, 4f, 0f);
        PlayerController.main.playerLookComponent.rotX = transform.eulerAngles.y + 180f;
        PlayerController.main.RestoreCameraDock();
        PlayerController.main.weaponManager.ForceEquipMagnums();

        UiController.main.ExitCinematic();

        engineState_hasThrusted = false;

        trackLerp = 0;

        UiController.main.uiPrompt.SetInteractPrompt("");

        Destroy(gameObject);
    }


    /// <summary>
    /// Runs the same teardown as ExitCompletely, destroying the vehicle and returning the player to
    /// foot.
    /// </summary>
    public void LoadingCheckpoint()
    {
        PlayerController.main.currentVehicle = null;

        foreach (GameObject g in GameObject.FindGameObjectsWithTag("LevelSpecial1"))
        {
            g.GetComponent<BoxCollider>().enabled = false;
        }

        foreach (GameObject g in uiObjects)
        {
            g.SetActive(false);
        }
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 0.5f;

        vehicleInUse = false;

        rb.velocity = Vector3.zero;
        rb.isKinematic = true;

        chaingunBarrelSpinAudio.volume = 0f;
        audioSourceEngine.volume = 0f;
        audioSourceChaingunBarrels.volume = 0f;





        carCollider.gameObject.layer = 0;


        PlayerController.main.transform.position = transform.position + new Vector3(0f, 4f, 0f);
        PlayerController.main.playerLookComponent.rotX = transform.eulerAngles.y + 180f;
        PlayerController.main.RestoreCameraDock();
        PlayerController.main.weaponManager.ForceEquipMagnums();

        UiController.main.ExitCinematic();

        engineState_hasThrusted = false;

        trackLerp = 0;

        UiController.main.uiPrompt.SetInteractPrompt("");

        Destroy(gameObject);
    }



    public void PlayRecallAnimation()
    {
        // Entry triggers are deactivated so the vehicle cannot be entered while the recall
        // animation plays; EnableInteractives turns them back on.
        foreach(VehicleEnterTrigger v in entryTriggers)
        {
            v.gameObject.SetActive(false);
        }

        recallAudioSource.PlayOneShot(recallSound);

        anim.SetTrigger("Recall");


    }

    public void EnableInteractives()
    {
        foreach (VehicleEnterTrigger v in entryTriggers)
        {
            v.gameObject.SetActive(true);
        }
    }

}
