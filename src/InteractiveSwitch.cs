/*
 * A switch whose indicator light flickers while it is unpressed. Pressing it plays the press
 * animation and sound, hides the light, saves state 1 and activates each linked trigger action. It
 * can also shake the camera. On reload, the saved actor state restores either the unpressed look
 * with StopUsing or the pressed look through the base use, without firing the triggers again.
 */
using UnityEngine;

public class InteractiveSwitch : Interactive
{
    public Animation anim;
    public Light lightObject;
    public TriggerAction[] triggerOnUse;

    private AudioSource aso;

    float flickerTime;

    public bool shakeCameraOnUse;

    public float shakeAmount = 1f, shakeTime = 0.25f;

    void Awake()
    {
        aso = lightObject.GetComponent<AudioSource>();
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();

        if (GetActorState() == 0)
        {
            StopUsing();

            lightObject.gameObject.SetActive(true);
            anim.Play("Rig|base");
        }

        if (GetActorState() == 1)
        {
            base.UseInteractive();

            lightObject.gameObject.SetActive(false);
            anim.Play("Rig|press");
        }
    }

    public override void UseInteractive()
    {
        base.UseInteractive();

        anim.Play("Rig|press");
        GetComponent<AudioSource>().Play();
        
        lightObject.gameObject.SetActive(false);

        SetState(1);

        foreach(TriggerAction actionSpawnOnUse in triggerOnUse)
        {
            actionSpawnOnUse.Activate();
        }

        if(shakeCameraOnUse)
        {
            PlayerController.main.CameraShake(shakeAmount, shakeTime);
        }
    }

    void FixedUpdate()
    {
        if (!lightObject.gameObject.activeSelf)
            return;

        flickerTime += 4f * Time.deltaTime;

        if (flickerTime > 1f)
        {
            aso.Play();

            flickerTime = 0;
        }

        // flickerTime rises 4 per second and resets past 1, so the light is dark for the last 0.05
        // s of each quarter-second cycle. The buzz plays at each reset.
        lightObject.intensity = flickerTime > 0.8f ? 0 : 10;
    }
}
