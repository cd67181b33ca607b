/*
 * Grows an eye, brightens a light and starts particles while the trigger is on and the player is
 * within 14 units, and shrinks them back and stops the particles otherwise. Activate flips the on
 * state and ActorReloaded turns it off. pfxActive makes Play and Stop run once per change instead
 * of every frame.
 */
using UnityEngine;

/// <summary>
/// SynEyeEvent
/// </summary>
public class SynEyeEvent : TriggerAction
{
    public bool isActive;

    public Transform eyeTransform;
    public Light baseLight;

    public ParticleSystem[] pfx;

    /// <summary>
    /// Remembers whether particles are playing so they are started or stopped once per change.
    /// </summary>
    private bool pfxActive;

    public override void ActorReloaded()
    {
        base.ActorReloaded();

        isActive = false;
    }

    public override void Activate()
    {
        base.Activate();

        isActive = !isActive;
    }

    void Update()
    {
        if (isActive)
        {
            Vector3 dirTo = (transform.position - PlayerController.main.transform.position);
            // Distance test on the offset to the player: within 14 units the eye eases toward a
            // scale of 0.4758 and the light toward 20, both with t = 3 * deltaTime.
            if (dirTo.magnitude < 14)
            {
                eyeTransform.localScale = Vector3.Lerp(eyeTransform.localScale, new Vector3(0.4758f, 0.4758f, 0.4758f), 3 * Time.deltaTime);
                baseLight.intensity = Mathf.Lerp(baseLight.intensity, 20, 3 * Time.deltaTime);
                if (!pfxActive)
                {
                    pfxActive = true;
                    foreach (ParticleSystem pfxe in pfx)
                    {
                        pfxe.Play();
                    }
                }
            }
            else
            {
                // Shrinks toward zero at rate 6, twice the rate of growing.
                eyeTransform.localScale = Vector3.Lerp(eyeTransform.localScale, Vector3.zero, 6 * Time.deltaTime);
                baseLight.intensity = Mathf.Lerp(baseLight.intensity, 20, 0 * Time.deltaTime);
                if (pfxActive)
                {
                    pfxActive = false;
                    foreach (ParticleSystem pfxe in pfx)
                    {
                        pfxe.Stop();
                    }
                }
            }
        }
        else
        {
            // Inactive state: the eye shrinks the same way as when the player is out of range, and
            // the particles stop once.
            eyeTransform.localScale = Vector3.Lerp(eyeTransform.localScale, Vector3.zero, 6 * Time.deltaTime);
            baseLight.intensity = Mathf.Lerp(baseLight.intensity, 20, 0 * Time.deltaTime);
            if (pfxActive)
            {
                pfxActive = false;
                foreach (ParticleSystem pfxe in pfx)
                {
                    pfxe.Stop();
                }
            }
        }
    }
}
