/*
 * Gives an AI a forward charge. Firing starts only when the motion component can reach the current
 * target's position. Each Thrust call adds to the forward speed, and Update spends that speed by
 * moving along local forward. Speed holds for thrustDelayDecell seconds after the last Thrust,
 * then falls by thrustDecelleration per second.
 */
using UnityEngine;

public class LassieCombat : AiCombat
{
    public bool isThrusting;
    public float thrustMultiplier = 1;
    public float thrustDecelleration = 35;
    private float thrust;
    public ParticleSystem fxThrust;
    public float thrustDelayDecell;
    private float currentThrustDelayDecell;
    
    bool CanPerformCharge()
    {
        return cont.motion.CanReachPath(cont.awareness.currentTarget.position);
    }

    public override bool StartFire()
    {
        if (!CanPerformCharge())
            return false;

        return base.StartFire();
    }

    public override void End()
    {
        isThrusting = false;
        base.End();
    }


    public void Thrust(float amount)
    {
        if ((!cont.vitals.isAlive))
        {
           // A dead unit passes the call to DeathThrust on its RocketJunkieVitals and gains no
           // thrust.
           cont.vitals.GetComponent<RocketJunkieVitals>().DeathThrust();
           return;
        }
        isThrusting = true;
        
        if(fxThrust)
            fxThrust.Play(true);
        
        thrust += amount * thrustMultiplier;
        currentThrustDelayDecell = thrustDelayDecell;
    }
    public void Update()
    {
        if (thrust > 0)
        {

            // Target tracking is switched off for as long as any thrust remains.
            if (trackingTarget)
                trackingTarget = false;
                
            // For example, with thrust 10 and deceleration 35, movement stops about 0.29 s after
            // the delay runs out, because the outer check fails once thrust is no longer positive.
            if (currentThrustDelayDecell <= 0)
                thrust -= thrustDecelleration * Time.deltaTime;
            else
                currentThrustDelayDecell -= Time.deltaTime;

            transform.Translate(Vector3.forward * thrust * Time.deltaTime);
        }
    }
}
