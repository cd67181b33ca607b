using System;
using UnityEngine;

// Token: 0x020003DB RID: 987
public class AutoRagdollResponse : MonoBehaviour
{
	// Token: 0x0600146C RID: 5228 RVA: 0x0009B8DE File Offset: 0x00099ADE
	public void OnCollisionEnter(Collision collision)
	{
		if (!asource)
		{
			asource = base.GetComponent<AudioSource>();
		}
		asource.PlayOneShot(AiMaster.main.ragdollSounds[UnityEngine.Random.Range(0, AiMaster.main.ragdollSounds.Length)]);
	}

	// Token: 0x04001490 RID: 5264
	public AiVitals connectedVitals;

	// Token: 0x04001491 RID: 5265
	public AutoRagdoll ragdollReference;

	// Token: 0x04001492 RID: 5266
	private AudioSource asource;

	// Token: 0x04001493 RID: 5267
	public bool spawnBloodDecalOnHit;
}
