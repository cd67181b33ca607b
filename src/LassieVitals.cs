/*
 * Death does not remove the enemy at once. It does the kill bookkeeping, interrupts the current
 * behaviour module, plays the self-destruct animation and halts the nav agent. BeginSuicideRun
 * then restarts the agent at speed 13 toward the player. FixedUpdateVitals counts suicideTime down
 * from 2 seconds on the face display, and when it runs out it spawns a detonation effect and
 * destroys the object.
 */
using UnityEngine;

public class LassieVitals : AiVitals
{
    bool isSuicideRunning;

    float suicideTime = 2;
    public ParticleSystem suicideRunStartFx;
    public GameObject suicideRunLoopFx;
    public Material suicideMaterial;
    
    public TextMesh lassieFaceDisplay;

    public override void Death()
    {
        if (cont.audioSource)
            cont.audioSource.Stop();

        if (lastSender == PlayerController.main.transform)
            PlayerController.main.HitResponseKill();

        isAlive = false;
        ConfirmDeath();
        
        ResetPainTriggers();

        PlayerController.main.CameraShake(3.5f, 0.01f);

        ScreenGore();
        
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Death);

        foreach (var child in gameObject.GetComponentsInChildren<Transform>(true))
        {
            // Layer 18 is set on every child, inactive ones included.
            child.gameObject.layer = 18;
        }
    
        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            // After the interrupt, this component becomes the current module, so no other module
            // stays active.
            cont.behavior.currentModule = this;
        }

        if (gibManager)
            gibManager.DecalSpray(1);


        cont.anim.SetTrigger("SelfDestruct");
        cont.agent.isStopped = true;

        if (suicideRunStartFx)
            suicideRunStartFx.Play(true);

        if (suicideRunLoopFx)
            suicideRunLoopFx.SetActive(true);
        
        PostDeath();

     
    }

    public void BeginSuicideRun()
    {
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Misc1);
        isSuicideRunning = true;
        cont.agent.isStopped = false;
        cont.agent.speed = 13;

        if (cont.mainRenderer)
            cont.mainRenderer.material = suicideMaterial;
    }
    public override void FixedUpdateVitals()
    {
        base.FixedUpdateVitals();

        if (isSuicideRunning)
        {

            cont.agent.destination = PlayerController.main.transform.position;
            // The display shows rounded seconds: "2" at the start, and "1" at 1.4 seconds left.
            lassieFaceDisplay.text = Mathf.RoundToInt(suicideTime).ToString();
            
            // In FixedUpdate, Time.deltaTime returns the fixed step, so this counts down in real
            // seconds.
            suicideTime -= Time.deltaTime;

            // Coming within 2 units forces the time below zero, so the check below detonates in
            // this same step.
            if(cont.awareness.GetTargetDistance() < 2)
                suicideTime = -1;


        }

        if (suicideTime <= 0  && isSuicideRunning)
        {
            // The flag is cleared before Destroy, so the detonation spawns only once.
            isSuicideRunning = false;
            PoolManager.main.Spawn(PoolManager.PoolObject.FxBigBoyDetonate, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
     

    }
}
