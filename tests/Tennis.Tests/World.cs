using System;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a new, empty world (the engine is one static world) and ends with no exception logged.
public abstract class World : IDisposable
{
    protected World()
    {
        Engine.Reset();
        Scenes.Register();
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        StageMgr.stageNum = 0;
        Ball.isReStart = false;
        IAPMgr.storeController = null;
    }

    public void Dispose() => Assert.Equal(0, Debug.exceptions);
}
