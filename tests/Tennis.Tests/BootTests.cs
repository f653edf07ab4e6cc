using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void SplashLoadsCIWhichLoadsMainAfterThreeSeconds()
    {
        Engine.Load("Splash");
        Engine.Frames(2);
        Assert.Equal("CI", Engine.scene);
        GameObject loadingBG = GameObject.Find("CIManager").transform.FindChild("loadingBG").gameObject;

        Engine.Frames(100);
        Assert.False(loadingBG.activeSelf);
        Assert.Equal("CI", Engine.scene);

        Engine.Frames(55);
        Assert.True(loadingBG.activeSelf);
        Assert.Equal("Main", Engine.scene);
        // Main needs one more frame before its sound manager has switched the BGM to the intro
        // clip.
        Engine.Frames(1);
        Assert.Equal("introSound", SoundMgr.instance.bgmSource.clip.name);
    }
}
