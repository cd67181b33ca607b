using System;
using UnityEngine;

// Token: 0x020003DD RID: 989
public class CrawlingJunkieBlood : MonoBehaviour
{
	// Token: 0x06001470 RID: 5232 RVA: 0x0009B928 File Offset: 0x00099B28
	private void FixedUpdate()
	{
		if (bloodCooldown > 0f)
		{
			bloodCooldown -= Time.deltaTime;
			return;
		}
		bloodCooldown = 0.2f;
		PoolManager.main.Spawn(PoolManager.PoolObject.DecalBloodSmall, transform.position, Quaternion.identity).eulerAngles += new Vector3(0f, (float)UnityEngine.Random.Range(0, 360), 0f);
	}

	// Token: 0x04001496 RID: 5270
	private float bloodCooldown;
}
