using UnityEngine;

// Token: 0x020003CA RID: 970
public class AiThruster : MonoBehaviour
{
	// Token: 0x06001435 RID: 5173 RVA: 0x00098CA0 File Offset: 0x00096EA0
	private bool CanPerformCharge()
	{
		return cont.motion.CanReachPath(cont.awareness.currentTarget.position);
	}

	// Token: 0x06001436 RID: 5174 RVA: 0x00098CC1 File Offset: 0x00096EC1
	public void Thrust(float amount)
	{
		if (!cont.vitals.isAlive)
		{
			return;
		}
		isThrusting = true;
		if (fxThrust)
		{
			fxThrust.Play(true);
		}
		thrust += amount * thrustMultiplier;
		currentThrustDelayDecell = thrustDelayDecell;
	}

	// Token: 0x06001437 RID: 5175 RVA: 0x00098D00 File Offset: 0x00096F00
	public void Update()
	{
		if (thrust > 0f)
		{
			if (cont.combat.trackingTarget && stopTrackingOnUse)
			{
				cont.combat.trackingTarget = false;
			}
			if (currentThrustDelayDecell <= 0f)
			{
				thrust -= thrustDecelleration * Time.deltaTime;
			}
			else
			{
				currentThrustDelayDecell -= Time.deltaTime;
			}
			transform.Translate(Vector3.forward * thrust * Time.deltaTime);
		}
	}

	// Token: 0x06001438 RID: 5176 RVA: 0x00098D70 File Offset: 0x00096F70
	public void EndThrustForced()
	{
		thrust = 0f;
	}

	// Token: 0x06001439 RID: 5177 RVA: 0x00098D7D File Offset: 0x00096F7D
	public void EndThrustTracking()
	{
		cont.combat.trackingTarget = false;
	}

	// Token: 0x04001452 RID: 5202
	public AiController cont;

	// Token: 0x04001453 RID: 5203
	public bool isThrusting;

	// Token: 0x04001454 RID: 5204
	private float thrust;

	// Token: 0x04001455 RID: 5205
	public float thrustMultiplier = 1f;

	// Token: 0x04001456 RID: 5206
	public ParticleSystem fxThrust;

	// Token: 0x04001457 RID: 5207
	public float thrustDecelleration = 35f;

	// Token: 0x04001458 RID: 5208
	public float thrustDelayDecell;

	// Token: 0x04001459 RID: 5209
	private float currentThrustDelayDecell;

	// Token: 0x0400145A RID: 5210
	public bool stopTrackingOnUse;
}
