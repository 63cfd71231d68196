/*
 * Loads two text resources: plane configuration rows, parsed into PlaneData objects keyed by ID,
 * and a list of bot names. ReadLines does the shared trimming and skips blank and '#' lines for
 * both. Names are handed out at random without repeats through a used-name list, which only
 * ClerUseNameAdditionMainName empties and seeds with the main player's name; Init does not reset
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 读取配置：飞机数据与机器人名字
/// </summary>
public class ReadData
{
    public static readonly ReadData Instance = new ReadData();

    Dictionary<int, PlaneData> m_dicPlane = new Dictionary<int, PlaneData>();
    List<string> m_listName = new List<string>();
    List<string> m_useName = new List<string>();

    ReadData() { }

    public void Init()
    {
        m_dicPlane.Clear();
        m_listName.Clear();
        // 每行：id,名字,生命,速度,转向,子弹,导弹攻击,导弹速度,金币1,金币2,图片
        foreach (string line in ReadLines("data/plane"))
        {
            // A row needs at least 11 fields; a shorter row throws, a non-numeric value makes
            // int.Parse throw, and extra fields are ignored.
            string[] s = line.Split(',');
            PlaneData data = new PlaneData();
            data.planeId = int.Parse(s[0]);
            data.name = s[1];
            data.life = int.Parse(s[2]);
            data.speed = int.Parse(s[3]);
            data.turn = int.Parse(s[4]);
            data.bulletAttack = int.Parse(s[5]);
            data.missileAttack = int.Parse(s[6]);
            data.missileSpeed = int.Parse(s[7]);
            data.gold1 = int.Parse(s[8]);
            data.gold2 = int.Parse(s[9]);
            data.pic = s[10];
            // A repeated ID overwrites the earlier row.
            m_dicPlane[data.planeId] = data;
        }
        m_listName.AddRange(ReadLines("data/name"));
    }

    /// <summary>
    /// 去掉空行与 # 注释行
    /// </summary>
    string[] ReadLines(string path)
    {
        List<string> list = new List<string>();
        foreach (string line in Resources.Load<TextAsset>(path).text.Split('\n'))
        {
            // Trim also drops the '\r' left by Windows line endings after splitting on '\n'.
            string str = line.Trim();
            if (str.Length > 0 && !str.StartsWith("#"))
            {
                list.Add(str);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// 未知ID返回null
    /// </summary>
    public PlaneData GetPosPlaneData(int id)
    {
        PlaneData data;
        m_dicPlane.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// 随机取一个未使用的名字并标记为已用，全部用完返回空串
    /// </summary>
    public string GetNotUseName()
    {
        // A name listed twice in the file is excluded entirely once either copy is used, since
        // Contains matches by value.
        List<string> free = m_listName.FindAll(n => !m_useName.Contains(n));
        if (free.Count == 0)
        {
            return string.Empty;
        }
        // The integer Range excludes its upper bound, so every free index 0..Count-1 can be
        // picked.
        string name = free[UnityEngine.Random.Range(0, free.Count)];
        m_useName.Add(name);
        return name;
    }

    /// <summary>
    /// 清空已用名字，主角名字记为已用
    /// </summary>
    public void ClerUseNameAdditionMainName(string mainName)
    {
        m_useName.Clear();
        m_useName.Add(mainName);
    }
}
