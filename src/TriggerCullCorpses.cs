/*
 * Purges pooled ZhenCoin objects and deactivates the GameObject of every AI in AiMaster whose
 * vitals report it is not alive.
 */
using UnityEngine;

public class TriggerCullCorpses : TriggerAction
{
	public override void Activate()
	{
		// purge bodies for memory        
        PoolManager.main.PurgeSpecific(PoolManager.PoolObject.ZhenCoin);

        foreach (AiController a in AiMaster.main.allAi)
		{
			if (a.vitals.isAlive == false)
			{
				a.gameObject.SetActive(false);
			}
		}
	}
}
