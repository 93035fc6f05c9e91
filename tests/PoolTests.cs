/*
 * Drives a Pool on a fresh engine: each of two pooled clones is handed out active once, a third
 * request gets null, and after Host.Frame carries out the queued Destroy the pool hands out a new
 * instance.
 */
using UnityEngine;
using Xunit;

public class PoolTests : Session
{
    [Fact]
    public void PoolHandsOutInactiveInstancesRecreatesDestroyedOnesAndRunsOut()
    {
        Host.Reset();
        var pool = new GameObject("Pool").AddComponent<Pool>();
        pool.CreatePool(new GameObject("Shot"), 2);
        Assert.Null(Play.Find("Shot(Clone)"));
        var first = pool.GetObject();
        var second = pool.GetObject();
        Assert.True(first.activeSelf && second.activeSelf && first != second);
        Assert.Null(pool.GetObject());

        Object.Destroy(first);
        Host.Frame();
        var remade = pool.GetObject();
        Assert.True(remade && remade != first);
    }
}
