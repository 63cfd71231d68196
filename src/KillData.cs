/*
 * Tracks the kill streak of the player with id oid and posts kill and streak announcements.
 * AddKill records the victim, raises the current and total counts, and announces at once. EndCombo
 * announces the end of the streak, folds it into maxComboNum and resets it. Players are looked up
 * by id through Main.scenarioManage, and nothing is posted unless the main player is the killer or
 * the victim.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillData
{
    public int oid = 0;
    /// <summary>
    /// Id of the latest victim in the current streak; it returns to 0 when the streak ends.
    /// </summary>
    int curKillOid = 0;
    /// <summary>
    /// Kills since the last EndCombo; maxComboNum keeps the best value reached.
    /// </summary>
    int comboNum = 0;
    public int maxComboNum = 0;
    public int totalKillNum = 0;

    public KillData()
    {
    }
    public void AddKill(int killTargetOid)
    {
        // KillPrompt reads curKillOid and comboNum, so both must be updated before it runs.
        curKillOid = killTargetOid;
        comboNum++;
        totalKillNum++;
        KillPrompt();
    }
    /// <summary>
    /// Runs the streak-ended announcement first, since it reads comboNum before it is zeroed below.
    /// killerOid is the player who ended the streak, 0 when nobody did.
    /// </summary>
    public void EndCombo(int killerOid)
    {
        EndKill(killerOid);
        if (comboNum > maxComboNum)
        {
            maxComboNum = comboNum;
        }
        comboNum = 0;
        curKillOid = 0;
    }
    public int GetComboNum()
    {
        return comboNum;
    }
    public int GetCurKillOidNum()
    {
        return curKillOid;
    }

    public void KillPrompt()
    {
        string eventStr = string.Empty;
        CPlayer player = Main.scenarioManage.GetPlayerData(oid);
        CPlayer killTagPlayer = Main.scenarioManage.GetPlayerData(curKillOid);
        
        //击杀系统广播
        if (player != Main.mainPlayer
            && killTagPlayer != Main.mainPlayer)
        {
            return;
        }
        // The killer's name is blue and the victim's is red, with the verb passed as the third
        // part.
        string name1 = "<color=blue>" + player.m_name + "</color>";
        string name2 = " <color=red>" + killTagPlayer.m_name + "</color>";
        Main.uiGame.AddAnnouncement(name1, name2, "<color=white>击杀了</color>");
        //连杀广播
        if (comboNum < 3)
        {
            return;
        }
        // Streaks of 3 to 7 each get their own title, color and sound. At 8 or more no switch case
        // matches, and the block below uses a gold title with the E7K sound. For example, a fifth
        // kill adds a purple line and plays E5K, while a second kill shows only the kill line.
        string name = "<color=blue>" + player.m_name + "</color>";       
        switch (comboNum)
        {
            case 3:
                eventStr = name + "<color=white>正在大杀特杀</color>";
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E3K);

                break;
            case 4:
                eventStr = name + "<color=green>正在主宰比赛</color>";
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E4K);

                break;
            case 5:
                eventStr = name + "<color=purple>正在暴走</color>";
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E5K);

                break;
            case 6:
                eventStr = name + "<color=purple>正在无人能挡</color>";
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E6K);

                break;
            case 7:
                eventStr = name + "<color=red>正在接近神啦</color>";
                Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E7K);

                break;
        }
        if (comboNum >= 8)
        {
            eventStr = "<color=blue>" + player.m_name + "</color>" + "<color=#ffd700ff>正在超越神啦</color>";
            Main.audioControl.PlaySound(AudioType.EDeathSound, Sound.E7K);
        }      
        Main.uiGame.AddAnnouncement(eventStr);
    }
    public void EndKill(int killerOid)
    {
        //连杀终结广播
        if (comboNum >= 3)
        {
            // Only streaks of 3 or more get an ending line. A killerOid with no registered player
            // gives a null killer, which leads to the short line that names only the victim.
            CPlayer player = Main.scenarioManage.GetPlayerData(oid);
            CPlayer killTagPlayer = Main.scenarioManage.GetPlayerData(killerOid);

            if (player != Main.mainPlayer
            && killTagPlayer != Main.mainPlayer)
            {
                return;
            }
            if (null == killTagPlayer)
            {
                string name1 = "<color=blue>" + player.m_name + "</color>";
                string name2 = "意外被终结";
                Main.uiGame.AddAnnouncement(name1, name2);
                return;
            }

            // The killer comes first, in blue, and the victim second, in red. These colors are the
            // reverse of those used in KillPrompt.
            string name = "<color=red>" + player.m_name + "</color>";
            string name3 = " <color=blue>" + killTagPlayer.m_name + "</color>";
            string name4 = "终结了";
            Main.uiGame.AddAnnouncement(name3, name, name4);
        }
    }

}
