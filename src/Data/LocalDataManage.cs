/*
 * Saves and restores player progress in PlayerPrefs as two comma-separated strings: per-plane
 * attribute levels, and a basis record of gold, diamonds and the current plane ID. Init parses
 * both into the Hero singleton, and AddOrSetData rebuilds one string from Hero and writes it. Init
 * raises a loading flag around its work, so any AddOrSetData call made while it runs is dropped
 * instead of saving half-read state.
 */
using UnityEngine;

/// <summary>
/// 本地存档（PlayerPrefs）
/// </summary>
public class LocalDataManage
{
    public static readonly LocalDataManage Instance = new LocalDataManage();

    //存档键：飞机等级 "id,生命,速度,转向,子弹,导弹攻击,导弹速度;"...
    public string m_planeLvData = "planeLvData";
    //存档键：基础数据 "金币,钻石,当前飞机ID"
    public string m_basisData = "basisData";

    //读取中不存档，以免覆盖未读完的数据
    bool m_isLoading;

    LocalDataManage() { }

    public void Init()
    {
        m_isLoading = true;
        foreach (string str in PlayerPrefs.GetString(m_planeLvData).Split(';'))
        {
            if (str.Length == 0)
            {
                continue;
            }
            string[] s = str.Split(',');
            PlandCurLv plane = Hero.Instance.AddPlandCurLv(int.Parse(s[0]));
            // Casting i to EAttribute maps fields 1..6 onto ELife through EMissileSpeed in
            // declaration order, so the saved order must match that enum; a record with fewer than
            // seven fields throws.
            for (int i = 0; i < 6; i++)
            {
                plane.SetAttribute((EAttribute)i, int.Parse(s[i + 1]));
            }
        }
        string basis = PlayerPrefs.GetString(m_basisData);
        if (basis.Length > 0)
        {
            string[] s = basis.Split(',');
            Hero.Instance.currency.AddCurrency(ECurrency.EGold, int.Parse(s[0]));
            Hero.Instance.currency.AddCurrency(ECurrency.EDiamond, int.Parse(s[1]));
            Hero.Instance.curPlandCurLv = Hero.Instance.GetPlandCurLvData(int.Parse(s[2]));
        }
        m_isLoading = false;
    }

    public void AddOrSetData(string key)
    {
        if (m_isLoading)
        {
            return;
        }
        Hero hero = Hero.Instance;
        string str = string.Empty;
        // Any key other than m_basisData writes the plane level string under that key.
        if (key == m_basisData)
        {
            str = hero.currency.GetGold() + "," + hero.currency.GetDiamond() + "," + hero.curPlandCurLv.data.planeId;
        }
        else
        {
            // Entries are appended with no separator here, so Init can split them back only if
            // each GetStrAttributeLv piece carries its own ';'.
            foreach (var item in hero.havePlane)
            {
                str += item.Value.GetStrAttributeLv();
            }
        }
        PlayerPrefs.SetString(key, str);
        PlayerPrefs.Save();
    }
}
