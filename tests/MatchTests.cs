/*
 * Plays real matches through the host: the start button builds the scenario, Runner advances
 * frames, and asserts read players, drops, kill records and UIGame text. StartMatch is shared with
 * MatchUiTests. Bot picks living opponents so that a killed bot is skipped next time. Kills are
 * forced with Hurt(100000, ...), and the tests then wait frame by frame, with a cap on each loop,
 * for respawns and announcements.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Constant;

public class MatchTests
{
    // 固定随机种子：机器人的行动不会改变测试结果
    const int Seed = 3;

    /// <summary>
    /// Random is seeded after Build, so the match's random draws start from the same state however
    /// much the boot consumed; the five frames let the match finish setting up before the main
    /// player is returned.
    /// </summary>
    public static CPlayer StartMatch(string prefs)
    {
        HostScene.Build(prefs);
        Random.InitState(Seed);
        Commands.Execute("click UIStart/startBtn");
        Runner.Frames(5);
        return Main.mainPlayer;
    }

    static CPlayer Bot(int n)
    {
        // Takes the nth living type-2 player in dictionary order; a dead bot drops out, so calling
        // Bot(0) again after a kill returns the next one.
        return Main.scenarioManage.mapPlayer.Values.Where(p => p.playerType == 2 && !p.IsDeath()).ElementAt(n);
    }

    static string Ui(string path)
    {
        // Returns the "show" text for a node under UIGame, including its active state and text.
        return Commands.Execute("show UIGame/" + path);
    }

    [Fact]
    public void MatchStarts() { Sandbox.Run(typeof(MatchTests), nameof(MatchStartsBody), Sandbox.PrefsFile()); }

    public static void MatchStartsBody(string prefs)
    {
        CPlayer me = StartMatch(prefs);
        var players = Main.scenarioManage.mapPlayer.Values.ToList();
        // Twelve players: the one of type 1, checked below as the main player, plus the 11 bots
        // whose names DataLoads checks.
        Assert.Equal(12, players.Count);
        Assert.Single(players, p => p.playerType == 1);
        Assert.Equal(1, me.playerType);
        Assert.Equal(Hero.Instance.name, me.m_name);
        Assert.Equal(200, Main.scenarioManage.mapDroprops.Values.Count(d => d.type == DropProps.EXP));
        // 249 drops in all, 200 of them of type EXP.
        Assert.Equal(249, Main.scenarioManage.mapDroprops.Count);
        Assert.NotNull(GameObject.Find("Xuanwo"));
        Assert.Equal(3, me.m_life);

        // 飞机一直向前飞，按左键向左转
        Vector3 pos = me.obj.transform.position;
        float angle = me.obj.transform.eulerAngles.z;
        Input.Hold(KeyCode.LeftArrow);
        Runner.Frames(3);
        Input.Release(KeyCode.LeftArrow);
        Assert.NotEqual(pos, me.obj.transform.position);
        // DeltaAngle handles the wrap at 360 degrees; for example, 359 to 2 gives +3, so a left
        // turn reads as a positive change even across the wrap.
        Assert.True(Mathf.DeltaAngle(angle, me.obj.transform.eulerAngles.z) > 0);
        // A longer run with bots acting must still log no errors.
        Runner.Frames(300);
        Assert.Equal(0, Debug.errorCount);
    }

    [Fact]
    public void KillsMakeComboAndAnnouncement() { Sandbox.Run(typeof(MatchTests), nameof(KillsMakeComboAndAnnouncementBody), Sandbox.PrefsFile()); }

    public static void KillsMakeComboAndAnnouncementBody(string prefs)
    {
        CPlayer me = StartMatch(prefs);
        // The victim is kept by reference because Bot(0) moves on to another bot once this one is
        // dead.
        CPlayer victim = Bot(0);
        victim.Hurt(100000, me);
        Bot(0).Hurt(100000, me);
        Bot(0).Hurt(100000, me);
        KillData kd = KillManage.Instance.GetKillData(me.m_oid);
        Assert.Equal(3, kd.totalKillNum);
        // Three kills with no death in between give a combo of 3.
        Assert.Equal(3, kd.GetComboNum());
        Assert.True(victim.IsDeath());
        // Each death costs a life: 3 become 2.
        Assert.Equal(2, victim.m_life);
        Assert.Contains("digits=3 ", Ui("combo"));

        // 主角死亡结束连杀
        CPlayer killer = Bot(0);
        me.Hurt(100000, killer);
        // The main player's death resets the current combo, while maxComboNum keeps the best run
        // of 3.
        Assert.Equal(0, kd.GetComboNum());
        Assert.Equal(3, kd.maxComboNum);
        Assert.Equal(1, KillManage.Instance.GetKillData(killer.m_oid).totalKillNum);
        Assert.Equal(2, me.m_life);

        // 3 秒后满血复活；公告依次播出，护盾让机器人在此之前不再击杀主角
        me.OpenShield(60);
        HashSet<string> seen = new HashSet<string>();
        // Announcements change over time, so each frame's text is collected; the loop stops once
        // the victim respawns, or after 120 frames.
        for (int i = 0; i < 120 && victim.IsDeath(); i++)
        {
            Runner.Frame();
            seen.Add(Ui("announcement") + Ui("announcement1"));
        }
        Assert.False(victim.IsDeath());
        Assert.Equal(victim.m_maxHp, victim.m_curHp);
        // The expected text is built from the killer's name and the main player's name around the
        // markup the announcement uses.
        string ended = killer.m_name + "</color>终结了<color=red>" + me.m_name;
        string current = string.Empty;
        // Waits up to 1500 frames for the "ended" announcement, still gathering everything shown
        // along the way.
        for (int i = 0; i < 1500 && !current.Contains(ended); i++)
        {
            Runner.Frame();
            current = Ui("announcement") + Ui("announcement1");
            seen.Add(current);
        }
        string shown = string.Join("\n", seen);
        Assert.Contains("<color=white>击杀了</color> <color=red>" + victim.m_name, shown);
        Assert.Contains("正在大杀特杀", shown);
        Assert.Contains(ended, shown);
    }

    [Fact]
    public void PickupsAndLevelUp() { Sandbox.Run(typeof(MatchTests), nameof(PickupsAndLevelUpBody), Sandbox.PrefsFile()); }

    public static void PickupsAndLevelUpBody(string prefs)
    {
        CPlayer me = StartMatch(prefs);
        CDropProps ray = Main.scenarioManage.mapDroprops.Values.First(d => d.type == DropProps.RayBall);
        ray.transform.position = me.obj.transform.position;
        // One frame with the ball on the plane is enough for the pickup to happen.
        Runner.Frame();
        Assert.Equal(AttackType.ERay, me.skillManage.curUse);
        // The ray pickup grants three uses, which the loop below spends.
        Assert.Equal(3, me.skillManage.GetProps());
        Assert.Contains("击光球", Ui("promptParent/upgrade"));
        // After the pickup the ball is expected to sit more than 15 units from the plane.
        Assert.True(Vector3.Distance(ray.transform.position, me.obj.transform.position) > 15);
        for (int i = 0; i < 3; i++)
        {
            me.SendSkill(me.skillManage.curUse);
        }
        // Once the three ray uses are spent, the current skill is expected to be EMissile.
        Assert.Equal(AttackType.EMissile, me.skillManage.curUse);

        // 护盾挡住伤害
        int hp = me.m_curHp;
        me.OpenShield(5);
        me.Hurt(50, Bot(0));
        Assert.Equal(hp, me.m_curHp);

        // 升级：等级、生命上限、提示
        int maxHp = me.m_maxHp;
        int lv = me.statAttribute.GetLv();
        // Adds just enough to fill the bar plus 5; for example, max 100 and current 20 add 85,
        // leaving level +1 with 5 carried over.
        me.AddExp(me.statAttribute.GetMaxExp() - me.statAttribute.GetCurExp() + 5);
        Assert.Equal(lv + 1, me.statAttribute.GetLv());
        Assert.Equal(5, me.statAttribute.GetCurExp());
        // Each level adds 10 to maximum HP.
        Assert.Equal(maxHp + 10, me.m_maxHp);
        Assert.Contains("等级提升", Ui("promptParent/upgrade"));

        // 击杀掉落：经验各一半，20 掉两个 10 的经验球，15 掉一个
        Transform drop = GameObject.Find("drop").transform;
        int orbs = drop.childCount;
        // 40 splits into two halves of 20, each dropping two orbs, so 4 in all; 30 below gives two
        // 15s, one orb each, 2 more.
        Main.scenarioManage.LoadDropExp(me.m_oid, 40, me.obj.transform.position, me);
        Assert.Equal(orbs + 4, drop.childCount);
        Main.scenarioManage.LoadDropExp(me.m_oid, 30, me.obj.transform.position, me);
        Assert.Equal(orbs + 6, drop.childCount);

        // 人数少于排行的五行：多出的行为空
        foreach (CPlayer p in Main.scenarioManage.mapPlayer.Values.Where(p => p != me).ToList())
        {
            Main.scenarioManage.mapPlayer.Remove(p.m_oid);
        }
        // Gaining experience triggers the ranking refresh, which is then checked with only the
        // main player left.
        me.AddExp(5);
        Assert.Contains("text=\"" + me.m_name + "\"", Ui("ranking/name0"));
        Assert.Contains("text=\"\"", Ui("ranking/name1"));
    }

    [Fact]
    public void LastDeathOpensSettlement() { Sandbox.Run(typeof(MatchTests), nameof(LastDeathOpensSettlementBody), Sandbox.PrefsFile()); }

    public static void LastDeathOpensSettlementBody(string prefs)
    {
        CPlayer me = StartMatch(prefs);
        int gold = Hero.Instance.currency.GetGold();
        me.AddExp(1250);
        // The match must stay unpaused while lives remain; before each kill the loop waits up to
        // 200 frames for the respawn.
        while (me.m_life > 0)
        {
            Assert.False(Main.isSuspended);
            for (int i = 0; i < 200 && me.IsDeath(); i++)
            {
                Runner.Frame();
            }
            me.Hurt(100000, Bot(0));
        }
        Assert.True(Main.isSuspended);
        Assert.False(Main.isGame);
        Assert.True(GameObject.Find("Canvas").transform.Find("UIGame/settlementParent").gameObject.activeSelf);
        KillData kd = KillManage.Instance.GetKillData(me.m_oid);
        // The reward is recomputed from integral, kills and best combo; for example, integral 1250
        // with no kills and no combo gives 1250 / 100 = 12 by integer division.
        int reward = me.statAttribute.GetIntegral() / 100 + kd.totalKillNum * 4 + kd.maxComboNum * 4;
        Assert.True(reward >= 12);
        Assert.Equal(gold + reward, Hero.Instance.currency.GetGold());

        // 结算后游戏冻结
        Vector3 pos = me.obj.transform.position;
        // After settlement, frames still run but the plane must not move.
        Runner.Frames(30);
        Assert.Equal(pos, me.obj.transform.position);
    }
}
