/*
 * Builds a minimal PoolManager with two pools whose prefabs deactivate themselves after a set
 * time, then checks that Spawn hands out and reuses pooled copies and that culling and purging
 * deactivate them. Prefab makes each prefab from a bare GameObject carrying DeactivateTimed.
 * BuildPools creates the AiMaster and the PoolManager in one Engine.Build call and steps a frame
 * before any Spawn.
 */
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    static Transform Prefab(string name, float deactivateTime)
    {
        GameObject fx = new GameObject(name);
        fx.AddComponent<DeactivateTimed>().deactivateTime = deactivateTime;
        return Engine.MakePrefab(fx).transform;
    }

    static PoolManager BuildPools()
    {
        PoolManager pools = null;
        Engine.Build(() =>
        {
            new GameObject("AiMaster").AddComponent<AiMaster>();
            pools = new GameObject("PoolManager").AddComponent<PoolManager>();
            pools.pools = new[]
            {
                new PoolManager.Pool { type = PoolManager.PoolObject.HitWall, prefab = Prefab("HitWall", 0.5f) },
                new PoolManager.Pool { type = PoolManager.PoolObject.ZhenCoin, prefab = Prefab("ZhenCoin", 60f) },
            };
        });
        Engine.Step();
        return pools;
    }

    [Fact]
    public void SpawnPlacesACopyAndReusesItOnceItHasDeactivated()
    {
        BuildPools();
        Transform first = PoolManager.main.Spawn(PoolManager.PoolObject.HitWall, new Vector3(1, 2, 3), Quaternion.identity);
        Transform second = PoolManager.main.Spawn(PoolManager.PoolObject.HitWall, Vector3.zero);
        // The first copy is still active, so the second Spawn must hand out a different one.
        Assert.NotSame(first, second);
        Assert.Equal(new Vector3(1, 2, 3), first.position);
        Assert.True(first.gameObject.activeSelf);

        Engine.RunSeconds(1f);
        // One second outlasts the 0.5 s timer; the now inactive first copy is handed out again,
        // moved to the new position and reactivated.
        Assert.False(first.gameObject.activeSelf);
        Transform again = PoolManager.main.Spawn(PoolManager.PoolObject.HitWall, new Vector3(4, 0, 0), Quaternion.identity);
        Assert.Same(first, again);
        Assert.Equal(new Vector3(4, 0, 0), again.position);
        Assert.True(again.gameObject.activeSelf);
    }

    [Fact]
    public void CullingCorpsesPurgesTheCoinsOnlyAndAFullPurgeTheRest()
    {
        BuildPools();
        Transform coin = PoolManager.main.Spawn(PoolManager.PoolObject.ZhenCoin, Vector3.zero, Quaternion.identity);
        Transform hit = PoolManager.main.Spawn(PoolManager.PoolObject.HitWall, Vector3.zero, Quaternion.identity);

        // Activate is called directly and must deactivate only the coin; Purge then deactivates
        // the hit effect that is still active.
        new GameObject("Cull").AddComponent<TriggerCullCorpses>().Activate();
        Assert.False(coin.gameObject.activeSelf);
        Assert.True(hit.gameObject.activeSelf);

        PoolManager.main.Purge();
        Assert.False(hit.gameObject.activeSelf);
    }
}
