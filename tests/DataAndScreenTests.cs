/*
 * Covers game data, saved progress and the start, role and mall screens by driving the host
 * through its "click", "key" and "show" commands and reading the static game state. Each body runs
 * through Sandbox.Run in its own load context. Each test gets a new prefs path from
 * Sandbox.PrefsFile, except the save test, where two runs share one path so the second run reads
 * what the first wrote.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataAndScreenTests
{
    /// <summary>
    /// Reads the text of the Text component at a path under Canvas; a missing path makes Find
    /// return null, and the next call on it throws NullReferenceException.
    /// </summary>
    static string Text(string path)
    {
        return GameObject.Find("Canvas").transform.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Sends a key press through the host's command line, the same way a player's keyboard input
    /// would arrive.
    /// </summary>
    static void Key(string key)
    {
        Commands.Execute("key " + key);
    }

    [Fact]
    public void DataLoads() { Sandbox.Run(typeof(DataAndScreenTests), nameof(DataLoadsBody), Sandbox.PrefsFile()); }

    public static void DataLoadsBody(string prefs)
    {
        HostScene.Build(prefs);
        // Plane ids 1 to 5 are expected to resolve; 0 and 6 check both edges and must give null.
        for (int id = 1; id <= 5; id++)
        {
            Assert.Equal(id, ReadData.Instance.GetPosPlaneData(id).planeId);
        }
        Assert.Null(ReadData.Instance.GetPosPlaneData(0));
        Assert.Null(ReadData.Instance.GetPosPlaneData(6));
        // 每局 11 个机器人：名字互不相同，也不与主角同名
        ReadData.Instance.ClerUseNameAdditionMainName(Hero.Instance.name);
        // The set starts with the hero's name, so Add returns false on any bot name that repeats
        // the hero or an earlier bot.
        HashSet<string> names = new HashSet<string> { Hero.Instance.name };
        for (int i = 0; i < 11; i++)
        {
            Assert.True(names.Add(ReadData.Instance.GetNotUseName()));
        }
        // An empty string would pass the uniqueness check once, so it is ruled out separately.
        Assert.DoesNotContain("", names);
    }

    [Fact]
    public void ProgressSavesAndLoads()
    {
        // Both runs get the same prefs path; the second, fresh sandbox has only that file to
        // restore state from.
        string prefs = Sandbox.PrefsFile();
        Sandbox.Run(typeof(DataAndScreenTests), nameof(SaveBody), prefs);
        Sandbox.Run(typeof(DataAndScreenTests), nameof(LoadBody), prefs);
    }

    public static void SaveBody(string prefs)
    {
        HostScene.Build(prefs);
        // From here the expected 900 gold follows: 1000 minus the 100 that the first life upgrade
        // costs (RoleUpgradeByClickAndKeys shows 250 becoming 150).
        Hero.Instance.currency.AddCurrency(ECurrency.EGold, 1000);
        Hero.Instance.currency.AddCurrency(ECurrency.EDiamond, 7);
        // 在角色界面升级一次生命，再切到新买的飞机 3
        Commands.Execute("click UIStart/roleBtn");
        Commands.Execute("click UIRole/life");
        Commands.Execute("click UIRole/returnBtn");
        Commands.Execute("click UIStart/mallBtn");
        // The plane comes from calling the mall's purchase callback directly, so no gold is spent
        // on it.
        Main.uiMall.GetPhone(3);
        Commands.Execute("click UIMall/returnBtn");
        Commands.Execute("click UIStart/roleBtn");
        Commands.Execute("click UIRole/down");
        Assert.Equal(3, Hero.Instance.curPlandCurLv.data.planeId);
    }

    public static void LoadBody(string prefs)
    {
        HostScene.Build(prefs);
        // A fresh boot in another load context sees these values only if SaveBody's changes
        // reached the prefs file.
        Assert.Equal(900, Hero.Instance.currency.GetGold());
        Assert.Equal(7, Hero.Instance.currency.GetDiamond());
        // Two planes: the starting plane 1 plus plane 3 from the mall callback.
        Assert.Equal(2, Hero.Instance.HavePlaneCount);
        // The life upgrade went to plane 1 because it was still the current plane when the role
        // screen was first opened.
        Assert.Equal(1, Hero.Instance.GetPlandCurLvData(1).lifeLv);
        Assert.Equal(3, Hero.Instance.curPlandCurLv.data.planeId);
        Assert.Equal(2, Hero.Instance.curPlandCurLv.pos);
        // The start screen's gold label must show the loaded value after boot, not a default.
        Assert.Equal("900", Text("UIStart/gold"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void StartScreenOpensScreens() { Sandbox.Run(typeof(DataAndScreenTests), nameof(StartScreenOpensScreensBody), Sandbox.PrefsFile()); }

    public static void StartScreenOpensScreensBody(string prefs)
    {
        HostScene.Build(prefs);
        Commands.Execute("click UIStart/roleBtn");
        Assert.IsType<CUIRole>(Main.curOpenUI);
        Commands.Execute("click UIRole/returnBtn");
        Assert.IsType<CUIStart>(Main.curOpenUI);
        Commands.Execute("click UIStart/mallBtn");
        Assert.IsType<CUIMall>(Main.curOpenUI);
        // Escape from the mall must return to the start screen, the same as its return button.
        Key("Escape");
        Assert.IsType<CUIStart>(Main.curOpenUI);
        // 按键：右移到角色按钮，回车打开
        Key("RightArrow");
        Key("Return");
        Assert.IsType<CUIRole>(Main.curOpenUI);
        // Opening the role screen hides the start screen rather than stacking on top of it.
        Assert.False(GameObject.Find("Canvas").transform.Find("UIStart").gameObject.activeSelf);
        // SyriDor 返回键：回到开始界面并弹出退出框，再按返回关闭
        Key("Escape");
        Assert.IsType<CUIStart>(Main.curOpenUI);
        // "show" reports a node's state as text, so the dialog's visibility is checked through the
        // "active=" part.
        Assert.Contains("active=True", Commands.Execute("show UIStart/quit"));
        Key("Escape");
        Assert.Contains("active=False", Commands.Execute("show UIStart/quit"));
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void RoleUpgradeByClickAndKeys() { Sandbox.Run(typeof(DataAndScreenTests), nameof(RoleUpgradeByClickAndKeysBody), Sandbox.PrefsFile()); }

    public static void RoleUpgradeByClickAndKeysBody(string prefs)
    {
        HostScene.Build(prefs);
        Commands.Execute("click UIStart/roleBtn");
        PlandCurLv plane = Hero.Instance.curPlandCurLv;
        // 没有金币：失败，等级不变
        Commands.Execute("click UIRole/life");
        Assert.Equal(0, plane.lifeLv);
        // The prompt's result is read from the sprite name set on the Image under the "prompt"
        // object.
        Assert.Equal("UpgradeFailure", GameObject.Find("prompt").GetComponent<Image>().sprite.name);
        Hero.Instance.currency.AddCurrency(ECurrency.EGold, 250);
        // The role screen's gold label must refresh as soon as currency changes while the screen
        // is open.
        Assert.Equal("250", Text("UIRole/gold"));
        Commands.Execute("click UIRole/life");
        Assert.Equal(1, plane.lifeLv);
        Assert.Equal(150, Hero.Instance.currency.GetGold());
        Assert.Equal("UpgradeSuccessful", GameObject.Find("prompt").GetComponent<Image>().sprite.name);
        // 指针在生命，右移到速度，回车升级；再升一次生命要 150，余 50 不够
        Key("RightArrow");
        Key("Return");
        // The speed upgrade costs 100 as well, taking gold from 150 to 50.
        Assert.Equal(1, plane.speedLv);
        Assert.Equal("1", Text("UIRole/speed/lv"));
        Key("LeftArrow");
        Key("Return");
        Assert.Equal(1, plane.lifeLv);
        // The failed second life press leaves both the level and the gold untouched.
        Assert.Equal(50, Hero.Instance.currency.GetGold());
        // Upgrades are written to PlayerPrefs at once; the whole stored string is compared, so any
        // change to its format breaks this line.
        Assert.Equal("1,1,1,0,0,0,0;", PlayerPrefs.GetString(LocalDataManage.Instance.m_planeLvData));
    }

    [Fact]
    public void MallUnpaidCreditsNothing() { Sandbox.Run(typeof(DataAndScreenTests), nameof(MallUnpaidCreditsNothingBody), Sandbox.PrefsFile()); }

    public static void MallUnpaidCreditsNothingBody(string prefs)
    {
        HostScene.Build(prefs);
        Commands.Execute("click UIStart/mallBtn");
        // Clicking a diamond pack or a plane only starts a purchase; the asserts below show that
        // nothing is credited yet.
        Commands.Execute("click UIMall/diamond1");
        Commands.Execute("click UIMall/plane2");
        // 键盘：回车买第一个钻石包
        Key("Return");
        Assert.Equal(0, Hero.Instance.currency.GetDiamond());
        Assert.Equal(1, Hero.Instance.HavePlaneCount);
        // 计费回调才到账
        Main.uiMall.GetDiamond(2);
        // After the GetDiamond(2) callback the mall's diamond label is expected to read 300.
        Assert.Equal("300", Text("UIMall/diamond"));
        Main.uiMall.GetPhone(2);
        Assert.True(Hero.Instance.IsHavePlane(2));
        Commands.Execute("click UIMall/returnBtn");
        Assert.IsType<CUIStart>(Main.curOpenUI);
        // The start screen picks up the new diamond count when the mall closes.
        Assert.Equal("300", Text("UIStart/diamond"));
    }
}
