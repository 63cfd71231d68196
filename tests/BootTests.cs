/*
 * Boots the host on a fresh, empty prefs file and checks that it reaches the start screen with
 * plane 1 selected, the background playing and no logged errors.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    [Fact]
    public void HostBootsToTheStartScreen()
    {
        Sandbox.Run(typeof(BootTests), nameof(HostBootsToTheStartScreenBody), Sandbox.PrefsFile());
    }

    public static void HostBootsToTheStartScreenBody(string prefs)
    {
        HostScene.Build(prefs);
        Assert.IsType<CUIStart>(Main.curOpenUI);
        Assert.Equal(1, Hero.Instance.curPlandCurLv.data.planeId);
        Assert.Contains("EBack=Eback1(playing)", Commands.Execute("state"));
        Assert.Equal(0, Debug.errorCount);
    }
}
