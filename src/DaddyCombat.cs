using UnityEngine;

// Token: 0x020003DE RID: 990
public class DaddyCombat : AiCombat
{
	// Token: 0x06001472 RID: 5234 RVA: 0x0009B9BC File Offset: 0x00099BBC
	public void FireGrenade()
	{
		Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileDaddyGrenade, grenadeFirePoint.position, grenadeFirePoint.rotation);
		transform.GetComponent<Projectile>().sender = cont.transform;
		transform.LookAt(cont.awareness.currentTarget);
	}

	// Token: 0x04001497 RID: 5271
	public Transform grenadeFirePoint;
}
