using System;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts in a new, empty world (the engine is one static world) and ends with no exception logged.
public abstract class World : IDisposable
{
    /// <summary>
    /// Statics outside the engine reset are restored here, since tests change the culture and the
    /// stage number.
    /// </summary>
    protected World()
    {
        Engine.Reset();
        Scenes.Register();
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        StageMgr.stageNum = 0;
        IAPMgr.storeController = null;
    }

    /// <summary>
    /// Any logged exception fails the test, even when every assertion passed.
    /// </summary>
    public void Dispose() => Assert.Equal(0, Debug.exceptions);

    // The lobby ("Main") as the boot leaves it, after its first frames.
    protected static GameEngine Title()
    {
        Engine.Load("Main");
        Engine.Frames(2);
        return GameEngine.instance;
    }

    // A match of the stage with the racket, entered from the lobby as a player would.
    protected static void Match(int stage, int equipment = 0)
    {
        // The racket is stored before the lobby loads so the match picks it up.
        PlayerPrefs.SetInt("Equipment", equipment);
        Title().OnClickStage(stage);
        GameEngine.instance.IntoGame();
        Engine.Frames(1);
    }

    // Runs frames through the intros and the ready wait until the ball is served.
    protected static void UntilServe()
    {
        // The cap makes a serve that never comes fail the assertion instead of hanging.
        for (int i = 0; i < 1000 && !Ball.isReStart; i++) Engine.Frames(1);
        Assert.True(Ball.isReStart);
    }
}
