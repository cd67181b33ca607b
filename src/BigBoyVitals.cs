using System.Collections;
using UnityEngine;

// Token: 0x020003DC RID: 988
public class BigBoyVitals : AiVitals
{
	// Token: 0x0600146E RID: 5230 RVA: 0x0009B917 File Offset: 0x00099B17
	private IEnumerator TimedExplosion()
	{
		yield return new WaitForSeconds(2f);
		TakeDamage(999, null, transform.position);
		yield break;
	}

	// Token: 0x04001494 RID: 5268
	public GameObject barrelsBase;

	// Token: 0x04001495 RID: 5269
	public GameObject barrelsDead;
}
