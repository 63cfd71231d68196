/*
 * Drives the in-match UI: pausing by button or Escape, returning to the start screen, holding the
 * speed-up button, and restarting from settlement. Matches start through MatchTests.StartMatch.
 * The state is read from Main's statics and from the active flags of nodes under Canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchUiTests
{
    /// <summary>
    /// Starts a match the same way MatchTests does and returns the UIGame screen object.
    /// </summary>
    static CUIGame StartMatch(string prefs)
    {
        MatchTests.StartMatch(prefs);
        return Main.uiGame;
    }

    static bool Active(string path)
    {
        // Uses activeInHierarchy, so a node counts as hidden when any parent is inactive; a
        // missing path throws NullReferenceException.
        return GameObject.Find("Canvas").transform.Find(path).gameObject.activeInHierarchy;
    }

    [Fact]
    public void PauseByBackButtonThenContinue() { Sandbox.Run(typeof(MatchUiTests), nameof(PauseByBackButtonThenContinueBody), Sandbox.PrefsFile()); }

    public static void PauseByBackButtonThenContinueBody(string prefs)
    {
        StartMatch(prefs);
        // 镜头和方向指示跟随玩家飞机，每架飞机一个血条
        Vector3 plane = Main.mainPlayer.obj.transform.position;
        Vector3 cam = GameObject.Find("Camera").transform.position;
        Assert.Equal(new Vector2(plane.x, plane.y), new Vector2(cam.x, cam.y));
        // The camera follows only in x and y and stays at z -10.
        Assert.Equal(-10f, cam.z);
        Assert.Equal(plane, GameObject.Find("pran").transform.position);
        // One health bar under "hang" for each player in the match.
        Assert.Equal(Main.scenarioManage.mapPlayer.Count, GameObject.Find("Canvas").transform.Find("UIGame/hang").childCount);

        Commands.Execute("click UIGame/backBtn");
        Assert.True(Main.isSuspended);
        Assert.True(Active("UIGame/suspended"));
        string time = Commands.Execute("show UIGame/time");
        Runner.Frames(60);
        // While paused, the match clock text must not change over 60 frames.
        Assert.Equal(time, Commands.Execute("show UIGame/time"));

        Commands.Execute("click UIGame/suspended/continueBtn");
        Assert.False(Main.isSuspended);
        Assert.False(Active("UIGame/suspended"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void PauseThenReturnToStartByKeys() { Sandbox.Run(typeof(MatchUiTests), nameof(PauseThenReturnToStartByKeysBody), Sandbox.PrefsFile()); }

    public static void PauseThenReturnToStartByKeysBody(string prefs)
    {
        StartMatch(prefs);
        // SyriDor 版：Esc 暂停，同时打开开始界面的退出对话框
        Commands.Execute("key Escape");
        Assert.True(Main.isSuspended);
        Assert.Equal(Constant.EGameType.ESuspended, Main.uiGame.gameType);
        Assert.IsType<CUIStart>(Main.curOpenUI);
        Assert.True(Active("UIStart/quit"));

        // 再按 Esc 关闭对话框回到暂停菜单，右移到“返回”并确定
        Commands.Execute("key Escape");
        // Closing the quit dialog hands control back to the paused match screen, not to the start
        // screen.
        Assert.Same(Main.uiGame, Main.curOpenUI);
        Assert.False(Active("UIStart"));
        Assert.True(Active("UIGame/suspended"));
        Commands.Execute("key RightArrow");
        Commands.Execute("key Return");
        Assert.IsType<CUIStart>(Main.curOpenUI);
        Assert.False(Main.isGame);
        Assert.False(Active("UIGame"));
        // Leaving the match clears every player from the scenario map.
        Assert.Empty(Main.scenarioManage.mapPlayer);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void HoldingSpeedUpRunsOutTheBudget() { Sandbox.Run(typeof(MatchUiTests), nameof(HoldingSpeedUpRunsOutTheBudgetBody), Sandbox.PrefsFile()); }

    public static void HoldingSpeedUpRunsOutTheBudgetBody(string prefs)
    {
        CUIGame ui = StartMatch(prefs);
        // "down" presses and holds the speed button until the "up" below releases it.
        Commands.Execute("down UIGame/speed");
        Runner.Frames(44);
        // After 44 frames of holding, about half of the speed budget remains.
        Assert.InRange(ui.speedArticle.fillAmount, 0.45f, 0.55f);

        // 3 秒用完：过热提示，加速松开，开始回充
        bool hot = false;
        for (int i = 0; i < 60 && !hot; i++)
        {
            Runner.Frame();
            // Polls for up to 60 more frames for the red overheat prompt to become active.
            hot = Commands.Execute("show UIGame/promptParent/upgrade").Contains("active=True text=\"<color=red>机体过热无法加速");
        }
        Assert.True(hot);
        Commands.Execute("up UIGame/speed");
        Runner.Frames(120);
        // After 120 frames released, the bar must be full again, compared to 2 decimal places.
        Assert.Equal(1.0, ui.speedArticle.fillAmount, 2);
    }

    [Fact]
    public void SettlementReopenByKeys() { Sandbox.Run(typeof(MatchUiTests), nameof(SettlementReopenByKeysBody), Sandbox.PrefsFile()); }

    public static void SettlementReopenByKeysBody(string prefs)
    {
        CUIGame ui = StartMatch(prefs);
        CPlayer old = Main.mainPlayer;
        // Settlement is opened directly, without playing the match out.
        ui.OpenSettlement();
        Runner.Frame();
        Assert.True(Active("UIGame/settlementParent"));
        Assert.True(Main.isSuspended);

        // 指针移到第二个按钮（再来一局）并确定：开始新的一局
        Commands.Execute("key RightArrow");
        Commands.Execute("key Return");
        Runner.Frames(3);
        Assert.True(Main.isGame);
        Assert.False(Main.isSuspended);
        Assert.False(Active("UIGame/settlementParent"));
        // A new match creates a new main player object instead of reusing the old one.
        Assert.NotSame(old, Main.mainPlayer);
        Assert.Equal(12, Main.scenarioManage.mapPlayer.Count);
        // Twelve health bars again shows that the previous match's bars were not left behind.
        Assert.Equal(12, GameObject.Find("Canvas").transform.Find("UIGame/hang").childCount);
        Assert.Equal(0, Debug.errorCount);
    }
}
