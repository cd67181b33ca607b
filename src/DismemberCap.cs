using UnityEngine;

// Token: 0x020003E0 RID: 992
public class DismemberCap : MonoBehaviour
{
	// Token: 0x06001476 RID: 5238 RVA: 0x0009BA41 File Offset: 0x00099C41
	private void OnEnable()
	{
		if (playOnWake)
		{
			playOnWake.Play(true);
		}
	}

	// Token: 0x04001498 RID: 5272
	public ParticleSystem playOnWake;
}
