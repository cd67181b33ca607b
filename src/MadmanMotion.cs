/*
 * Chases the current target over the navmesh with random timing. When the target's position cannot
 * be reached, Move and FixedUpdateMotion fall back to the base motion. When it can, the agent is
 * sent to the target. A random groan timer plays sounds, path checks repeat at random short
 * intervals, and an optional end timer calls End while the path is reachable.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class MadmanMotion : AiMotion
{
    public float randomTimeEndLow;
    public float randomTimeEndHigh;
    private float currentRandomTimeEnd;

    public bool doGroan;
    public float rndGroanSoundLow = 0.3f;
    public float rndGroanSoundHigh = 0.8f;

    void Start()
    {
        // On skill level 4, the agent's speed doubles once at start.
        if (GameSkill.currentSkill == 4 && cont && cont.agent)
        {
            cont.agent.speed *= 2;
        }

        // A zero low bound turns the random end timer off.
        if (randomTimeEndLow != 0)
        {
            currentRandomTimeEnd = UnityEngine.Random.Range(randomTimeEndLow, randomTimeEndHigh);
        }
    }
    
    public override bool Move()
    {
        if(CanReachPath(cont.awareness.currentTarget.position) == false)
		{
			return base.Move();
		}
        
        // Clears the stop flag so the agent keeps following the destination set in
        // FixedUpdateMotion.
        cont.agent.isStopped = false;
        return true;
    }

    private float rndCheckUpdate = 0;

    static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker1 = new Unity.Profiling.ProfilerMarker("MadmanMotion.CanReachPath");
    static readonly Unity.Profiling.ProfilerMarker s_PreparePerfMarker2 = new Unity.Profiling.ProfilerMarker("MadmanMotion.FixedUpdateMotion");
    
    private float currentGroanSound;
    
    public override void FixedUpdateMotion()
    {
        base.FixedUpdateMotion();
        
        // This counts down even when the end timer is off; it only has an effect where
        // randomTimeEndLow is non-zero.
        currentRandomTimeEnd -= Time.deltaTime;

        if (currentGroanSound <= 0)
        {
            // The timer is re-rolled whether or not doGroan is set, so turning groaning on later
            // keeps the same 0.3–0.8 s rhythm.
            currentGroanSound = UnityEngine.Random.Range(rndGroanSoundLow, rndGroanSoundHigh);
            
            if (doGroan)
            {
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Groan);
            }
        }
        else
        {
            currentGroanSound -= Time.deltaTime;
        }
		
		if(rndCheckUpdate > 0)
		{
			rndCheckUpdate -= Time.deltaTime;
			return;
		}
		
		// The reachability check runs only every 0.04–0.34 s, and the random interval keeps many
		// madmen from checking in the same step.
		rndCheckUpdate = UnityEngine.Random.Range(.04f, .34f);

        if (CanReachPath(cont.awareness.currentTarget.position))
        {
            // An end timer that runs out while the path is unreachable waits until the next
            // reachable check before End is called.
            if (randomTimeEndLow != 0 && currentRandomTimeEnd <= 0)
            {
                currentRandomTimeEnd = UnityEngine.Random.Range(randomTimeEndLow, randomTimeEndHigh);
                End();
            }
            
            if (!cont.vitals.isAlive)
                return;
        
            if (cont.awareness.currentTarget != null)
                cont.agent.SetDestination(cont.awareness.currentTarget.position);
        }
    }
}
